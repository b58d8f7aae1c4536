/*
 * Builds SQL over the status-note view for one region, optionally narrowed by service and status
 * code, then counts the matches and fetches one page.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusNoteViewWebDAO : EPGUStatementStatusNoteViewDAO
    {
        public EPGUStatementStatusNoteViewWebDAO(UnitOfWorkBase context) : base(context) { }

        /// <summary>
        /// Данные для таблицы
        /// </summary>
        public List<EPGUStatementStatusNoteView> GetWithPaging(int regionCode, int start, int limit, string sort, string search, string serviceCode, long? statusCode, out int count)
        {
            var query = $"SELECT * FROM {viewName} WHERE RegionCode = {regionCode} ";
            if (!string.IsNullOrEmpty(serviceCode))
            {
                // Single quotes are doubled so the value stays inside its SQL literal; for
                // example, O'K becomes O''K.
                var safeServiceCode = serviceCode.Replace("'", "''");
                // The status code is applied only when a service code is given; a status code on
                // its own adds no condition.
                if (statusCode != null)
                {
                    query += $" AND ServiceCode = '{safeServiceCode}' AND StatusCode = {statusCode}";
                }
                else
                {
                    query += " AND ServiceCode = '" + safeServiceCode + "'";
                }
            }

            query += search;
            // The count wraps the finished query as a subquery, so it sees the same filters as the
            // page but no paging.
            count = _unitOfWork.ExecuteQuery<int>($"SELECT COUNT(*) FROM ({query}) t").First();
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusNoteView>(GetPagingWithIndex(query, start, limit, sort)).ToList();
        }
    }
}
