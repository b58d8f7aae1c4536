/*
 * Declares edits to a statement's status entries, picked by PGU id and status id: changing the
 * date or deleting the entry, each returning a string.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public interface IEPGUStatementStatusDAO
    {
        string ChangeDate(string pguId, long statusId, DateTime newDate);
        string DeleteStatus(string pguId, Int64 statusId);
    }
}
