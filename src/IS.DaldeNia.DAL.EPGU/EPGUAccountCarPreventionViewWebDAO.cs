/*
 * Reads rows of vwCarCheckupPrevention for a paged register, and rows of
 * vwCarCheckupPreventionForNotice for one person. GetAllWithPaging chains GetQueryByFilter,
 * GetQuerySearch and GetCountQuery to build the filter query and the total query itself. It then
 * pages the filter text with the base GetPaging. Errors in either public method are rethrown,
 * wrapped with a message that names the method and class.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAccountCarPreventionViewWebDAO : AbstractDAO<EPGUAccountCarPreventionView>
    {
        public EPGUAccountCarPreventionViewWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Begins with WHERE 1 = 1 so every optional condition is appended as " AND ...". Single
        /// quotes in the text filters are doubled so the value stays inside the LIKE literal. A
        /// null inspectorate adds no condition.
        /// </summary>
        protected string GetQueryByFilter(string personName, string address,  long? inspectorate_Id)
        {
            var query = " SELECT * FROM vwCarCheckupPrevention WHERE 1 = 1  ";
            if (!string.IsNullOrWhiteSpace(personName))
            {
                query = query + " AND PersonName LIKE '%" + personName.Replace("'", "''") + "%' ";
            }
            if (!string.IsNullOrWhiteSpace(address))
            {
                query = query + " AND Address LIKE '%" + address.Replace("'", "''") + "%' ";
            }
            if (inspectorate_Id.HasValue)
            {
                query += $" AND Inspectorate_Id = {inspectorate_Id} ";
            }
            return query;
        }
        /// <summary>
        /// The search fragment is appended verbatim, so it must start with its own connector such
        /// as AND. It is skipped when either argument is blank.
        /// </summary>
        protected string GetQuerySearch(string query, string search)
        {
            if (!string.IsNullOrWhiteSpace(search) && !string.IsNullOrWhiteSpace(query))
            {
                query += search;
            }
            return query;
        }

        /// <summary>
        /// Wraps the filter text as a derived table aliased t. The Count alias matches the Count
        /// member read through ITotalCounter.
        /// </summary>
        protected string GetCountQuery(string query)
        {
            return " SELECT COUNT(Id) as Count FROM (" + query + ") t";
        }

        public List<EPGUAccountCarPreventionView> GetAllWithPaging(int page, int limit, string sort, string search, string personName, string address, long? inspectorate_Id, out ITotalCounter count)
        {
            try
            {
            var query = GetQueryByFilter(personName, address, inspectorate_Id);
            query = GetQuerySearch(query, search);
            var countQuery = GetCountQuery(query);
            // FirstOrDefault leaves count null if no row comes back. The paged query below runs
            // even when the total is zero.
            count = _unitOfWork.ExecuteQuery<TotalCounterBase>(countQuery).FirstOrDefault();
            query = GetPaging(query, page, limit, sort);
            return _unitOfWork.ExecuteQuery<EPGUAccountCarPreventionView>(query).ToList();

            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetAllWithPaging в EPGUAccountCarPreventionViewWebDAO; ", ex);
            }
        }

        protected string GetQueryForNotice(long personNUmber)
        {
            return $" SELECT * FROM vwCarCheckupPreventionForNotice WHERE PersonNUmber = {personNUmber}";
        }

        public List<EPGUCarNoticeCheckupView> GetCarsForNotice(long personNUmber)
        {
            try
            {
                var query = GetQueryForNotice(personNUmber);
                return _unitOfWork.ExecuteQuery<EPGUCarNoticeCheckupView>(query).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка в методе GetCarsForNotice в EPGUAccountCarPreventionViewWebDAO; ", ex);
            }

        }
    }
}
