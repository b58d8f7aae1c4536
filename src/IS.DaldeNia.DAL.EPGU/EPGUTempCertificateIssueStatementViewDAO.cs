/*
 * Reads temporary certificate issue statements from a database view for the current user's region
 * and inspectorate, and deletes them. GetAll and Get build raw SQL text with the same region and
 * inspectorate filter. For that filter they first collect inspectorate codes mapped to the current
 * inspectorate, then append their own conditions. DeleteAndCommit removes the statement's
 * photocopies and status rows, then either records status 10 or removes the statement row,
 * depending on the region. GetReport hands a date range to a table-valued SQL function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Data access for the statement view; every query reads through viewName and sorts by orderBy.
    /// </summary>
    public class EPGUTempCertificateIssueStatementViewDAO : AbstractEPGURegisterDAO<EPGUTempCertificateIssueStatementView>
    {
        public EPGUTempCertificateIssueStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Register name constant handed to the base class through this override.
        /// </summary>
        protected override string registerName { get { return LogReportConsts.RegisterEPGUTempCertificateIssueStatement; } }

        protected override string viewName { get { return "vwEPGUTempCertificateIssueStatement"; } }

        /// <summary>
        /// Sort column used by every query here; the lists sort it descending and GetById
        /// ascending.
        /// </summary>
        protected override string orderBy { get { return "StatementDate"; } }

        public override List<EPGUTempCertificateIssueStatementView> GetAll()
        {
            // Only mappings whose Inspectorate_Id matches the current inspectorate are kept; each
            // supplies an extra inspectorate code for portal statements.
            var mappings = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string insp = "";
            // Joins the codes into one OR chain that follows "Inspectorate=" in the SQL; codes 5
            // and 7 give "5 OR Inspectorate=7 ", which becomes "Inspectorate=5 OR Inspectorate=7
            // ".
            foreach (var mapping in mappings)
            {
                if (insp.Length != 0)
                    insp += "OR Inspectorate=";
                insp += mapping.InspectorateCode.ToString() + " ";
            }
            // With no mappings the filter falls back to the user's own inspectorate code.
            if (insp.Length == 0)
                insp = Current.InspectorateCode.ToString();
            // An InspectorateCode of 0 drops the inspectorate condition, so the whole region is
            // listed. Otherwise portal rows (NotFromPortal<>1) match any mapped code, and other
            // rows must name the user's inspectorate as Inspectorate or CreatedInspectorate. Rows
            // with StatusCode 10 are left out; DeleteAndCommit writes that code.
            return _unitOfWork.ExecuteQuery<EPGUTempCertificateIssueStatementView>(
                "SELECT * FROM " + viewName +
                " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode != 0 ? (" AND ((NotFromPortal<>1 AND (Inspectorate=" + insp + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))") : "") +
                " AND StatusCode<>10 ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Same filter as GetAll, plus optional date bounds and a limit on
        /// LeftImplementationPeriod.
        /// </summary>
        public List<EPGUTempCertificateIssueStatementView> Get(object currentDateEditFrom, object currentDateEditTo, decimal missedDays)
        {
            var mappings = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string insp = "";
            foreach (var mapping in mappings)
            {
                if (insp.Length != 0)
                    insp += "OR Inspectorate=";
                insp += mapping.InspectorateCode.ToString() + " ";
            }
            if (insp.Length == 0)
                insp = Current.InspectorateCode.ToString();
            // The {0}, {1} and {2} placeholders take their values from the three trailing
            // arguments. All three values are always passed, even when a clause is left out, so
            // the indexes stay fixed. Both date bounds are strict: a row dated exactly at a bound
            // is excluded. A missedDays of 0 turns the period filter off. With 3, rows with a null
            // period or one of 3 or less are kept.
            return _unitOfWork.ExecuteQuery<EPGUTempCertificateIssueStatementView>(
                "SELECT * FROM " + viewName +
                " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode != 0 ? (" AND ((NotFromPortal<>1 AND (Inspectorate=" + insp + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))") : "") +
            " AND StatusCode<>10 " +
             (currentDateEditFrom == null ? "" : " AND StatementDate >{0}") +
             (currentDateEditTo == null ? "" : " AND StatementDate <{1}") +
             (missedDays == 0 ? "" : " AND (LeftImplementationPeriod IS NULL OR LeftImplementationPeriod <={2})") +
             " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo, missedDays).ToList();
        }

        /// <summary>
        /// Single throws unless exactly one row matches. An id from another region therefore throws
        /// instead of returning null.
        /// </summary>
        public override EPGUTempCertificateIssueStatementView GetById(long id)
        {
            return _unitOfWork.ExecuteQuery<EPGUTempCertificateIssueStatementView>("SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy,
                id, Current.RegionCode).Single();
        }

        /// <summary>
        /// Queues all removals and the new status on the unit of work, then saves them in one
        /// SaveChanges call at the end.
        /// </summary>
        public override void DeleteAndCommit(EPGUTempCertificateIssueStatementView entity)
        {
            // Photocopies are matched by the statement Id and an ObjectType built from this
            // statement's type name plus one photocopy type constant. Each loop handles one
            // constant, and ToList materialises the matches before any are removed.
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id  && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DriversLicense).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DriversCertificate).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Medical).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Payment).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DeprivationInfo).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.NationalCertificateTranslate).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.ExamRegister).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.PersonalCard).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Tax).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Gostax).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EmpoweredPhoto).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationDocumentStatement).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);
            foreach (var x in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTempCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Total).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(x);

            // Status rows are keyed by PguId, not Id, so every status history entry for the portal
            // statement is removed here.
            foreach (var x in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(x);
            // Outside region 76 the statement row is kept. A single new status with code 10
            // replaces the removed history, which hides the statement from GetAll and Get.
            if (Current.RegionCode != 76)
            {
                var statementStatus = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                statementStatus.Inspector = Current.Inspector_Id;
                statementStatus.StatusChangeDate = DateTime.Now;
                statementStatus.Object_Id = entity.PguId;
                statementStatus.StatusCode = 10;

                _unitOfWork.DbSet<EPGUStatementStatus>().Add(statementStatus);
            }
            else
            {
                // In region 76 the statement row itself is removed. First throws if no row has
                // this Id.
                _unitOfWork.DbSet<EPGUTempCertificateIssueStatement>().Remove(_unitOfWork.DbSet<EPGUTempCertificateIssueStatement>().First(x => x.Id == entity.Id));
                // Any operation linked to the portal statement is kept but unlinked by clearing
                // its EPGUStatement_Id.
                IS.DaldeNia.Platform.Core.Data.Operation operation = _unitOfWork.DbSet<IS.DaldeNia.Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
                if (operation != null)
                    _unitOfWork.DbSet<IS.DaldeNia.Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
            }
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Widens the range to whole days: beginDate becomes the start of its day and endDate the
        /// end of its day. The function then gets the inspectorate, both dates and delo as
        /// parameters, and the rows are sorted by StatementDate.
        /// </summary>
        public List<EPGUCertificateIssueStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            beginDate = DateHelper.StartOfDay(beginDate);
            endDate = DateHelper.EndOfDay(endDate);

            return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementReportView>(
                "SELECT * FROM fnEPGUTempCertificateIssueStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate",
                inspectorate_Id, beginDate, endDate, delo).ToList();
        }
    }
}
