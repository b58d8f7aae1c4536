/*
 * Reads and deletes car-checkup statements through the view vwEPGUCarCheckupStatement, always
 * scoped to the current session's region and inspectorate taken from Current. GetAll and Get build
 * the same SQL filter: the region must match, and when the current inspectorate code is nonzero,
 * portal rows are limited to the mapped inspectorate codes while non-portal rows are limited to
 * the current inspectorate as owner or creator; rows with status 10 are always left out. GetCars
 * and GetCheckupTrackMashs load a statement's child rows, which DeleteAndCommit walks to remove
 * the children and their photocopies before it removes the statement's own photocopies and
 * statuses. It then either adds a status-10 record or removes the statement outright, and saves
 * everything with one SaveChanges call. GetReport hands its filters to a table-valued function.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Operation;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Data access for car-checkup statement rows, bound to the unit of work passed to the base
    /// constructor; every query reads the view named by viewName.
    /// </summary>
    public class EPGUCarCheckupStatementViewDAO : AbstractEPGURegisterDAO<EPGUCarCheckupStatementView>
    {
        public EPGUCarCheckupStatementViewDAO(UnitOfWorkBase context) : base(context)
        {
        }

        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUCarCheckupStatement; }
        }

        protected override string viewName
        {
            get { return "vwEPGUCarCheckupStatement"; }
        }

        /// <summary>
        /// Sort column used by every statement query; GetAll and Get sort descending on it, so the
        /// newest statements come first.
        /// </summary>
        protected override string orderBy
        {
            get { return "StatementDate"; }
        }
        public override List<EPGUCarCheckupStatementView> GetAll()
        {
            // Collects every inspectorate code mapped to the current inspectorate's Id; these
            // codes decide which portal statements the user may see.
            var inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string inspectorateCodes = "";
            // Joins the codes into one OR chain that follows the literal "Inspectorate=" in the
            // query; for mapped codes 101 and 205 the text becomes "101 OR Inspectorate=205 ",
            // giving "Inspectorate=101 OR Inspectorate=205 ". The first code gets no "OR" prefix,
            // which is why the length is checked first.
            foreach (var inspectorate in inspectorates)
            {
                if(inspectorateCodes.Length!=0)
                    inspectorateCodes += "OR Inspectorate=";
                inspectorateCodes += inspectorate.InspectorateCode.ToString()+ " ";
            }
            // With no mapping rows, the chain falls back to the current inspectorate's own code,
            // so the clause reads "Inspectorate=<own code>" instead of an empty comparison.
            if (inspectorateCodes.Length == 0)
                inspectorateCodes = Current.InspectorateCode.ToString();

            // When Current.InspectorateCode is 0, the whole inspectorate clause is dropped and
            // every statement in the region is returned. Otherwise NotFromPortal splits the rows:
            // portal rows must match a mapped code, and non-portal rows must have the current code
            // as Inspectorate or CreatedInspectorate. Status 10 rows are excluded, the same code
            // DeleteAndCommit writes.
            return _unitOfWork.ExecuteQuery<EPGUCarCheckupStatementView>(@"SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode + (Current.InspectorateCode == 0 ? "" : " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorateCodes + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode + " OR CreatedInspectorate=" + Current.InspectorateCode + ")))") + " AND StatusCode<>10 ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Same filter as GetAll, plus optional date and overdue filters; a null date bound or a
        /// zero missedDays switches that filter off.
        /// </summary>
        public List<EPGUCarCheckupStatementView> Get(object currentDateEditFrom, object currentDateEditTo, decimal missedDays)
        {
            // Builds the inspectorate OR chain exactly as GetAll does; if one copy changes, the
            // other must change too, or the two lists will disagree.
            var inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string inspectorateCodes = "";
            foreach (var inspectorate in inspectorates)
            {
                if (inspectorateCodes.Length != 0)
                    inspectorateCodes += "OR Inspectorate=";
                inspectorateCodes += inspectorate.InspectorateCode.ToString() + " ";
            }
            if (inspectorateCodes.Length == 0)
                inspectorateCodes = Current.InspectorateCode.ToString();

            // The {0}, {1} and {2} placeholders are always given all three values, even when the
            // matching clause is left out. Date bounds are strict, so a StatementDate equal to
            // either bound is excluded. With missedDays 3, a row with LeftImplementationPeriod 2
            // or null is kept and a row with 5 is dropped.
            return _unitOfWork.ExecuteQuery<EPGUCarCheckupStatementView>(@"SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode + (Current.InspectorateCode == 0 ? "" : " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorateCodes + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode + " OR CreatedInspectorate=" + Current.InspectorateCode + ")))") + " AND StatusCode<>10 " + (currentDateEditFrom == null ? "" :" AND StatementDate >{0}") + (currentDateEditTo == null ? "" :" AND StatementDate <{1}") + (missedDays == 0 ? "" : " AND (LeftImplementationPeriod IS NULL OR LeftImplementationPeriod <={2})") + " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo, missedDays).ToList();
        }

        public override EPGUCarCheckupStatementView GetById(long id)
        {
            // Single throws unless exactly one row matches, so an Id from another region, or an
            // unknown Id, fails instead of returning null.
            return _unitOfWork.ExecuteQuery<EPGUCarCheckupStatementView>(@"SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
        }

        public System.Collections.IList GetCars(long checkup_Id)
        {
            // Joins the child cars to their statement through EPGUCarCheckupStatement_Id and sorts
            // them by CarName; the non-generic IList makes callers cast each item, as
            // DeleteAndCommit's typed foreach does.
            return _unitOfWork.ExecuteQuery<EPGUCheckupCar>(@"SELECT * FROM EPGUCheckupCarSet mcs join EPGUCarCheckupStatementSet ms on ms.Id=mcs.EPGUCarCheckupStatement_Id WHERE ms.Id=" + checkup_Id + " ORDER BY mcs.CarName").ToList();
        }

        public System.Collections.IList GetCheckupTrackMashs(long checkup_Id)
        {
            // Loads the statement's TrakMash child rows in the same way, ordered by
            // TrakMashIssueDate.
            return _unitOfWork.ExecuteQuery<EPGUCheckupTrakMash>(@"SELECT * FROM EPGUCheckupTrakMashSet mcs join EPGUCarCheckupStatementSet ms on ms.Id=mcs.EPGUCarCheckupStatement_Id WHERE ms.Id=" + checkup_Id + " ORDER BY mcs.TrakMashIssueDate").ToList();
        }

        /// <summary>
        /// Deletes children first, then the statement's photocopies and statuses, and then marks or
        /// removes the statement itself, depending on the region. Every change stays pending until
        /// the single SaveChanges at the end.
        /// </summary>
        public override void DeleteAndCommit(EPGUCarCheckupStatementView entity)
        {
            foreach (EPGUCheckupCar car in GetCars(entity.Id))
            {
                // Car photocopies are found by the car's Id together with one of six ObjectType
                // values, each built by prefixing "EPGUCarCheckupStatement" to a type constant.
                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == car.Id &&
                                                               (x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Psm ||
                                                                x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Svr ||
                                                                x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Osago ||
                                                                x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Payment ||
                                                                x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Medical ||
                                                                x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.DocumentConfirmingAgreementToDrive)))
                {
                    // ToList fetches the matches before any Remove, so the set is not changed
                    // while its query is still being read.
                    foreach (
                        EPGUPhotocopy file in
                            _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == car.Id &&
                                                                           (x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Psm ||
                                                                            x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Svr ||
                                                                            x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Osago ||
                                                                            x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Payment ||
                                                                            x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Medical ||
                                                                            x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.DocumentConfirmingAgreementToDrive)).ToList())
                    {
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
                    }
                }

                // The car came from a raw SQL query, so it is fetched again through the DbSet to
                // get an instance the context tracks and can remove; First throws if the row no
                // longer exists.
                _unitOfWork.DbSet<EPGUCheckupCar>().Remove(_unitOfWork.DbSet<EPGUCheckupCar>().First(x => x.Id == car.Id));
            }

            // TrakMash children follow the car pattern but use a single photocopy type; each child
            // row is fetched again by Id before removal for the same tracking reason.
            foreach (EPGUCheckupTrakMash checkup in GetCheckupTrackMashs(entity.Id))
            {
                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == checkup.Id &&
                                                               x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.EPGUCheckupTrakMash))
                {
                    foreach (
                        EPGUPhotocopy file in
                            _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == checkup.Id &&
                                                                           x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.EPGUCheckupTrakMash).ToList())
                    {
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
                    }
                }

                _unitOfWork.DbSet<EPGUCheckupTrakMash>().Remove(_unitOfWork.DbSet<EPGUCheckupTrakMash>().First(x => x.Id == checkup.Id));
            }
		    
            // Statement-level photocopies are keyed by the statement's Id and not by a child's Id,
            // with one query-and-remove pass for each ObjectType.
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

			foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.DriversCertificate).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.WriteOffEGRIP).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.WriteOffEGRIP).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Payment).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Tax).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Gostax).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.DocumentConfirmingAgreementToDriveStatement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.SvrStatement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.OsagoStatement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.Total).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.PsmStatement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }

            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.TrakMashStatement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            foreach (
                EPGUPhotocopy file in
                    _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.TransitStatement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(file);
            }
            // Status rows are linked through PguId rather than Id, and every existing status for
            // the statement is removed before the branch below.
            foreach (
                EPGUStatementStatus statementStatus in
                    _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
            {
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(statementStatus);
            }
            // Outside region code 76 the statement row stays and only gains a new status, while in
            // region 76 the statement row itself is removed.
            if (Current.RegionCode != 76)
            {
                // ставим статус "Удален"
                var status = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                // The new status records who made the change and when, and is linked by PguId like
                // the rows removed just above.
                status.Inspector = Current.Inspector_Id;
                status.StatusChangeDate = DateTime.Now;
                status.Object_Id = entity.PguId;
                // Code 10 is the status that GetAll and Get exclude, so a statement marked this
                // way drops out of both lists while its row stays in the database.
                status.StatusCode = 10;
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(status);
            }
            else
            {
                // удаляем заявку
                _unitOfWork.DbSet<EPGUCarCheckupStatement>().Remove(_unitOfWork.DbSet<EPGUCarCheckupStatement>().First(x => x.Id == entity.Id));
                // освобождаем связь операции с заявкой
                var operation = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
                // Only the first operation that points at the statement through EPGUStatement_Id
                // is unlinked; it is fetched again by Id before its link is set to null.
                if (operation != null)
                    _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
            }

            // Commits all the removals, the new status, and the cleared operation link in one
            // call; nothing above touches the database until this line runs.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// The dates pass through StartOfDay and EndOfDay before use, and a null inspectorate_Id or
        /// date goes to fnEPGUCarCheckupStatementReport as a null parameter; the result is ordered
        /// by StatementDate.
        /// </summary>
        public List<EPGUCarCheckupStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();
            return _unitOfWork
                .ExecuteQuery<EPGUCarCheckupStatementReportView>("SELECT * FROM fnEPGUCarCheckupStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate",
                                            inspectorate_Id,
                                            beginDate,
                                            endDate,delo)
                .ToList();
        }
    }
}
