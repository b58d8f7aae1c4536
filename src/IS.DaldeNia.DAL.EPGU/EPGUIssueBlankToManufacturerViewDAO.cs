/*
 * Reads and deletes issue-blank statement records through the vwEPGUIssueBlankToManufacturer view,
 * limited to the current user's region and inspectorate. GetAll and Get build a raw SQL string
 * with the same rules: a region filter, an inspectorate filter, exclusion of status code 10, and
 * descending order by StatementDate. Get also adds optional date bounds. GetById and GetReport
 * pass positional parameters to the view and to a report function. DeleteAndCommit queues removal
 * of linked photocopies and statuses, then either adds a status-10 record or deletes the
 * underlying record. Everything is written in one SaveChanges at the end.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Operation;
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Common;
using System.Data.Entity;
using IS.DaldeNia.Platform.Core.Data.Consts;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Класс для работы с ведомостью выдачи бланков заключений экспертиз
    /// </summary>
    public class EPGUIssueBlankToManufacturerViewDAO : AbstractEPGURegisterDAO<EPGUIssueBlankToManufacturerView>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUIssueBlankToManufacturerViewDAO(Platform.DAL.Common.UnitOfWorkBase context)
            : base(context)
        { }

        /// <summary>
        /// The register name is taken from LogReportConsts and is not used by any query in this
        /// class.
        /// </summary>
        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUIssueBlankToManufacturer; }
        }

        /// <summary>
        /// Every query in this class except GetReport selects from this view.
        /// </summary>
        protected override string viewName
        {
            get { return "vwEPGUIssueBlankToManufacturer"; }
        }

        /// <summary>
        /// GetAll and Get sort on this column in descending order; GetById sorts on it in ascending
        /// order.
        /// </summary>
        protected override string orderBy
        {
            get { return "StatementDate"; }
        }

        /// <summary>
        /// Получить все ведомости выдачи бланков заключений экспертиз
        /// </summary>
        /// <returns></returns>
        public override List<EPGUIssueBlankToManufacturerView> GetAll()
        {
            // Список подведомственных инспекций с учетом подчиненных
            var inspectorates = new EPGUInspectorateMappingDAO(this._unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            // Builds a chain of inspectorate codes from the mappings of the current inspectorate.
            // The query later prefixes the chain with "Inspectorate=". For example, codes 101 and
            // 102 give "101 OR Inspectorate=102 ", so the final clause is "Inspectorate=101 OR
            // Inspectorate=102 ".
            string inspectCondition = "";

            foreach (var inspectorate in inspectorates)
            {
                // "OR Inspectorate=" is added only before the second and later codes, because the
                // query supplies the first "Inspectorate=".
                if (inspectCondition.Length != 0)
                {
                    inspectCondition += "OR Inspectorate=";
                }
                inspectCondition = inspectCondition + inspectorate.InspectorateCode.ToString() + " ";
            }

            // With no mapping rows, the filter falls back to the current inspectorate code alone,
            // so the clause never ends up as an empty "Inspectorate=".
            if (inspectCondition.Length == 0)
                inspectCondition = Current.InspectorateCode.ToString();

            // When InspectorateCode is 0, the whole inspectorate clause is dropped and every row
            // in the region is returned. Otherwise, rows with NotFromPortal other than 1 must
            // match the mapped list. Rows with NotFromPortal=1 must match the current inspectorate
            // on either Inspectorate or CreatedInspectorate. Rows with status 10 are always
            // excluded; DeleteAndCommit writes that status for regions other than 76.
            return _unitOfWork.ExecuteQuery<EPGUIssueBlankToManufacturerView>("SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString()
                + (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectCondition + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))" : "")
                + " AND StatusCode<>10 ORDER BY " + orderBy + " DESC").ToList();
        }

        /// <summary>
        /// Получить ведомостей выдачи бланков заключений экспертиз 
        /// </summary>
        /// <param name="currentDateEditFrom">Начало периода</param>
        /// <param name="currentDateEditTo">Конец периода</param>
        /// <returns></returns>
        public List<EPGUIssueBlankToManufacturerView> Get(object currentDateEditFrom, object currentDateEditTo)
        {
            // Список подведомственных инспекций с учетом подчиненных
            var inspectorates = new EPGUInspectorateMappingDAO(this._unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
            // Builds the same inspectorate chain as in GetAll, with the same fallback to the
            // current code.
            string inspectCondition = "";

            foreach (var inspectorate in inspectorates)
            {
                if (inspectCondition.Length != 0)
                {
                    inspectCondition += "OR Inspectorate=";
                }
                inspectCondition = inspectCondition + inspectorate.InspectorateCode.ToString() + " ";
            }

            if (inspectCondition.Length == 0)
            {
                inspectCondition = Current.InspectorateCode.ToString();
            }

            // The date bounds are strict (> and <) and are added only for non-null arguments. Both
            // values are always passed in the same order, so {1} still refers to currentDateEditTo
            // when the start date is null.
            return _unitOfWork.ExecuteQuery<EPGUIssueBlankToManufacturerView>("SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString()
                + (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectCondition + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString() + ")))" : "")
                + " AND StatusCode<>10 " + (currentDateEditFrom == null ? "" : " AND StatementDate >{0}") + (currentDateEditTo == null ? "" : " AND StatementDate <{1}")
                + " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo).ToList();
        }

        /// <summary>
        /// Получить единицу ведомость выдачи бланков заключений экспертиз по идентификатору
        /// </summary>
        /// <param name="id">Id ведомости выдачи бланков заключений экспертиз</param>
        /// <returns></returns>
        public override EPGUIssueBlankToManufacturerView GetById(long id)
        {
            // Single throws if no row matches. It also throws when the id belongs to another
            // region, because of the ServiceTypeRegionCode filter.
            return _unitOfWork.ExecuteQuery<EPGUIssueBlankToManufacturerView>("SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
        }

        /// <summary>
        /// The period bounds go through DateHelper before they are passed, together with
        /// inspectorate_Id and delo, as the four parameters of the report function. Results are
        /// sorted by StatementDate in ascending order.
        /// </summary>
        public List<EPGUIssueBlankToManufacturerReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            beginDate = DateHelper.StartOfDay(beginDate);
            endDate = DateHelper.EndOfDay(endDate);

            return _unitOfWork.ExecuteQuery<EPGUIssueBlankToManufacturerReportView>("SELECT * FROM fnEPGUIssueBlankToManufacturerReport({0}, {1}, {2}, {3}) ORDER BY StatementDate", inspectorate_Id, beginDate, endDate, delo).ToList();
        }

        /// <summary>
        /// Each photocopy group is found by entity.Id and an ObjectType made from the
        /// EPGUIssueBlankToManufacturer type name plus one of nine document-type constants.
        /// Statuses are found by PguId instead. ToList materializes each query before any Remove,
        /// so a set is never enumerated while it is being changed.
        /// </summary>
        public override void DeleteAndCommit(EPGUIssueBlankToManufacturerView entity)
        {
            //Удаление удостоверяющего личность документа представителя заявителя
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
            {
                // Remove only marks the entity for deletion; nothing is written to the database
                // until SaveChanges at the end.
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление ксерокопии доверенности представителя заявителя
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление согласия на обработку персональных данных
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.PersonalData).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление удостоверяющего личность документа заявителя
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление копии решения о постановке на производство
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.DecisionOnPuttingIntoProduction).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление документов об оценке соответствия
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.DocumentOnConformityAssessment).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление платежки
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.Payment).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление копии выписки из ЕГРИП
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.WriteOffEGRIP).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление копии выписки из ЕГРЮЛ
            foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == nameof(EPGUIssueBlankToManufacturer) + EPGUPhotocopyTypeConsts.WriteOffEGRUL).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
            }

            //Удаление статусов ЕПГУ
            foreach (var statementStatus in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
            {
                // Every existing status for the portal statement is removed, so afterwards the
                // only status left is the one added below, if any.
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(statementStatus);
            }

            //Добавление статуса ЕПГУ
            if (Current.RegionCode != 76)
            {
                EPGUStatementStatus change_status = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                change_status.Inspector = Current.Inspector_Id;
                // The change date uses local server time.
                change_status.StatusChangeDate = DateTime.Now;
                change_status.Object_Id = entity.PguId;
                change_status.StatusCode = 10;
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(change_status);
            }

            else //Удаляет ведомость выдачи бланков.
            {
                // First throws if the underlying record no longer exists. In that case nothing is
                // saved, because SaveChanges is never reached.
                _unitOfWork.DbSet<EPGUIssueBlankToManufacturer>().Remove((from p in _unitOfWork.DbSet<EPGUIssueBlankToManufacturer>() where p.Id == entity.Id select p).First());
                // An operation linked to this portal statement keeps its own row, but its
                // EPGUStatement_Id is cleared so it no longer points at the deleted statement.
                var operation = (from p in _unitOfWork.DbSet<Platform.Core.Data.Operation>() where p.EPGUStatement_Id == entity.PguId select p).FirstOrDefault();
                if (operation != null)
                    (from p in _unitOfWork.DbSet<Platform.Core.Data.Operation>() where p.Id == operation.Id select p).FirstOrDefault().EPGUStatement_Id = null;
            }

            // All removals, the new status and the cleared link are committed together in this
            // single save.
            _unitOfWork.SaveChanges();
        }
    }
}
