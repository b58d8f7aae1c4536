/*
 * Reads and deletes education licence statements for the current user's region and inspectorate,
 * and gives the base register class its register name, view name and sort column. The list queries
 * build SQL text from the Current context. They restrict rows by region and then, when the current
 * inspectorate code is non-zero, by inspectorate codes mapped to the current inspectorate. They
 * also hide rows with StatusCode 10. Deletion feeds that filter: it removes the statement's
 * photocopies and earlier statuses, then either adds a StatusCode 10 status or, in region 76,
 * removes the statement row itself. A report method passes a date range to a database function.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.Core.Data.Consts;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Every query and change goes through the shared _unitOfWork. DeleteAndCommit stages all its
    /// removals and additions there and then makes a single SaveChanges call, so they are persisted
    /// together.
    /// </summary>
    public class EPGUEducationLicenseStatementViewDAO : AbstractEPGURegisterDAO<EPGUEducationLicenseStatementView>
    {
        public EPGUEducationLicenseStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override string registerName
        {
            // The value comes from LogReportConsts and is handed to the base register class as
            // this register's name.
            get { return LogReportConsts.RegisterEPGUEducationLicenseStatement; }
        }

        protected override string viewName
        {
            // Every SELECT in this class reads from this view except GetEducationInfos, which
            // queries the underlying tables directly.
            get { return "vwEPGUEducationLicenseStatement"; }
        }

        protected override string orderBy
        {
            // Both list queries sort on this column in descending order, so the newest statements
            // come first. GetById sorts on it in ascending order.
            get { return "StatementDate"; }
        }

        #region IGetDAO<EPGUEducationLicenseStatementView> Members

        public override List<EPGUEducationLicenseStatementView> GetAll()
        {
            // All mappings are loaded and then filtered in memory, keeping only those linked to
            // the current user's Inspectorate_Id.
            IEnumerable<EPGUInspectorateMapping> inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll()
                    .Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string inspectorateCodes = "";
            // The fragment is built to follow an "Inspectorate=" already written in the query.
            // With codes 12 and 34, the text becomes "12 OR Inspectorate=34 ", which yields
            // "(Inspectorate=12 OR Inspectorate=34 )".
            foreach (EPGUInspectorateMapping inspectorate in inspectorates)
            {
                if (inspectorateCodes.Length != 0)
                    inspectorateCodes += "OR Inspectorate=";
                inspectorateCodes += inspectorate.InspectorateCode.ToString() + " ";
            }
            // When no mapping exists, the filter falls back to the current inspectorate code
            // alone.
            if (inspectorateCodes.Length == 0)
                inspectorateCodes = Current.InspectorateCode.ToString();

            // The region condition is always applied. The inspectorate condition is added only
            // when InspectorateCode is non-zero, so a zero code sees the whole region. Rows with
            // NotFromPortal<>1 match the mapped codes. Rows with NotFromPortal=1 match when either
            // Inspectorate or CreatedInspectorate equals the current code. StatusCode 10 is
            // excluded, which is the status that DeleteAndCommit writes.
            return _unitOfWork.ExecuteQuery<EPGUEducationLicenseStatementView>(
                "SELECT * FROM " + viewName + " WHERE " +
                "ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode != 0 ?
                    " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorateCodes + ")) OR (NotFromPortal=1 AND (Inspectorate="
                    + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))"
                : "")
                + " AND StatusCode<>10" +
                " ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Applies the same region, inspectorate and status filter as GetAll, plus optional bounds
        /// on StatementDate. A null bound leaves that side open. Both comparisons are strict, so a
        /// row dated exactly on a bound is left out.
        /// </summary>
        public List<EPGUEducationLicenseStatementView> Get(object currentDateEditFrom, object currentDateEditTo)
        {
            IEnumerable<EPGUInspectorateMapping> inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll()
                    .Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string inspectorateCodes = "";
            foreach (EPGUInspectorateMapping inspectorate in inspectorates)
            {
                if (inspectorateCodes.Length != 0)
                    inspectorateCodes += "OR Inspectorate=";
                inspectorateCodes += inspectorate.InspectorateCode.ToString() + " ";
            }
            if (inspectorateCodes.Length == 0)
                inspectorateCodes = Current.InspectorateCode.ToString();

            // The date values are passed as query parameters rather than joined into the text. The
            // placeholder indexes are fixed, so {1} still refers to the second argument when the
            // first is null and its clause is omitted.
            return _unitOfWork.ExecuteQuery<EPGUEducationLicenseStatementView>(
                "SELECT * FROM " + viewName + " WHERE " +
                "ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode != 0 ?
                    " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorateCodes + ")) OR (NotFromPortal=1 AND (Inspectorate="
                    + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))"
                : "")
                + " AND StatusCode<>10 " +
                (currentDateEditFrom == null ? "" : " AND StatementDate >{0}") +
                (currentDateEditTo == null ? "" : " AND StatementDate <{1}") +
                " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo).ToList();
        }

        /// <summary>
        /// Single throws when no row has this Id in the current region, and also when more than one
        /// row does. It has no region-wide inspectorate or status filter, so a statement marked
        /// with status 10 can still be fetched here.
        /// </summary>
        public override EPGUEducationLicenseStatementView GetById(Int64 id)
        {
            return _unitOfWork.ExecuteQuery<EPGUEducationLicenseStatementView>("SELECT * FROM " + viewName +
                " WHERE Id = {0} AND ServiceTypeRegionCode = {1}" + 
                " ORDER BY " + orderBy, id, Current.RegionCode).Single();
        }

        #endregion



        /// <summary>
        /// The join to the statement set means rows come back only if the parent statement still
        /// exists. Results are sorted by the education info Code and returned as a non-generic
        /// IList.
        /// </summary>
        public IList GetEducationInfos(long EPGUEducationLicenseStatement_Id)
        {
            return _unitOfWork.ExecuteQuery<EPGUEducationInfo>("SELECT * FROM EPGUEducationInfoSet mcs join " +
                    "EPGUEducationLicenseStatementSet ms on ms.Id=mcs.EPGUEducationLicenseStatement_Id " +
                    "WHERE ms.Id=" + EPGUEducationLicenseStatement_Id.ToString() + " ORDER BY mcs.Code").ToList();
        }

        /// <summary>
        /// For Moscow_50, the external status call runs first. If it fails, the error is wrapped
        /// with the full message and rethrown before any local change is staged, so nothing is
        /// removed locally.
        /// </summary>
        public override void DeleteAndCommit(EPGUEducationLicenseStatementView entity)
        {
            if (Current.RegionCode == RegionConsts.Moscow_50)
            {
                try
                {
                    // Any '*' characters are stripped from PguId before it is sent to the external
                    // service.
                    new PguAgent().SetStatus(entity.PguId.Replace("*", string.Empty), 4L, "Заявление удалено. Ошибка ввода.", Current.Inspector.FullName, null, null);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Произошла ошибка при вызове сервиса смены статуса ПГУ 50." + Environment.NewLine + ExceptionHelper.GetFullMessage(ex));
                }
            }

            // Each photocopy's ObjectType is the statement prefix joined with a type constant, and
            // each loop removes one type. Photocopy types not listed in these loops are left in
            // place. ToList materialises the matches before Remove is called, so the set is not
            // changed while it is being enumerated.
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.EmpoweredWithoutPowerDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.RegistrationCertificate).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.Charter).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.UnregisteredEGRP).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.RegisteredEGRP).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.InfoEducationalInstitution).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.PersonnelInfo).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.MaterialBase).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.LiteratureInfo).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.Payment).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.CertificationEmployment).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.ManagementInfo).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.EducationalMaterialTheoretical).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.EducationalMaterialIndustrial).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.WriteOffEGRUL).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.WriteOffEGRP).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.EducationProgram).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            // This is the last photocopy type cleared. Its removals are staged alongside the
            // others and written by the final SaveChanges.
            foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>()
                .Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUEducationLicenseStatement" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            // Status rows are keyed by the statement's PguId, not its Id. All earlier statuses are
            // removed before any new one is added.
            foreach (EPGUStatementStatus statementStatus in _unitOfWork.DbSet<EPGUStatementStatus>()
                .Where(x => x.Object_Id == entity.PguId).ToList())
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(statementStatus);
            // Outside region 76, the statement row stays in place. A single new status with code
            // 10 is written, stamped with the current inspector and the local time, and that code
            // makes both list queries skip the statement.
            if (Current.RegionCode != 76)
            {
                EPGUStatementStatus status = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                status.Inspector = Current.Inspector_Id;
                status.StatusChangeDate = DateTime.Now;
                status.Object_Id = entity.PguId;
                status.StatusCode = 10L;
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(status);
            }
            else
            {
                // In region 76, the statement row is removed outright, and First throws if no row
                // exists with this Id. Only the first Operation that points at this PguId is
                // found, and its link is set to null so it no longer refers to the removed
                // statement.
                _unitOfWork.DbSet<EPGUEducationLicenseStatement>().Remove(_unitOfWork.DbSet<EPGUEducationLicenseStatement>().First(x => x.Id == entity.Id));
                Platform.Core.Data.Operation op=_unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x=>x.EPGUStatement_Id==entity.PguId);
                if (op != null)
                    _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x=>x.Id==op.Id).EPGUStatement_Id = null;
            }
            // The photocopy removals, status changes and any statement removal are all written in
            // this one call.
            _unitOfWork.SaveChanges();
        }



        /// <summary>
        /// Both bounds pass through StartOfDay and EndOfDay before the call. All four arguments are
        /// sent as parameters to the database function, which does the filtering, and the rows come
        /// back ordered by StatementDate.
        /// </summary>
        public List<EPGUEducationLicenseStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {

            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();


            return _unitOfWork.ExecuteQuery<EPGUEducationLicenseStatementReportView>(
                 "SELECT * FROM fnEPGUEducationLicenseStatementReport({0}, {1}, {2}, {3}) " +
                 "ORDER BY StatementDate"
                                     , inspectorate_Id, beginDate, endDate, delo).ToList();
        }
    }
}
