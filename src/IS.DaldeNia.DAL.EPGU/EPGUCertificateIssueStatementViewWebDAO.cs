/*
 * Builds raw SQL over the certificate issue statement view and runs it as a paged query. The query
 * builder adds filters in layers and wraps the result so each row carries an IsChecked flag. The
 * executing method then counts all matches and fetches one page, using the same SQL text for both.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCertificateIssueStatementViewWebDAO : EPGUCertificateIssueStatementViewDAO
    {
        public EPGUCertificateIssueStatementViewWebDAO(UnitOfWorkBase context) : base(context)
        {
        }

        /// <summary>
        /// The returned text is used as a subquery both for the count and for paging. Because of
        /// this, it carries no ORDER BY or paging of its own.
        /// </summary>
        public string GetCertificateForAddToExamQuery(long? examClient_Id, byte currentRegionCode, List<long> selectedItemsId, int? page, int? limit, string search, string sort, string customSearch)
        {
            // "WHERE 1 = 1 " lets every later fragment start with AND. The trailing spaces keep
            // the appended pieces from running together.
            var query = $"SELECT Id, FullName, StatementDate,CustomPguId,RequestStatusCode, ProtocolNumbers FROM {viewName} WHERE 1 = 1 ";
            // search is appended as raw SQL right after the WHERE clause, so it must be empty or
            // begin with AND.
            query += search;
            // Only when the region code equals RegionConsts.Moscow_50 are rows limited to this
            // service code and status list.
            if (currentRegionCode == RegionConsts.Moscow_50)
            {
                query += "AND ServiceCode='CertificateIssueNew' AND (StatusCode IN (54, 55, 792, 552)) ";
            }
            if (examClient_Id.HasValue)
            {
                query += $"AND EducationInstitushionId = {examClient_Id} ";
            }
            // A null list and an empty list both fall through to the branch where every row has
            // IsChecked = 0.
            if (selectedItemsId != null && selectedItemsId.Count > 0)
            {
                var idsText = string.Join(",", selectedItemsId);
                // Each selected id becomes a literal in the IN list. For example, ids 3 and 7 give
                // "Id IN (3,7)", so those rows get IsChecked = 1. customSearch goes after the
                // outer WHERE, so it can filter on IsChecked as well.
                query = $@"SELECT * FROM(SELECT CAST(CASE WHEN Id IN ({idsText})THEN 1 ELSE 0 END AS BIT ) AS IsChecked , * FROM({query}) t) t WHERE 1 = 1 {customSearch}";
            }
            else
            {
                query = $"SELECT * FROM(SELECT CAST(0 AS BIT) AS IsChecked , * FROM({query}) t) t WHERE 1 = 1 {customSearch}";
            }
            return query;
        }


        /// <summary>
        /// count receives the total number of matching rows, not the size of the returned page.
        /// </summary>
        public List<EpguStatementAddExamineeDTO> GetCertificateForAddToExam(long? examClient_Id, byte currentRegionCode, List<long> selectedItemsId, int? page, int? limit, string search, string sort, string customSearch, out int count)
        {
            var query = GetCertificateForAddToExamQuery(examClient_Id, currentRegionCode, selectedItemsId, page, limit, search, sort, customSearch);
            // The count wraps the complete query before paging, so it covers every matching row.
            count = _unitOfWork.ExecuteQuery<int>($"SELECT COUNT(*) FROM ({query}) t").First();
            // A null page falls back to 1 and a null limit falls back to 40. GetPaging applies
            // sort together with these values.
            return _unitOfWork.ExecuteQuery<EpguStatementAddExamineeDTO>(GetPaging(query, page ?? 1, limit ?? 40, sort)).ToList();
        }
    }
}
