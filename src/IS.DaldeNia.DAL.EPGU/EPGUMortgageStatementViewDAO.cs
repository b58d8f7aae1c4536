/*
 * Reads and deletes mortgage statements received through EPGU, working over the
 * vwEPGUMortgageStatement view and its related tables. The list queries are raw SQL strings that
 * keep only rows of the current region. When an inspectorate is set, they also keep only rows of
 * the inspectorates mapped to it. They leave out status code 10 and put the newest StatementDate
 * first. GetCars and GetEPGUMortgageStopDocuments load a statement's child rows, and
 * DeleteAndCommit uses them to find the photocopies to remove before it handles the statement
 * itself. Each query reads the region and inspectorate values from Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUMortgageStatementViewDAO : AbstractRegisterDAO<EPGUMortgageStatementView>
    {

        #region constructor, context
        public EPGUMortgageStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        #endregion constructor, context




        #region overriden members

        #region Register

        override protected string registerName { get { return LogReportConsts.RegisterEPGUMortgageStatement; } }      

        #endregion Register

        /// <summary>
        /// viewName and orderBy are concatenated straight into every SQL string in this class, so
        /// they must stay valid SQL identifiers.
        /// </summary>
        override protected string viewName { get { return "vwEPGUMortgageStatement"; } }
        override protected string orderBy { get { return "StatementDate"; } }

        

        /// <summary>
        /// Возвращает список запросов доступных в этом регионе. 
        /// </summary>
        /// <remarks>Извлекает объекты с типом сервиса общим или с типом сервиса, регион которого равен регион инспектора.</remarks>
        /// <returns>список запросов.</returns>
        public override List<EPGUMortgageStatementView> GetAll()
        {
            // Only mapping rows whose Inspectorate_Id equals the current inspectorate are kept.
            // Their InspectorateCode values decide which portal statements this user sees.
            var inspectorateMapping = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);

            var mappedInspectorates = "";
            // Builds the tail of an OR chain. For mapped codes 5 and 7 the string becomes "5 OR
            // Inspectorate=7 ", which the query wraps as (Inspectorate=5 OR Inspectorate=7 ).
            foreach (var inspectorate in inspectorateMapping)
            {
                if (mappedInspectorates.Length > 0) mappedInspectorates += "OR Inspectorate=";
                mappedInspectorates += inspectorate.InspectorateCode.ToString() + " ";
            }
            // With no mapping rows, the user's own inspectorate code is the only one allowed.
            if (mappedInspectorates.Length == 0) mappedInspectorates = Current.InspectorateCode.ToString();
            // With a nonzero InspectorateCode, rows with NotFromPortal other than 1 must belong to
            // a mapped inspectorate. Rows with NotFromPortal 1 must have the current inspectorate
            // as Inspectorate or CreatedInspectorate. With code 0 only the region filter applies.
            // Rows with StatusCode 10 are left out; outside region 76, DeleteAndCommit writes that
            // status, so deleted statements drop out of this list.
            return _unitOfWork.ExecuteQuery<EPGUMortgageStatementView>("SELECT * FROM " + viewName +
             " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() + (Current.InspectorateCode != 0 ?
             " AND ((NotFromPortal<>1 AND (Inspectorate=" + mappedInspectorates + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))"
             : "") + " AND StatusCode<>10 ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Applies the same filter as GetAll, plus optional StatementDate bounds. Either argument
        /// may be null to leave that side open.
        /// </summary>
        public List<EPGUMortgageStatementView> Get(
            object currentDateEditFrom,
            object currentDateEditTo)
        {
            // Builds the same inspectorate OR chain as GetAll; a change to one copy must be made
            // in the other or the two lists will disagree.
            var inspectorateMapping = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);

            var mappedInspectorates = "";
            foreach (var inspectorate in inspectorateMapping)
            {
                if (mappedInspectorates.Length > 0) mappedInspectorates += "OR Inspectorate=";
                mappedInspectorates += inspectorate.InspectorateCode.ToString() + " ";
            }
            if (mappedInspectorates.Length == 0) mappedInspectorates = Current.InspectorateCode.ToString();
            return _unitOfWork.ExecuteQuery<EPGUMortgageStatementView>("SELECT * FROM " + viewName +
                " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() + (Current.InspectorateCode != 0 ?
                " AND ((NotFromPortal<>1 AND (Inspectorate=" + mappedInspectorates + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))"
                : "")

                 + " AND StatusCode<>10 "
                 + (currentDateEditFrom == null ? "" : " AND StatementDate >{0}")
                 + (currentDateEditTo == null ? "" : " AND StatementDate <{1}")
                 +" ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo).ToList();
        }

        /// <summary>
        /// Возвращает запрос по идентификатору.
        /// </summary>
        /// <param name="id">идентификатор.</param>
        /// <remarks>Только с типом сервиса регион которого равен регион инспектора.</remarks>
        /// <returns>запрос с данным идентификатором.</returns>
        public override EPGUMortgageStatementView GetById(long id)
        {
            // Id and region are passed as parameters rather than concatenated. Single throws when
            // no row matches, so an id from another region raises an exception instead of
            // returning null.
            return _unitOfWork.ExecuteQuery<EPGUMortgageStatementView>("SELECT * FROM " + viewName +
                " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
        }

        /// <summary>
        /// Returns the cars of one statement as a non-generic IList of EPGUMortgagedCar, sorted by
        /// CarName. The id is concatenated into the SQL as a number.
        /// </summary>
        public System.Collections.IList GetCars(long Mortgage_Id)
        {
            return this._unitOfWork.ExecuteQuery<EPGUMortgagedCar>(
                   "SELECT * FROM EPGUMortgagedCarSet mcs join EPGUMortgageStatementSet ms on ms.Id=mcs.EPGUMortgageStatement_Id WHERE ms.Id="
                   + Mortgage_Id.ToString() +
                    " ORDER BY mcs.CarName").ToList();
        }

        /// <summary>
        /// Returns the stop documents of one statement as a non-generic IList of
        /// EPGUMortgageStopDocument, sorted by MortgageStopDocumentType.
        /// </summary>
        public System.Collections.IList GetEPGUMortgageStopDocuments(long Mortgage_Id)
        {
            return this._unitOfWork.ExecuteQuery<EPGUMortgageStopDocument>(
                   "SELECT * FROM EPGUMortgageStopDocumentSet mcs join EPGUMortgageStatementSet ms on ms.Id=mcs.EPGUMortgageStatement_Id WHERE ms.Id="
                   + Mortgage_Id.ToString() +
                    " ORDER BY mcs.MortgageStopDocumentType").ToList();
        }



        /// <summary>
        /// Удаление объекта
        /// </summary>
        public override void DeleteAndCommit(EPGUMortgageStatementView entity)
        {

            // Car photocopies are keyed by the car's Id, not the statement's, and only the Psm,
            // Svr and Talon types are matched. The car rows themselves are not removed here.
            foreach (EPGUMortgagedCar car in GetCars(entity.Id))
            {
                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == car.Id
                    && (
                    x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Psm
                    || x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Svr
                    || x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Talon
                    )))
                {
                    // ToList reads all matches before Remove is called, so the set is not changed
                    // while the query is still being enumerated.
                    foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == car.Id
                        && (
                        x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Psm
                        || x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Svr
                        || x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Talon
                        )).ToList())
                    {
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
                    }
                }
            }

            // Each stop document first loses its StopMortgageDocument photocopies and is then
            // removed itself. First throws if the row loaded by the join is no longer in the set.
            foreach (EPGUMortgageStopDocument stopDocument in GetEPGUMortgageStopDocuments(entity.Id))
            {
                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == stopDocument.Id
                    && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.StopMortgageDocument))
                {
                    foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == stopDocument.Id
                        && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.StopMortgageDocument).ToList())
                    {
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
                    }
                }
                _unitOfWork.DbSet<EPGUMortgageStopDocument>().Remove(_unitOfWork.DbSet<EPGUMortgageStopDocument>().First(x => x.Id == stopDocument.Id));
            }



            // The statement's own photocopies are keyed by entity.Id, with ObjectType set to
            // "EPGUMortgageStatement" plus a type suffix. Each loop below removes one suffix.
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
              && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }

            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }

            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.EmpoweredWithoutPowerDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }

            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.MortgageeEmpoweredPower).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }

            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.MortgageeEmpoweredIdentityDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }

            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.MortgageAgreement).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.MortgageAcceptance).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Payment).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.WriteOffEGRUL).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.WriteOffEGRIP).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.ConstraintRemovalResolution).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.MortgageCertificate).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }
            foreach (var item in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id
                && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.FSSPConstraint).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(item);
            }


            // Status history is keyed by PguId rather than Id. All of it is cleared before the
            // region branch below.
            foreach (var item in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
            {
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(item);
            }

            // Outside region code 76 the statement row stays. One status 10 entry, stamped with
            // the current inspector and the local time, takes the place of the cleared history and
            // hides the statement from GetAll and Get.
            if (Current.RegionCode != 76)
            {
                var newStatus = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                newStatus.Inspector = Current.Inspector_Id;
                newStatus.StatusChangeDate = DateTime.Now;
                newStatus.Object_Id = entity.PguId;
                newStatus.StatusCode = 10;
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(newStatus);
            }
            else
            {
                // In region 76 the statement row itself is removed. Any Operation that pointed at
                // its PguId has EPGUStatement_Id set to null, so no Operation still references the
                // removed statement.
                _unitOfWork.DbSet<EPGUMortgageStatement>().Remove(_unitOfWork.DbSet<EPGUMortgageStatement>().First(x => x.Id == entity.Id));
                var operation = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
                if (operation != null) _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
            }
            // Nothing is written before this call, so every removal and the added status are saved
            // together in one commit.
            _unitOfWork.SaveChanges();
        }

        #endregion overriden members
    }

}
