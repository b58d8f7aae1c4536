/*
 * Reads and deletes pretention commission statements for the current user's region and
 * inspectorate. The list methods query the vwEPGUPretentionComission view. They build a filter
 * from the Current context and the inspectorate mapping table, and hide rows whose status code is
 * 10. Single records, attached ownership documents and a report come from separate queries on the
 * same unit of work. DeleteAndCommit stages removal of photocopies, ownership documents and
 * statuses. It then either adds status 10 or removes the statement outright, depending on region
 * code, and commits everything in one SaveChanges call.
 */
namespace IS.DaldeNia.DAL.EPGU
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.Platform.Common;
    using IS.DaldeNia.Platform.Core.Data.Consts;
    using IS.DaldeNia.Platform.DAL.Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class EPGUPretentionComissionViewDAO : AbstractEPGURegisterDAO<EPGUPretentionComissionView>
    {
        public EPGUPretentionComissionViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        #region AbstractRegisterDAO<EPGUPretentionComissionView> Members

        /// <summary>
        /// Наименование таблицы в БД
        /// </summary>
        protected override string registerName
        {
            get
            {
                return LogReportConsts.RegisterEPGUPretentionComission;
            }
        }

        /// <summary>
        /// Наименование представления в БД
        /// </summary>
        protected override string viewName
        {
            get
            {
                return "vwEPGUPretentionComission";
            }
        }

        /// <summary>
        /// Поле, по которому сортируются записи при возврате
        /// </summary>
        protected override string orderBy
        {
            get
            {
                // GetAll and Get sort on this column descending, and GetById sorts on it
                // ascending. StatementDate is also the column that the Get date bounds compare
                // against.
                return "StatementDate";
            }
        }
        #endregion

        /// <summary>
        /// Получение списка заявлений
        /// </summary>
        /// <returns>Список заявлений</returns>
       public override List<EPGUPretentionComissionView> GetAll()
        {
            // Collects every mapping row tied to the current inspectorate id; each mapped
            // InspectorateCode widens the set of portal statements the user can see.
            var inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string inspectoratesString = "";
            // Joins the codes into an OR chain that follows the first Inspectorate= in the query.
            // For example, codes 5 and 7 give "5 OR Inspectorate=7 ", so the clause reads
            // (Inspectorate=5 OR Inspectorate=7 ).
            foreach (var inspectorate in inspectorates)
            {
                if (inspectoratesString.Length > 0)
                    inspectoratesString += "OR Inspectorate=";
                inspectoratesString += inspectorate.InspectorateCode.ToString() + " ";
            }
            // Without any mapping rows, only the user's own inspectorate code is used.
            if (inspectoratesString.Length == 0)
                inspectoratesString = Current.InspectorateCode.ToString();
            // Rows always match the current region. When the inspectorate code is non-zero, portal
            // rows (NotFromPortal<>1) must match a mapped code. Non-portal rows must match the own
            // code as either Inspectorate or CreatedInspectorate. A zero code drops this filter
            // entirely. Rows with StatusCode 10 are excluded, which is the same code
            // DeleteAndCommit writes as a new status.
            return _unitOfWork.ExecuteQuery<EPGUPretentionComissionView>("SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectoratesString + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))" : "") + " AND StatusCode<>10 ORDER BY " + orderBy + " DESC").ToList();
        }


        /// <summary>
        /// Получение списка регистрации по дате.
        /// </summary>
        /// <returns>Список регистрации</returns>
        public List<EPGUPretentionComissionView> Get(object currentDateEditFrom, object currentDateEditTo)
        {
            // Builds the same inspectorate filter as GetAll, so a change to one should be mirrored
            // in the other.
            var inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            string inspectoratesString = "";
            foreach (var inspectorate in inspectorates)
            {
                if (inspectoratesString.Length > 0)
                    inspectoratesString += "OR Inspectorate=";
                inspectoratesString += inspectorate.InspectorateCode.ToString() + " ";
            }
            if (inspectoratesString.Length == 0)
                inspectoratesString = Current.InspectorateCode.ToString();
            // Uses the same filter as GetAll plus optional strict date bounds. A null argument
            // drops its clause, but the placeholders keep their fixed positions {0} and {1}, so
            // both arguments are always passed in that order. Both comparisons exclude a
            // StatementDate equal to the bound.
            return _unitOfWork.ExecuteQuery<EPGUPretentionComissionView>("SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() +
                (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectoratesString + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))" : "") + " AND StatusCode<>10 "
                + (currentDateEditFrom == null ? "" : " AND StatementDate >{0}")
                + (currentDateEditTo == null ? "" : " AND StatementDate <{1}") + " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo).ToList();

        }

        /// <summary>
        /// Получить заявление по id для текущего региона.
        /// </summary>
        /// <param name="id">id заявления</param>
        /// <returns></returns>
        public override EPGUPretentionComissionView GetById(long id)
        {
            // The region check means an id from another region yields no row, and Single then
            // throws, as it also does when more than one row matches.
            return _unitOfWork.ExecuteQuery<EPGUPretentionComissionView>("SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
        }

        /// <summary>
        /// Получить документы правоустанавливающих документов
        /// </summary>
        /// <param name="registration_Id">Id записи из EPGUPretentionComissionSet</param>
        /// <returns></returns>
        public IList GetOwnershipDocuments(long registration_Id)
        {
            // Joins the documents to their parent statement by EPGUPretentionComission_Id and
            // sorts them by document type. The result is a non-generic IList, so DeleteAndCommit
            // casts each item back to EPGUOwnershipComissionDocument.
            return _unitOfWork.ExecuteQuery<EPGUOwnershipComissionDocument>("SELECT * FROM EPGUOwnershipComissionDocumentSet mcs "
                + "join EPGUPretentionComissionSet ms on ms.Id=mcs.EPGUPretentionComission_Id"
                + " WHERE ms.Id=" + registration_Id.ToString() + " ORDER BY mcs.OwnershipDocumentType").ToList();
        }

        /// <summary>
        /// Формирование данных для отображения отчета
        /// </summary>
        public List<EPGUPretentionComissionReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            // The dates are passed through StartOfDay and EndOfDay before they reach the database
            // function; inspectorate_Id and delo are forwarded as given.
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            // The query reads from a table-valued function whose parameters are, in order:
            // inspectorate id, begin date, end date, delo.
            return _unitOfWork.ExecuteQuery<EPGUPretentionComissionReportView>("SELECT * FROM fnEPGUPretentionComissionReport({0}, {1}, {2}, {3}) ORDER BY StatementDate", inspectorate_Id, beginDate, endDate, delo).ToList();
        }

        /// <summary>
        /// All removals and the status insert are only staged in the unit of work until the
        /// SaveChanges call at the end, so the whole deletion is written together.
        /// </summary>
        public override void DeleteAndCommit(EPGUPretentionComissionView entity)
        {
            // Each ownership document first loses its photocopies, found by the document id and an
            // ObjectType of the prefix plus OwnershipComissionDocument. The document itself is
            // removed next; First throws if the set has no row with that id.
            foreach (var ownershipComissionDocument in GetOwnershipDocuments(entity.Id))
            {
                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == ((EPGUOwnershipComissionDocument)ownershipComissionDocument).Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.OwnershipComissionDocument))
                {
                    foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == ((EPGUOwnershipComissionDocument)ownershipComissionDocument).Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.OwnershipComissionDocument).ToList())
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
                }
                _unitOfWork.DbSet<EPGUOwnershipComissionDocument>().Remove(_unitOfWork.DbSet<EPGUOwnershipComissionDocument>().Where(x => x.Id == ((EPGUOwnershipComissionDocument)ownershipComissionDocument).Id).First());
            }

            // The following loops remove photocopies attached directly to the statement id, one
            // ObjectType per loop, each built as the prefix plus a photocopy type constant. ToList
            // loads the matches before removal starts, so the set is not changed while its query
            // is still being read.
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.Svr).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.Psm).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);


            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.Payment).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.WriteOffEGRIP).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.WriteOffEGRUL).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.Snils).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.Manual).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.MaintenanceInstructions).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.Osago).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.ServiceBook).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.TrakMash).ToList())
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);

            // Statuses are keyed by PguId, not by the statement Id, and all existing ones are
            // removed whichever region branch follows.
            foreach (var status in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(status);

            // Outside region 76 the statement row is kept and a fresh status 10 is added for the
            // current inspector, which the list queries then filter out. In region 76 the
            // statement itself is removed instead.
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
                _unitOfWork.DbSet<EPGUPretentionComission>().Remove(_unitOfWork.DbSet<EPGUPretentionComission>().Where(x => x.Id == entity.Id).First());

                // The first operation linked to the PguId through EPGUStatement_Id is unlinked by
                // nulling that column, so it does not keep pointing at the removed statement.
                var operation = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
                if (operation != null)
                {
                    _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
                }
            }
            // commit changes
            _unitOfWork.SaveChanges();
        }
    }
}
