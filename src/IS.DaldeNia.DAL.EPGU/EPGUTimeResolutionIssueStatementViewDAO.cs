/*
 * Reads and maintains the register of time resolution issue statements through the
 * vwEPGUTimeResolutionIssueStatement view, limited to the current region and inspectorates. The
 * overridden register name, view name and sort column feed the AbstractRegisterDAO base, while the
 * list methods build their own SQL with a shared inspectorate filter. Deletion clears attached
 * photocopies and status history, then either adds a status 10 record, which the list queries
 * exclude, or removes the statement outright. Everything is committed in one SaveChanges. A report
 * method calls a table-valued SQL function.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;


namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTimeResolutionIssueStatementViewDAO : AbstractRegisterDAO<EPGUTimeResolutionIssueStatementView>
    {
        public EPGUTimeResolutionIssueStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUTimeResolutionIssueStatement; }
        }

        protected override string viewName
        {
            get { return "vwEPGUTimeResolutionIssueStatement"; }
        }

        protected override string orderBy
        {
            get { return "StatementDate"; }
        }

        public override List<EPGUTimeResolutionIssueStatementView> GetAll()
        {
            // Mapping rows for the current inspectorate supply the codes used for rows with
            // NotFromPortal<>1. The loop joins codes 5 and 8 as "5 OR Inspectorate=8 ", which
            // completes "(Inspectorate=" below. With no mapping, only the current inspectorate
            // code is used.
            var inspectorateMapping = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);

            string sqlWhere = "";
            foreach (var item in inspectorateMapping)
            {
                if (sqlWhere.Length != 0)
                    sqlWhere += "OR Inspectorate=";
                sqlWhere += item.InspectorateCode.ToString() + " ";
            }
            if (sqlWhere.Length == 0)
                sqlWhere = Current.InspectorateCode.ToString();

            // An inspectorate code of 0 drops the inspectorate condition and returns the whole
            // region. Otherwise, rows with NotFromPortal<>1 follow the mapped codes, and rows with
            // NotFromPortal=1 must have the current inspectorate as Inspectorate or
            // CreatedInspectorate. Status 10 rows are hidden, and the newest come first.
            return _unitOfWork.ExecuteQuery<EPGUTimeResolutionIssueStatementView>("SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode == 0 ? "" : " AND ((NotFromPortal<>1 AND (Inspectorate=" + sqlWhere + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))")
                + " AND StatusCode<>10"
                + " ORDER BY " + orderBy + " DESC").ToList();
        }

        public List<EPGUTimeResolutionIssueStatementView> Get(object currentDateEditFrom, object currentDateEditTo)
        {
            // Builds the same inspectorate filter as GetAll.
            var inspectorateMapping = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);

            string sqlWhere = "";
            foreach (var item in inspectorateMapping)
            {
                if (sqlWhere.Length != 0)
                    sqlWhere += "OR Inspectorate=";
                sqlWhere += item.InspectorateCode.ToString() + " ";
            }
            if (sqlWhere.Length == 0)
                sqlWhere = Current.InspectorateCode.ToString();

            // Both date bounds are exclusive. A null bound only removes its clause; both values
            // are still passed in position, so {1} always refers to the end date.
            return _unitOfWork.ExecuteQuery<EPGUTimeResolutionIssueStatementView>("SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode == 0 ? "" : " AND ((NotFromPortal<>1 AND (Inspectorate=" + sqlWhere + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))")
                + " AND StatusCode<>10 "
                + (currentDateEditFrom == null ? "" : " AND StatementDate >{0}")
                + (currentDateEditTo == null ? "" : " AND StatementDate <{1}")
                + " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo).ToList();
        }

        public override EPGUTimeResolutionIssueStatementView GetById(long id)
        {
            // Single throws unless exactly one view row has this id in the current region.
            return _unitOfWork.ExecuteQuery<EPGUTimeResolutionIssueStatementView>("SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
        }

        public override void DeleteAndCommit(EPGUTimeResolutionIssueStatementView entity)
        {
            // Photocopies are matched by statement id and an ObjectType built from the entity name
            // plus one of five photocopy types. Each query is materialised with ToList before its
            // rows are removed.
            foreach (EPGUPhotocopy d in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTimeResolutionIssueStatement" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(d);
            foreach (EPGUPhotocopy d in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTimeResolutionIssueStatement" + EPGUPhotocopyTypeConsts.Medical).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(d);
            foreach (EPGUPhotocopy d in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTimeResolutionIssueStatement" + EPGUPhotocopyTypeConsts.Payment).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(d);
            foreach (EPGUPhotocopy d in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTimeResolutionIssueStatement" + EPGUPhotocopyTypeConsts.DeprivationInfo).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(d);
            foreach (EPGUPhotocopy d in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTimeResolutionIssueStatement" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(d);
            // Status history is keyed by PguId, not the numeric id, and is cleared in both
            // branches below.
            foreach (EPGUStatementStatus ss in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(ss);

            // Outside region 76, the statement row is kept and a new status 10 record hides it
            // from GetAll and Get. In region 76, the statement itself is deleted.
            if (Current.RegionCode != 76)
            {
                //Устанавка статуса "Удалено"
                EPGUStatementStatus statementStatus = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                statementStatus.Inspector = Current.Inspector_Id;
                statementStatus.StatusChangeDate = DateTime.Now;
                statementStatus.Object_Id = entity.PguId;
                statementStatus.StatusCode = 10;
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(statementStatus);
                //Конец=Устанавка статуса "Удалено"
            }
            else
            {
                // First throws if the statement row no longer exists. The first Operation that
                // references this PguId is unlinked by setting EPGUStatement_Id to null, not
                // deleted.
                _unitOfWork.DbSet<EPGUTimeResolutionIssueStatement>().Remove(_unitOfWork.DbSet<EPGUTimeResolutionIssueStatement>().First(x => x.Id == entity.Id));
                var op = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
                if (op != null)
                    _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == op.Id).EPGUStatement_Id = null;
            }

            // All removals and additions above are saved together here; nothing is committed
            // earlier.
            _unitOfWork.SaveChanges();
        }

        #region Report
        public List<EPGUCertificateIssueStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            // Both bounds are normalised through DateHelper, then passed with inspectorate and
            // delo as the four positional arguments of fnEPGUTimeResolutionIssueStatementReport.
            // Rows come back as the certificate report view type.
            beginDate = IS.DaldeNia.Platform.Common.DateHelper.StartOfDay(beginDate);
            endDate = IS.DaldeNia.Platform.Common.DateHelper.EndOfDay(endDate);

            string sqlQuery = "SELECT * FROM fnEPGUTimeResolutionIssueStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate";
            return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementReportView>(sqlQuery, inspectorate_Id, beginDate, endDate, delo).ToList();
        }
        #endregion
    }
}
