/*
 * Reads EPGU attraction statements from the vwEPGUAttractionStatement view for the current user's
 * region, and deletes them. List queries narrow rows by inspectorate, using the user's
 * inspectorate mappings when there are any, and drop rows with status code 10. Deletion may first
 * notify an external status service, then removes photocopies and status records. Depending on the
 * region, it then either adds a status 10 record or removes the statement row, and commits
 * everything with one SaveChanges call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAttractionStatementViewDAO : AbstractEPGURegisterDAO<EPGUAttractionStatementView>
    {
        public EPGUAttractionStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUAttractionStatement; }
        }

        /// <summary>
        /// Every query in this class reads from this view.
        /// </summary>
        protected override string viewName
        {
            get { return "vwEPGUAttractionStatement"; }
        }

        /// <summary>
        /// List queries sort by this column in descending order. GetById sorts by it ascending.
        /// </summary>
        protected override string orderBy
        {
            get { return "StatementDate"; }
        }

        public override List<EPGUAttractionStatementView> GetAll()
        {
            // Only mappings that belong to the current user's inspectorate are used to build the
            // inspectorate filter.
            var inspectoratesMapping = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll()
                .Where(x => x.Inspectorate_Id == CurrentUserInfo.Current.Inspectorate_Id);
            string where = "";
            // The codes are joined into an OR chain that is placed after "Inspectorate=". For
            // example, codes 5 and 7 produce "5 OR Inspectorate=7 ", which becomes
            // "(Inspectorate=5 OR Inspectorate=7 )".
            foreach (var mapping in inspectoratesMapping)
            {
                if (where.Length> 0)
                {
                    where += "OR Inspectorate=";
                }
                where += mapping.InspectorateCode.ToString() + " ";
            }
            // With no mappings, the filter falls back to the user's own inspectorate code.
            if (where.Length == 0)
            {
                where = CurrentUserInfo.Current.InspectorateCode.ToString();
            }
            // An inspectorate code of 0 skips the inspectorate condition, so the whole region is
            // returned. Otherwise, portal rows match the mapped codes, and rows with
            // NotFromPortal=1 match the user's code as either Inspectorate or CreatedInspectorate.
            return _unitOfWork.ExecuteQuery<EPGUAttractionStatementView>(
                "SELECT * FROM " + viewName +
                " WHERE ServiceTypeRegionCode =" + CurrentUserInfo.Current.RegionCode +
                (CurrentUserInfo.Current.InspectorateCode != 0
                ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + where +	"))"+
				" OR (NotFromPortal=1 AND (Inspectorate=" + CurrentUserInfo.Current.InspectorateCode + 
				" OR CreatedInspectorate=" + CurrentUserInfo.Current.InspectorateCode +	")))"
                : "") +
                " AND StatusCode<>10" +
                " ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Applies the same region, inspectorate and status filters as GetAll, plus optional bounds
        /// on the statement date and the remaining period.
        /// </summary>
        public List<EPGUAttractionStatementView> Get(object currentDateEditFrom, object currentDateEditTo, decimal missedDays)
        {
            var inspectoratesMapping = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll()
                .Where(x => x.Inspectorate_Id == CurrentUserInfo.Current.Inspectorate_Id);
            string where = "";
            foreach (var mapping in inspectoratesMapping)
            {
                if (where.Length > 0)
                {
                    where += "OR Inspectorate=";
                }
                where += mapping.InspectorateCode.ToString() + " ";
            }
            if (where.Length == 0)
            {
                where = CurrentUserInfo.Current.InspectorateCode.ToString();
            }
            // The three values are always passed as parameters {0}, {1} and {2}, but each
            // placeholder is added only when its filter is active. A null date leaves that side of
            // the range open, and both bounds are strict. A missedDays value of 0 turns off the
            // LeftImplementationPeriod filter. Otherwise, rows pass when the period is null or at
            // most missedDays.
            return _unitOfWork.ExecuteQuery<EPGUAttractionStatementView>(
                "SELECT * FROM " + viewName +
                               " WHERE ServiceTypeRegionCode =" + CurrentUserInfo.Current.RegionCode +
                (CurrentUserInfo.Current.InspectorateCode != 0
                ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + where + "))" +
                " OR (NotFromPortal=1 AND (Inspectorate=" + CurrentUserInfo.Current.InspectorateCode +
                " OR CreatedInspectorate=" + CurrentUserInfo.Current.InspectorateCode + ")))"
                : "") +
                               " AND StatusCode<>10 " +
                               (currentDateEditFrom == null
                                 ? ""
                                 : " AND StatementDate >{0}") +
                               (currentDateEditTo == null
                                 ? ""
                                 : " AND StatementDate <{1}") +
                               (missedDays == 0
                                 ? ""
                                 : " AND (LeftImplementationPeriod IS NULL OR LeftImplementationPeriod <={2})") +
                               " ORDER BY " + orderBy + " DESC",
                currentDateEditFrom, currentDateEditTo, missedDays).ToList();
        }

        /// <summary>
        /// Returns only PguId values for portal statements (NotFromPortal&lt;&gt;1) whose status
        /// code is in the given comma-separated list. Unlike GetAll, it has no inspectorate filter.
        /// </summary>
        public List<string> GetByStatus(string status)
        {
            return _unitOfWork.ExecuteQuery<string>(
                "SELECT PguId FROM " + viewName +
                " WHERE ServiceTypeRegionCode =" + CurrentUserInfo.Current.RegionCode +
                " AND NotFromPortal<>1 AND StatusCode IN (" + ToStatusCodeList(status) + ") " +
                " ORDER BY " + orderBy + " DESC").ToList();
        }

        public List<EPGUAttractionStatementView> GetEPGUAttractionStatementByStatus(string status)
        {
            return _unitOfWork.ExecuteQuery<EPGUAttractionStatementView>(
                "SELECT * FROM " + viewName +
                " WHERE ServiceTypeRegionCode =" + CurrentUserInfo.Current.RegionCode +
                " AND NotFromPortal<>1 AND StatusCode IN (" + ToStatusCodeList(status) + ") " +
                " ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Turns comma-separated text into a list for SQL IN. Each part is trimmed, and parts that
        /// do not parse as long are dropped. For example, "1, 2,x" becomes "1,2". Null, empty or
        /// fully non-numeric input yields "NULL", and IN (NULL) matches no rows.
        /// </summary>
        private static string ToStatusCodeList(string status)
        {
            if (string.IsNullOrEmpty(status))
            {
                return "NULL";
            }
            long code;
            return string.Join(",", status.Split(',')
                .Select(s => s.Trim())
                .Where(s => long.TryParse(s, out code)).DefaultIfEmpty("NULL"));
        }

        /// <summary>
        /// Single throws when no row matches, which includes an id that exists only in another
        /// region.
        /// </summary>
        public override EPGUAttractionStatementView GetById(long id)
        {
            return _unitOfWork.ExecuteQuery<EPGUAttractionStatementView>(
                "SELECT * FROM " + viewName + " WHERE Id = {0} AND " +
                "ServiceTypeRegionCode = {1} " +
                "ORDER BY " + orderBy, id, CurrentUserInfo.Current.RegionCode).Single();
        }

        /// <summary>
        /// Order matters here: the external status call comes first. If it fails, an exception is
        /// thrown before any local change is made.
        /// </summary>
        public override void DeleteAndCommit(EPGUAttractionStatementView entity)
        {
            if (CurrentUserInfo.Current.RegionCode == RegionConsts.Moscow_50)
            {
                try
                {
                    // Asterisks are stripped from PguId before it is sent to the service with
                    // status 4.
                    new PguAgent().SetStatus(entity.PguId.Replace("*", string.Empty),
                                             4, "Заявление удалено. Ошибка ввода.",
                                             CurrentUserInfo.Current.Inspector.FullName, null, null);
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Произошла ошибка при вызове сервиса смены статуса ПГУ 50." + Environment.NewLine + ExceptionHelper.GetFullMessage(e));
                }
            }

            //удаление ксерокопий
            foreach (var copy in _unitOfWork.DbSet<EPGUPhotocopy>().
                Where(x => x.Object_Id == entity.Id &&
                x.ObjectType == "EPGUAttractionStatement" + EPGUPhotocopyTypeConsts.Total).ToList())
            {
                // Only photocopies of the combined type (EPGUAttractionStatement plus the Total
                // suffix) that are linked to this statement's Id are removed.
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(copy);
            }

            //удаление записей о статусах
            foreach (var statementStatus in _unitOfWork.DbSet<EPGUStatementStatus>().
                Where(x => x.Object_Id == entity.PguId).ToList())
            {
                // All status history for the PguId is cleared. Outside region 76, the status 10
                // record added below is then the only one left.
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(statementStatus);
            }

            // Outside region 76, the statement row is kept and a status 10 record is written,
            // which is the status code that the list queries exclude.
            if (CurrentUserInfo.Current.RegionCode != 76)
            {
                //сохранение статуса
                EPGUStatementStatus status = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                // Records who marked the statement and when.
                status.Inspector = CurrentUserInfo.Current.Inspector_Id;
                status.StatusChangeDate = DateTime.Now;
                status.Object_Id = entity.PguId;
                status.StatusCode = 10;
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(status);
            }
            else
            {
                //удаление
                _unitOfWork.DbSet<EPGUAttractionStatement>().Remove(_unitOfWork.DbSet<EPGUAttractionStatement>()
                       .First(x => x.Id == entity.Id));

                // An operation that refers to this statement keeps its row but loses the link.
                var operation = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
                if (operation != null)
                {
                    _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
                }
            }
            // All removals and additions above are saved together in this one call.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Normalises the dates with StartOfDay and EndOfDay. It then passes inspectorate, begin
        /// date, end date and delo, in that order, to fnEPGUAttractionStatementReport and sorts the
        /// rows by statement date.
        /// </summary>
        public List<EPGUAttractionStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            return _unitOfWork.ExecuteQuery<EPGUAttractionStatementReportView>("SELECT * FROM fnEPGUAttractionStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate", inspectorate_Id, beginDate, endDate, delo).ToList();
        }
    }
}
