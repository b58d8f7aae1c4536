/*
 * Builds raw SQL text over a statement view whose name each subclass supplies, and runs it through
 * the unit of work to page rows, collect ids and count statements by status or deadline. Every
 * query starts with the view and a StatementDate BETWEEN {0} AND {1} clause, and ExecuteQuery
 * receives the start and end dates as those two positional parameters. Inspector and inspectorate
 * conditions come from QueryEPGUAccountByInspector, which may load the current inspector's
 * Inspectorate and InspectorRole and write them onto that object. Status conditions come from the
 * injected filter's ListStatementTypes map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;


namespace IS.DaldeNia.DAL.EPGU
{
    public abstract class EPGUAccountStatementViewBaseWebDAO<T> : AbstractDAO<T> where T : DomainObject
    {
        /// <summary>
        /// Supplies the ListStatementTypes map from a status value to code triples, which both the
        /// status filter and the per-status counts read.
        /// </summary>
        IEPGUAccountFilter _ePGUAccountFilterBase;
        public EPGUAccountStatementViewBaseWebDAO(UnitOfWorkBase unitOfWork, IEPGUAccountFilter ePGUAccountFilter)
            : base(unitOfWork)
        {
            _ePGUAccountFilterBase = ePGUAccountFilter;
        }


        /// <summary>
        /// The view name is spliced directly into every FROM clause, so each subclass decides which
        /// view is queried.
        /// </summary>
        public abstract string viewName { get;}

        /// <summary>
        /// Returns the Id of every row matching the same filters as GetForAccount, without paging,
        /// with searchString appended as raw SQL after the base query.
        /// </summary>
        public List<long> GetIdSelectItem(DateTime? startDate, DateTime? endDate, long? inspectorate,
            bool? onlyMine,
            EPGUAccountTypeEnum ePGUAccountTypeEnum, EPGUAccountStatementStatusTypeEnum ePGUAccountStatementStatusType, Inspector currentinspector, List<long> selectedItemsId, string searchString, List<long> delegatedInspectorIds)
        {
            // A null start falls back to DateHelper.TaltatorBeginDate and a null end to now; both
            // are widened to whole days for the BETWEEN.
            startDate = (startDate ?? DateHelper.TaltatorBeginDate).StartOfDay();
            endDate = (endDate ?? DateTime.Now).EndOfDay();


            var statementsQuery = GetAccountStatementsQuery(startDate, endDate, inspectorate,
            onlyMine, ePGUAccountTypeEnum,
            ePGUAccountStatementStatusType, currentinspector, delegatedInspectorIds);

            // An empty list would produce IN (), which is invalid SQL, so the placeholder -9999
            // keeps the IsChecked expression well formed; it only marks a row whose Id is -9999.
            if (selectedItemsId == null || selectedItemsId.Count == 0)
                selectedItemsId = new List<long>() { -9999 };

            var selectedId = string.Join(",", selectedItemsId ?? new List<long>() { -9999 });

            // IsChecked is computed but only Id is returned; searchString follows the base query's
            // WHERE conditions directly, so it has to be a valid continuation of that clause, such
            // as one starting with AND.
            var query = "SELECT Id FROM (SELECT * FROM(SELECT *, CAST(CASE WHEN t.Id IN (" + selectedId + ")THEN 1 ELSE 0 END AS BIT ) AS IsChecked FROM (" + statementsQuery + searchString + ") t) t WHERE 1 = 1 ) t";

            // {0} and {1} in the SQL bind to startDate and endDate, in that order.
            return  this._unitOfWork.ExecuteQuery<long>(query,
                 startDate, endDate).ToList();
            
        }

        /// <summary>
        /// Returns one page of rows, and through count the total number of matching rows before
        /// paging; each row's IsChecked is true when its Id is in selectedItemsId.
        /// </summary>
        public List<T> GetForAccount(int start, int limit, string sort, string search, DateTime? startDate, DateTime? endDate, long? inspectorate,
            bool? onlyMine, Inspector currentInspector, List<long> selectedItemsId, string customSearch, EPGUAccountTypeEnum ePGUAccountTypeEnum, EPGUAccountStatementStatusTypeEnum ePGUAccountStatementStatusType, List<long> delegatedInspectorIds, out int count)
        {
            count = 0;

            startDate = (startDate ?? DateHelper.TaltatorBeginDate).StartOfDay();
            endDate = (endDate ?? DateTime.Now).EndOfDay();

            var statementsQuery = GetAccountStatementsQuery(startDate, endDate, inspectorate,
                                    onlyMine, ePGUAccountTypeEnum,
                                    ePGUAccountStatementStatusType, currentInspector, delegatedInspectorIds);

            var query = string.Empty;
            // With no selection every row gets IsChecked 0, which avoids an empty IN list.
            if (selectedItemsId == null || selectedItemsId.Count == 0)
            {
                query = "SELECT * FROM(SELECT *, CAST(0 AS BIT) AS IsChecked";
            }
            else
            {
                // Example: ids 5 and 12 give IN (5, 12), so rows 5 and 12 get IsChecked 1 and all
                // others 0.
                var selectedId = string.Join(", ", selectedItemsId);
                query = "SELECT * FROM(SELECT *, CAST(CASE WHEN t.Id IN (" + selectedId + ")THEN 1 ELSE 0 END AS BIT ) AS IsChecked";
            }
            // search is appended after the base query's WHERE conditions and so continues that
            // clause; the outer WHERE 1 = 1 filters nothing.
            query += " FROM (" + statementsQuery + " " + search + ") t) t WHERE 1 = 1 ";

            // The count wraps the full unpaged query, so it covers every matching row while the
            // returned list holds at most limit rows.
            count = this._unitOfWork.ExecuteQuery<int>("SELECT COUNT(*) FROM (" + query + ") t",
                startDate, endDate).First();

            // GetPagingWithIndex wraps the query with the sort and the start and limit window; the
            // same two date parameters are passed again.
            return this._unitOfWork.ExecuteQuery<T>(GetPagingWithIndex(query, start, limit, sort),
                 startDate, endDate).ToList();
        }


        //  Запрос строки таблицы учета документов
        private string GetAccountStatementsQuery(DateTime? startDate, DateTime? endDate, long? inspectorate,
            bool? onlyMine,
            EPGUAccountTypeEnum ePGUAccountTypeEnum, EPGUAccountStatementStatusTypeEnum ePGUAccountStatementStatusType,
            Inspector currentInspector, List<long> delegatedInspectorIds)
        {
            // The dates are normalised here but never written into the text; the SQL holds only
            // {0} and {1}, so the values the caller passes to ExecuteQuery set the range.
            startDate = (startDate ?? DateHelper.TaltatorBeginDate).StartOfDay();
            endDate = (endDate ?? DateTime.Now).EndOfDay();
            // Conditions follow in order: date range, inspectorate and inspector, then status;
            // each fragment starts with AND so they can be chained after the single WHERE.
            return @" SELECT v.* from " + viewName + @" v WHERE v.StatementDate BETWEEN {0} AND {1}" + QueryEPGUAccountByInspector(currentInspector, delegatedInspectorIds, inspectorate,
               onlyMine) + QueryEPGUAccountByStatementType(
                       ePGUAccountStatementStatusType);
        }

        //  Доп фильтрация запроса
        private string QueryEPGUAccountByInspector(Inspector currentinspector, List<long> delegatedInspectorIds,
            long? inspectorate, bool? onlyMine)
        {
            string filter = string.Empty;

            // When the Inspectorate is not loaded, it is fetched by Inspectorate_Id and assigned
            // to the caller's inspector object.
            if (currentinspector.Inspectorate == null)
                currentinspector.Inspectorate = _unitOfWork.DbSet<Inspectorate>().Where(x =>
                                                                                        x.Id ==
                                                                                        currentinspector.
                                                                                            Inspectorate_Id).
                    FirstOrDefault();

            // Roles, including delegated ones, are reloaded when the collection is null, empty or
            // has any entry without its Role, and the result replaces the inspector's collection.
            if (currentinspector.InspectorRole == null || currentinspector.InspectorRole.Count == 0 ||( currentinspector.InspectorRole != null && currentinspector.InspectorRole.Any(x =>x.Role == null)))
            {
                var inspectorRoleDAO = new InspectorRoleDAO(_unitOfWork);
                currentinspector.InspectorRole = inspectorRoleDAO.GetRoleWithDelegated(currentinspector.Id);
            }

            // Example: delegated ids 7 and 9 with current inspector 3 give the text 7, 9, 3; the
            // current inspector is always added, so the list is never empty.
            var idsList = new List<long>();
            if (delegatedInspectorIds != null) idsList.AddRange(delegatedInspectorIds);
            idsList.Add(currentinspector.Id);
            var idString = string.Join(", ", idsList.Select(x => $"{x}").ToList());

            // The filter compares v.Inspectorate with the inspectorate's Code, not its Id; if no
            // inspectorate is found for the id, no inspectorate condition is added.
            if (inspectorate != null)
            {
                var currentInspectorate = new InspectorateDAO(_unitOfWork).GetByIdWithoutItems(inspectorate.Value);
                if (currentInspectorate != null)
                    filter = " AND v.Inspectorate = " + currentInspectorate.Code;
            }

            // When onlyMine is null or false, rows of every responsible inspector stay in the
            // result.
            if (onlyMine == true)
                filter += " AND v.ResponsibleInspector_Id IN (" + idString + ")";
            return filter;
        }

        /// <summary>
        /// Maps the three deadline statuses to a flag column of the view; any other value returns
        /// an empty string and adds no condition.
        /// </summary>
        private string QueryEPGUAccountByOverdueType(EPGUAccountStatementStatusTypeEnum eType)
        {
            string subQuery = string.Empty;
            switch (eType)
            {
                case EPGUAccountStatementStatusTypeEnum.InWork_Overdue:
                    subQuery += " AND Overdue = 1 ";
                    break;

                case EPGUAccountStatementStatusTypeEnum.InWork_DeadlineToday:
                    subQuery += " AND DeadlineToday = 1 ";
                    break;

                case EPGUAccountStatementStatusTypeEnum.InWork_DeadlineTomorrow:
                    subQuery += " AND DeadlineTomarrow = 1 ";
                    break;
            }
            return subQuery;
        }


        /// <summary>
        /// Deadline statuses use a flag column; other statuses become an OR of code triples from
        /// the filter map, followed by the assignment condition.
        /// </summary>
        private string QueryEPGUAccountByStatementType(EPGUAccountStatementStatusTypeEnum eType)
        {
            string query = string.Empty;

            // Relies on enum order: every value at or above InWork_Overdue is handled as a
            // deadline status and skips both the code triples and the assignment condition.
            if (eType >= EPGUAccountStatementStatusTypeEnum.InWork_Overdue)
            {
                query = QueryEPGUAccountByOverdueType(eType);
                return query;
            }

            var listStatementTypes = _ePGUAccountFilterBase.ListStatementTypes;

            List<StatusTypeCode> typelist = null;
            listStatementTypes.TryGetValue(eType, out typelist);
            // A status missing from the map adds no condition at all, not even the assignment
            // condition from QueryEPGUAccountByBL.
            if (typelist == null) return query;


            string subQuery = string.Empty;

            foreach (var type in typelist)
            {
                // Example: Code 1, no ReasonCode and PrefixCode A give (v.Code = 1 AND
                // v.ReasonCode IS NULL AND v.PrefixCode = 'A'); a null part matches only NULL in
                // the view.
                string result = string.Format("  (v.Code = {0}  ", type.Code);

                if (!type.ReasonCode.HasValue)
                    result += " AND v.ReasonCode IS NULL ";
                else
                    result += string.Format(" AND v.ReasonCode = {0} ", type.ReasonCode);

                if (type.PrefixCode == null)
                    result += " AND v.PrefixCode IS NULL) ";
                else
                    result += " AND v.PrefixCode = '" + type.PrefixCode + "') ";

                // The first triple has no leading OR and later ones are joined by OR, so a row
                // matches if it fits any triple.
                if (!string.IsNullOrWhiteSpace(subQuery))
                    subQuery += " OR (" + result + ") ";
                else
                    subQuery += " (" + result + ") ";

            }

            // A mapped but empty list adds no code condition, yet the assignment condition below
            // still applies.
            if (!string.IsNullOrWhiteSpace(subQuery))
                query += " AND (" + subQuery + ")";

            query += QueryEPGUAccountByBL(eType);
            return query;
        }

        /// <summary>
        /// InWork_New means unassigned rows with a code other than 103099; All adds nothing; every
        /// other status requires an assigned inspector.
        /// </summary>
        private string QueryEPGUAccountByBL(EPGUAccountStatementStatusTypeEnum eType)
        {
            if (eType == EPGUAccountStatementStatusTypeEnum.InWork_New)
                return " AND (v.Code <> 103099 AND v.ResponsibleInspector_Id IS NULL) ";
            else if (eType == EPGUAccountStatementStatusTypeEnum.All)
                return string.Empty;
            else
                return " AND v.ResponsibleInspector_Id IS NOT NULL ";
        }

        /// <summary>
        /// Sets only the new id and clears each loaded ResponsibleInspector so it no longer
        /// disagrees with that id; nothing is saved in this method.
        /// </summary>
        public void SetResponsible(long responsibleInspector_Id, List<IEPGUResponsibleInspector> statements)
        {

            foreach (var ePGUAccountStatement in statements)
            {
                ePGUAccountStatement.ResponsibleInspector_Id = responsibleInspector_Id;
                ePGUAccountStatement.ResponsibleInspector = null;
            }
        }

        /// <summary>
        /// Counts statements per status with one grouped query, then sums the groups in memory
        /// against the map's code triples.
        /// </summary>
        public Dictionary<EPGUAccountStatementStatusTypeEnum, int> GetCountsStatements(DateTime? startDate, DateTime? endDate
            , long? inspectorate, bool? onlyMine, Inspector currentInspector, List<long> delegatedInspectorIds)
        {
            string query = string.Empty;
            // Unlike the other methods, the dates are not defaulted or widened here, so they reach
            // {0} and {1} exactly as given.
            query = "select Count(*) as Count ,v.Code as CodeStatus,v.PrefixCode as PrefixCode, v.ReasonCode as ReasonCodeStatus, " +
                    " CAST(CASE WHEN v.ResponsibleInspector_Id Is NOT NULL THEN 1 ELSE 0 END AS BIT) as Assigned " +
                    " from "+viewName+" v WHERE v.StatementDate BETWEEN {0} AND {1} " +
                                                      QueryEPGUAccountByInspector(currentInspector, delegatedInspectorIds, inspectorate, onlyMine);
            // Grouping by ResponsibleInspector_Id rather than by the Assigned flag yields one row
            // per inspector, and the sums below add those rows back together.
            query += " Group BY code, reasonCode, prefixCode, ResponsibleInspector_Id ";

            var statusCounts = this._unitOfWork.ExecuteQuery<EPGUAccountStatementsCounts>(query,
                startDate, endDate).ToList();

            var result = new Dictionary<EPGUAccountStatementStatusTypeEnum, int>();
            var listStatementTypes = _ePGUAccountFilterBase.ListStatementTypes;


            // All is the total over every group; summing nullable counts skips nulls and gives 0
            // when no groups return.
            result.Add(EPGUAccountStatementStatusTypeEnum.All
                , statusCounts.Sum(x => x.Count).Value);

            // Every status starts at 0, so each key is present even when the map has no entry for
            // it.
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_New, 0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_Scan,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_SendEmailOrAnotherTransport_TD,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_ResultPrint_True,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_ResultPrint_False,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_SendToFGIS,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_Provided_FGIS,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_TransferHand,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_TransferHand_True,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.InWork_TransferHand_False,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.SendTransferHandTD,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.SendTransferHandPaymentCollectTD,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.Closed,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.Closed_ByDelegaty,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.OnRemouteControl,  0);
            result.Add(EPGUAccountStatementStatusTypeEnum.OnRemouteControl_Gekom, 0);
                
                
            // The keys are copied to a list first because result is written inside the loop.
            foreach (var statusType in result.Where(x => x.Key != EPGUAccountStatementStatusTypeEnum.All).Select(x => x.Key).ToList())
            {
                List<StatusTypeCode> listCodes = null;
                if (listStatementTypes.TryGetValue(statusType, out listCodes))
                {
                    int count = 0;
                    // InWork_New is counted from unassigned groups whose code is not 103099; its
                    // mapped triples are not checked here.
                    if (statusType == EPGUAccountStatementStatusTypeEnum.InWork_New)
                    {
                        count = statusCounts.Where(p => p.Assigned == false && p.CodeStatus != 103099).Sum(z => z.Count).Value;
                    }
                    else
                    {
                        count = statusCounts.Where((p) =>
                        {
                            // Other statuses count only assigned groups whose code, reason and
                            // prefix triple equals one in the map; Contains relies on
                            // StatusTypeCode equality.
                            if (p.CodeStatus.HasValue && p.Assigned == true)
                                return listCodes.Contains(new StatusTypeCode(p.CodeStatus.Value, p.ReasonCodeStatus, p.PrefixCode));
                            return false;
                        }
                            ).Sum(z => z.Count).Value;
                    }

                    result[statusType] = count;
                }

            }
            return result;
        }

        /// <summary>
        /// Sums the view's three deadline flags over rows that pass the date and inspector filters,
        /// with no status filter.
        /// </summary>
        public EPGUAccountStatementsOverdueCounts GetOverdueStatementsCounts(DateTime? startDate, DateTime? endDate
            , long? inspectorate, bool? onlyMine, Inspector currentInspector, List<long> delegatedInspectorIds)
        {
            string query = string.Empty;
            startDate = (startDate ?? DateHelper.TaltatorBeginDate).StartOfDay();
            endDate = (endDate ?? DateTime.Now).EndOfDay();

            // Casting each flag to INT lets SUM count the rows where it is 1.
            query = @"SELECT  SUM(CAST( Overdue as INT)) AS Overdue,
		    SUM(CAST(DeadlineToday as INT)) AS DeadlineToday,
    		SUM(CAST(DeadlineTomarrow as Int)) AS DeadlineTomarrow
            from " + viewName + @" v where v.StatementDate BETWEEN {0} AND {1}";
            query += QueryEPGUAccountByInspector(currentInspector, delegatedInspectorIds, inspectorate, onlyMine);

            // An aggregate without GROUP BY returns one row, with NULL sums when no row matches.
            return this._unitOfWork.ExecuteQuery<EPGUAccountStatementsOverdueCounts>(query, startDate, endDate).FirstOrDefault();
        }
    }
}
