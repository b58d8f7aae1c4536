/*
 * Declares lookup of one registration car record by its Int64 id.
 */
using IS.DaldeNia.Core.Data;
using System;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGURegistrationCarDAO
    {
        EPGURegistrationCar GetById(Int64 id);
    }
}
