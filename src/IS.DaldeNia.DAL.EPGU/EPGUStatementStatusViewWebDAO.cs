/*
 * Reads the status history of one portal statement from a view, using raw SQL text. The public
 * method runs two queries built by the same helper: a COUNT for the out count, then the full rows
 * with an ORDER BY added.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusViewWebDAO : EPGUStatementStatusViewDAO
    {
        #region Constructors

        public EPGUStatementStatusViewWebDAO(UnitOfWorkBase context) : base(context)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// sort is placed straight after ORDER BY, so it must be a non-empty column expression. The
        /// count and the rows are fetched in two separate round trips.
        /// </summary>
        public List<EPGUStatementStatusView> GetHistoryWithoutPaging(string pguId, string sort, string search, out int count)
        {
            count = _unitOfWork.ExecuteQueryWithoutBuildQuery<int>(GetHistoryQueryWithoutPaging(true, pguId, search)).First();
            string query = GetHistoryQueryWithoutPaging(false, pguId, search) + " ORDER BY " + sort;
            return _unitOfWork.ExecuteQueryWithoutBuildQuery<EPGUStatementStatusView>(query).ToList();

        }

        /// <summary>
        /// pguId is wrapped in quotes with its apostrophes doubled, and null becomes an empty
        /// string. search is appended after that condition, so it must continue the WHERE clause,
        /// for example by starting with AND.
        /// </summary>
        private string GetHistoryQueryWithoutPaging(bool returnedCount, string pguId, string search)
        {
            return "SELECT " + (returnedCount ? "COUNT(Id)" : "*") + " FROM " + viewName + " WHERE Object_Id = '" + (pguId ?? string.Empty).Replace("'", "''") + "' " + search;
        }
        #endregion
    }
}
