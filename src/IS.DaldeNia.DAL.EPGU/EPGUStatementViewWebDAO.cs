/*
 * Builds raw SQL for the statement register and the MFC lists, then runs it through the unit of
 * work to return paged rows with a total count, or only ids. Each paged method takes the same
 * path: an inherited base query, the caller's search fragment appended, a wrapper that adds an
 * IsSelection bit column and applies customSearch, a COUNT(*) over that wrapper, and finally the
 * page from GetPagingWithIndex. The id-only methods reuse the same filtering without paging. The
 * count and page queries get the same positional parameters in the same order.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Builder;
using IS.DaldeNia.Core.Data.Builder.EPGU;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementViewWebDAO : EPGUStatementViewDAO
    {
        #region Constructors

        public EPGUStatementViewWebDAO(UnitOfWorkBase context) : base(context)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The boolean flags are passed unchanged, in this order, to EPGUStatementDataBuilder, and
        /// onlyByRegionCode is always true. inspectorate must have Code and RegionCode set, because
        /// .Value throws InvalidOperationException on null.
        /// </summary>
        public List<EPGUStatementView> GetIndextWithPaging(int start, int limit, string sort, string search, bool isRegistration, bool isCheckup,
            bool isMortgage, bool isCertificate, bool isTempCertificate, bool isTimeResolution, bool isEducationLicense, bool isTechnicalEstimation,
            bool isPretentionComission, bool isIssueBlankToManufacturer, bool isAttraction, bool notConsidered, bool isConsidered, bool isRejection,
            bool isProvidedService, DateTime? startDate, DateTime? endDate, bool isOverdueUnclosed, bool isOverdueClosed, bool isNotReadMessage, 
                int expirationDaysLeft, Inspectorate inspectorate, List<long> selectedItemsId, string customSearch, out int count)
        {
            // The last three arguments tell the builder which optional inputs are absent: no start
            // date, no end date, and an expirationDaysLeft of zero.
            string query = GetConsolidatedRegisterStatementsQuery(new EPGUStatementDataBuilder(
                isRegistration, 
                isCheckup,
                isMortgage, 
                isCertificate, 
                isTempCertificate,
                isTimeResolution, 
                isEducationLicense,
                isTechnicalEstimation, 
                isPretentionComission, 
                isIssueBlankToManufacturer, 
                isAttraction, 
                notConsidered,
                isConsidered, 
                isRejection,
                isProvidedService, 
                isOverdueUnclosed, 
                isOverdueClosed,
                isNotReadMessage,
                onlyByRegionCode: true 
            ), GetAnyEPGUInspectorates(inspectorate), inspectorate.Code.Value, inspectorate.RegionCode.Value,
                !startDate.HasValue, !endDate.HasValue, expirationDaysLeft == 0) + search;
            // A null selection and an empty one take the same branch, where every row gets
            // IsSelection = 0.
            if (selectedItemsId != null && selectedItemsId.Count > 0)
            {
                var ids = string.Join(",", selectedItemsId);
                // For example, selectedItemsId {5, 9} gives CASE WHEN Id IN (5,9), so those rows
                // get IsSelection = 1. The outer WHERE 1 = 1 lets customSearch start with AND and
                // filter on IsSelection, which exists only at this level.
                query = "SELECT * FROM(SELECT CAST(CASE WHEN Id IN (" + ids + ")THEN 1 ELSE 0 END AS BIT ) AS IsSelection , " +
                    "* FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch;
            }
            else
            {
                query = "SELECT * FROM(SELECT CAST(0 AS BIT) AS IsSelection , " +
                    "* FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch;
            }
            // The count wraps the whole selection query before paging, so it counts every matching
            // row. startDate, endDate and expirationDaysLeft are the positional parameters for
            // both this query and the page query.
            count = _unitOfWork.ExecuteQuery<int>("SELECT COUNT(*) FROM (" + query + ") t", startDate, endDate, expirationDaysLeft).First();

            return _unitOfWork.ExecuteQuery<EPGUStatementView>(GetPagingWithIndex(query, start, limit, sort), startDate, endDate, expirationDaysLeft)
                .ToList();
        }

        /// <summary>
        /// Pages the overdue query for one status and region. Its parameters are changeStatusDate
        /// at midnight, the date one month before today, and the current time.
        /// </summary>
        public List<EPGUStatementView> GeEPGUOverdueStatementWithPaging(int start, int limit, string sort, string search,
            int status, DateTime changeStatusDate, byte regionCode, out int count)
        {
            string query = GetEPGUOverdueStatementQuery(false, status.ToString(), regionCode);
            query = query + search;

            // DateTime.Now is read separately here and for the page query, so the two time values
            // can differ by the gap between the calls.
            count = _unitOfWork.ExecuteQuery<int>("SELECT COUNT(*) FROM (" + query + ") t", changeStatusDate.Date, DateTime.Now.AddMonths(-1).Date, DateTime.Now).First();

            return _unitOfWork.ExecuteQuery<EPGUStatementView>(GetPagingWithIndex(query, start, limit, sort),
                changeStatusDate.Date, DateTime.Now.AddMonths(-1).Date, DateTime.Now).ToList();
        }

        /// <summary>
        /// Uses the same selection wrapper and count as GetIndextWithPaging, but the base query
        /// comes from GetByMFCQuery(name) and only startDate and endDate are passed as parameters.
        /// </summary>
        public List<EPGUStatementView> GetRegisterMFCDocumentsByNameWithPaging(int start, int limit, string sort, string search, string customSearch,
            string name, DateTime startDate, DateTime endDate, List<long> selectedItemsId, out int count)
        {
            string query = GetByMFCQuery(name) + search;

            if (selectedItemsId != null && selectedItemsId.Count > 0)
            {
                var ids = string.Join(",", selectedItemsId);
                query = "SELECT * FROM(SELECT CAST(CASE WHEN Id IN (" + ids + ")THEN 1 ELSE 0 END AS BIT ) AS IsSelection , " +
                    "* FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch;
            }
            else
            {
                query = "SELECT * FROM(SELECT CAST(0 AS BIT) AS IsSelection , " +
                   "* FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch;
            }
            count = _unitOfWork.ExecuteQuery<int>("SELECT COUNT(*) FROM (" + query + ") t", startDate, endDate).First();

            return _unitOfWork.ExecuteQuery<EPGUStatementView>(GetPagingWithIndex(query, start, limit, sort), startDate, endDate)
                .ToList();
        }

        /// <summary>
        /// Loads the rows of one MFC without paging or a count. When selectedItemsId is null or
        /// empty, the id filter is left off and every row of that MFC is returned.
        /// </summary>
        public List<EPGUStatementView> GetByMFCNameAndIds(string MFCName, List<long> selectedItemsId)
        {
            // The name is quoted with its apostrophes doubled, and null is treated as an empty
            // string.
            string query = "SELECT * FROM " + viewName + @" WHERE MFC ='" + (MFCName ?? string.Empty).Replace("'", "''") + "' ";
            
            if (selectedItemsId != null && selectedItemsId.Count > 0)
            {
                var ids = string.Join(",", selectedItemsId);
                query = query + " AND Id IN (" + ids + ")";
            }

            return _unitOfWork.ExecuteQuery<EPGUStatementView>(query)
                .ToList();
        }

        /// <summary>
        /// Returns the id of every row the MFC list would show for the same filters, ignoring
        /// paging, so a caller can act on the whole filtered set.
        /// </summary>
        public List<long> GetIdSelectItemByMFCName(string search, string customSearch,
            string name, DateTime startDate, DateTime endDate, List<long> selectedItemsId)
        {
            string query = GetByMFCQuery(name) + search;

            if (selectedItemsId != null && selectedItemsId.Count > 0)
            {
                var ids = string.Join(",", selectedItemsId);
                // IsSelection is computed here too, so a customSearch that refers to it still
                // works.
                query = @"SELECT Id FROM (
                                SELECT * FROM(SELECT *, CAST(CASE WHEN Id IN (" + ids + ")THEN 1 ELSE 0 END AS BIT ) AS IsSelection FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch + ") t";
            }
            else
            {
                query = "SELECT Id FROM (SELECT * FROM(SELECT *, CAST(0 AS BIT) AS IsSelection FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch + ") t";
            }
            return _unitOfWork.ExecuteQuery<long>(query, startDate, endDate)
                .ToList();
        }

        /// <summary>
        /// The id-only counterpart of GetIndextWithPaging: the same builder arguments, search,
        /// selection wrapper and customSearch, with no sort or paging.
        /// </summary>
        public List<long> GetIdSelectItem(string search, bool isRegistration, bool isCheckup, bool isMortgage, bool isCertificate, bool isTempCertificate, bool isTimeResolution, bool isEducationLicense, bool isTechnicalEstimation,
            bool isPretentionComission, bool isIssueBlankToManufacturer, bool isAttraction, bool notConsidered, bool isConsidered, bool isRejection, bool isProvidedService, DateTime? startDate, DateTime? endDate, bool isOverdueUnclosed,
            bool isOverdueClosed, bool isNotReadMessage, int expirationDaysLeft, Inspectorate inspectorate, List<long> selectedItemsId, string customSearch)
        {
            string query = GetConsolidatedRegisterStatementsQuery(new EPGUStatementDataBuilder(
                isRegistration,
                isCheckup,
                isMortgage,
                isCertificate,
                isTempCertificate,
                isTimeResolution,
                isEducationLicense,
                isTechnicalEstimation,
                isPretentionComission,
                isIssueBlankToManufacturer,
                isAttraction,
                notConsidered,
                isConsidered,
                isRejection,
                isProvidedService,
                isOverdueUnclosed,
                isOverdueClosed,
                isNotReadMessage,
                onlyByRegionCode: true
            ), GetAnyEPGUInspectorates(inspectorate), inspectorate.Code.Value, inspectorate.RegionCode.Value,
                !startDate.HasValue, !endDate.HasValue, expirationDaysLeft == 0) + search;
            if (selectedItemsId != null && selectedItemsId.Count > 0)
            {
                var ids = string.Join(",", selectedItemsId);
                query = @"SELECT Id FROM (
                                SELECT * FROM(SELECT *, CAST(CASE WHEN Id IN (" + ids + ")THEN 1 ELSE 0 END AS BIT ) AS IsSelection FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch + ") t";
            }
            else
            {
                query = "SELECT Id FROM (SELECT * FROM(SELECT *, CAST(0 AS BIT) AS IsSelection FROM(" + query + ") t) t WHERE 1 = 1 " + customSearch + ") t";
            }
            return _unitOfWork.ExecuteQuery<long>(query, startDate, endDate, expirationDaysLeft)
                .ToList();
        }
        #endregion
    }
}
