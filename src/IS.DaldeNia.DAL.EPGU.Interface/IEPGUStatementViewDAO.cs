using IS.DaldeNia.Core.Data;
using System;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    /// <summary>
    /// Read-only lookups of statement view records by PGU id or by status, optionally narrowed by
    /// reason code and prefix.
    /// </summary>
    public interface IEPGUStatementViewDAO
    {
        /// <summary>
        /// Получить запись вьюхи по pguId
        /// </summary>
        EPGUStatementView GetByPguId(string pguId);

        /// <summary>
        /// Получить список заявок, с кодом статуса
        /// </summary>
        List<EPGUStatementView> GetEPGUStatementViewsByStatusCode(int? statusCode, int? reasonCode = null, string prefix = null);
        /// <summary>
        /// Получить список заявок, с кодами статуса и основанию
        /// </summary>
        List<EPGUStatementView> GetEPGUStatementViewsByStatusCodeAndDate(int statusCode, int? reasonCode = null, string prefix = null);
    }
}
