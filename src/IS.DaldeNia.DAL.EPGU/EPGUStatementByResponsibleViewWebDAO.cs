/*
 * Pages through a database view of statements for one responsible inspector using raw SQL. A base
 * query is built, a COUNT over it is run first, and the sorted page query runs only when rows
 * exist.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementByResponsibleViewWebDAO : AbstractDAO<EPGUStatementByResponsibleView>
    {
        public EPGUStatementByResponsibleViewWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// The search text is appended verbatim after the WHERE condition, so it must begin with
        /// its own connector, such as AND.
        /// </summary>
        protected string GetQueryString(long responsibleInspector_Id, string search)
        {
            string qStr = $"SELECT * FROM vwEPGUAccountStatementsByResponsibleInspectors WHERE ResponsibleInspector_Id = {responsibleInspector_Id}";

            if (!string.IsNullOrWhiteSpace(search))
            {
                qStr += " " + search;
            }

            return qStr;
        }
        
        /// <summary>
        /// For example, a blank sort yields query + " ORDER BY StatementDate DESC".
        /// </summary>
        protected string QuerySort(string query, string sort)
        {
            if (string.IsNullOrWhiteSpace(sort))
            {
                sort = "StatementDate DESC";
            }
            query += " ORDER BY " + sort;
            return query;
        }

        public List<EPGUStatementByResponsibleView> GetStatementByResponsibleInspector(int page, int limit, long responsibleInspector_Id, string sort, string search, out int count)
        {
            try
            {
                // The blank-sort default is applied here because sort goes straight to GetPaging.
                if (string.IsNullOrWhiteSpace(sort))
                {
                    sort = "StatementDate DESC";
                }

                var qStr = GetQueryString(responsibleInspector_Id, search);

                // The unpaged query is wrapped as derived table t, so the count covers every
                // matching row rather than one page.
                count = _unitOfWork.ExecuteQuery<int>($"SELECT COUNT(*) from ({qStr}) t").First();

                List<EPGUStatementByResponsibleView> result = null;
                // With zero matches, the page query is skipped and an empty list is returned.
                if (count > 0)
                {
                    result = _unitOfWork.ExecuteQuery<EPGUStatementByResponsibleView>(GetPaging(qStr, page, limit, sort)).ToList();
                }
                else
                {
                    result = new List<EPGUStatementByResponsibleView>();
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetStatementByResponsibleInspector", ex);
            }
        }
    }
}
