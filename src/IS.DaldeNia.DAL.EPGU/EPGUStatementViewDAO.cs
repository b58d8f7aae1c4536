/*
 * Reads the consolidated view of portal statements with raw SQL run through the unit of work. The
 * lookup methods pass values as {n} placeholders to ExecuteQuery. The protected builders return
 * SQL text instead: builder flags, region and inspectorate codes are spliced into the text, and
 * dates are left as placeholders {0} to {2}. GetAnyEPGUInspectorates yields the comma list that
 * GetConsolidatedRegisterStatementsQuery expects as inspectorates. Both status-code strings feed
 * every closed or open filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Builder.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO сводного реестра заявлений ЕПГУ всех групп услуг
    /// </summary>
    public class EPGUStatementViewDAO : AbstractRegisterDAO<EPGUStatementView>, IEPGUStatementViewDAO
    {
        /// <summary>
        /// Состояния, которыми заявление закрыто: услуга оказана или в ней отказано
        /// </summary>
        private const string ProvidedStatuses = "3, 31";
        /// <summary>
        /// Spliced straight into SQL IN lists next to ProvidedStatuses, so both must stay
        /// comma-separated lists of integer codes.
        /// </summary>
        private const string RejectedStatuses = "4, 441";

        /// <summary>
        /// Группы услуг по флагам отбора в порядке флагов EPGUStatementDataBuilder
        /// </summary>
        private static readonly Func<EPGUStatementDataBuilder, bool>[] ServiceGroups =
        {
            null, x => x.IsRegistration, x => x.IsCheckup, x => x.IsMortgage, x => x.IsCertificate, x => x.IsTimeResolution, x => x.IsTempCertificate,
            x => x.IsEducationLicense, x => x.IsTechnicalEstimation, x => x.IsPretentionComission, x => x.IsIssueBlankToManufacturer, x => x.IsAttraction
        };

        public EPGUStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUStatement; }
        }

        protected override string viewName
        {
            get { return "vwEPGUStatement"; }
        }

        protected override string orderBy
        {
            // Also serves as the date column for the base class's period filter, because dateType
            // defaults to orderBy.
            get { return "StatementDate"; }
        }

        /// <summary>
        /// Группа услуг заявления
        /// </summary>
        public long? GetServiceGroupByPguId(string pguId)
        {
            // Returns null when no row has this PguId.
            return _unitOfWork.ExecuteQuery<long?>("SELECT ServiceGroup FROM vwEPGUStatement WHERE PguId = {0}", pguId).FirstOrDefault();
        }

        public EPGUStatementView GetByPguId(string pguId)
        {
            return _unitOfWork.ExecuteQuery<EPGUStatementView>("SELECT * FROM " + viewName + " WHERE PguId = {0}", pguId).FirstOrDefault();
        }

        /// <summary>
        /// A null reasonCode or prefix does not skip that filter; it matches rows where that column
        /// IS NULL.
        /// </summary>
        public List<EPGUStatementView> GetEPGUStatementViewsByStatusCode(int? statusCode, int? reasonCode = null, string prefix = null)
        {
            return _unitOfWork.ExecuteQuery<EPGUStatementView>("SELECT * FROM " + viewName + " WHERE Code = {0}" + ByReasonAndPrefix(reasonCode, prefix) + " ORDER BY " + orderBy,
                statusCode, reasonCode, prefix).ToList();
        }

        /// <summary>
        /// Заявления, перешедшие в состояние с кодом сегодня
        /// </summary>
        public List<EPGUStatementView> GetEPGUStatementViewsByStatusCodeAndDate(int statusCode, int? reasonCode = null, string prefix = null)
        {
            // {3} is today's midnight, so only rows whose status changed at or after 00:00 today
            // qualify.
            return _unitOfWork.ExecuteQuery<EPGUStatementView>("SELECT * FROM " + viewName + " WHERE Code = {0}" + ByReasonAndPrefix(reasonCode, prefix) + " AND StatusChangeDate >= {3} ORDER BY " + orderBy,
                statusCode, reasonCode, prefix, DateTime.Today).ToList();
        }

        private static string ByReasonAndPrefix(int? reasonCode, string prefix)
        {
            // {1} and {2} appear only when their value is non-null, but all three arguments are
            // always passed, so the placeholder positions stay fixed.
            return (reasonCode == null ? " AND ReasonCode IS NULL" : " AND ReasonCode = {1}") + (prefix == null ? " AND PrefixCode IS NULL" : " AND PrefixCode = {2}");
        }

        /// <summary>
        /// Коды инспекций, чьи заявления видит инспекция: её код и сопоставленные ей коды
        /// </summary>
        protected string GetAnyEPGUInspectorates(Inspectorate inspectorate)
        {
            // GetAll loads every mapping before the in-memory filter to this inspectorate's rows.
            var codes = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == inspectorate.Id).Select(x => x.InspectorateCode).ToList();
            codes.Add(inspectorate.Code);
            // Distinct drops a repeat when a mapping duplicates the inspectorate's own code:
            // mappings 12 and 15 with own code 12 give "12, 15".
            return string.Join(", ", codes.Distinct());
        }

        /// <summary>
        /// Запрос сводного реестра: {0} — дата «с», {1} — дата «по», {2} — не больше скольких дней осталось до срока
        /// </summary>
        protected string GetConsolidatedRegisterStatementsQuery(EPGUStatementDataBuilder builder, string inspectorates, int inspectorateCode, int regionCode,
            bool withoutStartDate, bool withoutEndDate, bool withoutDaysLeft)
        {
            var query = "SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode = " + regionCode;
            // With OnlyByRegionCode the whole region is returned; otherwise only rows from the
            // listed inspectorates or created by inspectorateCode.
            if (!builder.OnlyByRegionCode)
                query += " AND (Inspectorate IN (" + inspectorates + ") OR CreatedInspectorate = " + inspectorateCode + ")";
            // Index 0 is null and is skipped by starting the range at 1; each index is the
            // ServiceGroup value. IsCheckup plus IsCertificate gives "ServiceGroup IN (2, 4)".
            var groups = Enumerable.Range(1, ServiceGroups.Length - 1).Where(x => ServiceGroups[x](builder)).ToList();
            if (groups.Count > 0)
                query += " AND ServiceGroup IN (" + string.Join(", ", groups) + ")";
            var states = new List<string>();
            if (builder.NotConsidered)
                states.Add("StatusCode = 1");
            if (builder.IsConsidered)
                states.Add("StatusCode NOT IN (1, " + ProvidedStatuses + ", " + RejectedStatuses + ")");
            if (builder.IsRejection)
                states.Add("StatusCode IN (" + RejectedStatuses + ")");
            if (builder.IsProvidedService)
                states.Add("StatusCode IN (" + ProvidedStatuses + ")");
            if (builder.IsOverdueUnclosed)
                states.Add("(LeftImplementationPeriod < 0 AND StatusCode NOT IN (" + ProvidedStatuses + ", " + RejectedStatuses + "))");
            if (builder.IsOverdueClosed)
                states.Add("(LeftImplementationPeriod < 0 AND StatusCode IN (" + ProvidedStatuses + ", " + RejectedStatuses + "))");
            // Chosen state filters widen the result with OR; with none chosen there is no status
            // filter. NotConsidered plus IsRejection gives "(StatusCode = 1 OR StatusCode IN (4,
            // 441))".
            if (states.Count > 0)
                query += " AND (" + string.Join(" OR ", states) + ")";
            // Keeps only statements with at least one incoming message in RECEIVED status, matched
            // on PguId.
            if (builder.IsNotReadMessage)
                query += " AND EXISTS (SELECT m.Id FROM EPGUTextMessageSet m WHERE m.PguId = " + viewName + ".PguId AND m.IsOutMessage = 0 AND m.SendStatus = 'RECEIVED')";
            // Dropping a part never renumbers the rest, so arguments for {0}, {1} and {2} keep
            // their positions.
            return query + (withoutStartDate ? "" : " AND StatementDate >= {0}") + (withoutEndDate ? "" : " AND StatementDate <= {1}")
                + (withoutDaysLeft ? "" : " AND LeftImplementationPeriod <= {2}");
        }

        /// <summary>
        /// Заявления региона в состоянии status, не менявшие его с {0}, поданные с {1} по {2}
        /// </summary>
        protected string GetEPGUOverdueStatementQuery(bool returnedCount, string status, byte regionCode)
        {
            // status is parsed as a number before splicing, so non-numeric text throws
            // FormatException; returnedCount switches between a row count and full rows.
            return "SELECT " + (returnedCount ? "COUNT(Id)" : "*") + " FROM " + viewName + " WHERE ServiceTypeRegionCode = " + regionCode
                + " AND StatusCode = " + long.Parse(status) + " AND StatusChangeDate < {0} AND StatementDate BETWEEN {1} AND {2}";
        }

        /// <summary>
        /// Заявления, поданные через МФЦ name, с {0} по {1}
        /// </summary>
        protected string GetByMFCQuery(string name)
        {
            // A null name becomes empty, and single quotes are doubled so the name stays one SQL
            // string literal.
            return "SELECT * FROM " + viewName + " WHERE MFC = '" + (name ?? string.Empty).Replace("'", "''") + "' AND StatementDate BETWEEN {0} AND {1}";
        }
    }
}
