/*
 * Declares lookup of a statement status type's name from a nullable id.
 */
using System;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUStatementStatusTypeDAO
    {
        string GetNameById(Int64? id);
    }
}
