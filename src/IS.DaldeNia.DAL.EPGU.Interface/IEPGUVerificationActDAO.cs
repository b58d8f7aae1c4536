/*
 * Declares lookup of a verification act either by its own id or by car id.
 */
using IS.DaldeNia.Core.Data;
using System;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUVerificationActDAO
    {
        EPGUVerificationAct GetById(Int64 id);

        EPGUVerificationAct GetByCarId(Int64 carId);
    }
}
