/*
 * Reads and deletes technical-estimation statements for the current user's region, working from
 * the vwEPGUTechnicalEstimation view and the unit of work passed in. The list queries first
 * collect the inspectorate codes mapped to the current inspectorate, then splice them into raw SQL
 * together with the region and a filter on NotFromPortal. GetOwnershipDocuments feeds
 * DeleteAndCommit, which removes attached photocopies, ownership documents and status rows. It
 * then either records a status 10 entry or removes the estimation itself, depending on region, and
 * saves everything with one SaveChanges call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.DAL.EPGU
{
  /// <summary>
  /// Register DAO whose base class is given the register name, the view to query and the default
  /// sort column through the three overridden properties.
  /// </summary>
  public class EPGUTechnicalEstimationViewDAO : AbstractEPGURegisterDAO<EPGUTechnicalEstimationView>
  {
    public EPGUTechnicalEstimationViewDAO(UnitOfWorkBase context) : base(context) { }

    /// <summary>
    /// Register name taken from LogReportConsts for this register type.
    /// </summary>
    protected override string registerName
    {
      get
      {
        return LogReportConsts.RegisterEPGUTechnicalEstimation;
      }
    }

    /// <summary>
    /// View used by GetAll, Get and GetById; all of them build their SQL as SELECT * FROM this
    /// name.
    /// </summary>
    protected override string viewName
    {
      get
      {
        return "vwEPGUTechnicalEstimation";
      }
    }

    /// <summary>
    /// Column spliced into every ORDER BY; GetAll and Get sort it descending, while GetById sorts
    /// ascending.
    /// </summary>
    protected override string orderBy
    {
      get
      {
        return "StatementDate";
      }
    }

    public override List<EPGUTechnicalEstimationView> GetAll()
    {
      // Mappings are filtered in memory after loading every mapping row, keeping only those whose
      // Inspectorate_Id matches the current inspectorate.
      IEnumerable<EPGUInspectorateMapping> mappings = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
      string inspectorates = "";
      foreach (EPGUInspectorateMapping mapping in mappings)
      {
        // Builds an OR chain from the mapped codes; with codes 5 and 7 the string becomes "5 OR
        // Inspectorate=7 ", which closes the "(Inspectorate=" prefix in the query.
        if (inspectorates.Length != 0) inspectorates = inspectorates + "OR Inspectorate=";
        inspectorates = inspectorates + mapping.InspectorateCode + " ";
      }
      // With no mappings, the filter falls back to the current inspectorate's own code.
      if (inspectorates.Length == 0) inspectorates = Current.InspectorateCode.ToString();

      // When InspectorateCode is 0, the inspectorate clause is omitted and every row in the region
      // is returned. Otherwise portal rows match the mapped codes, and non-portal rows match the
      // current code as either Inspectorate or CreatedInspectorate. Rows with StatusCode 10 are
      // always excluded.
      return _unitOfWork.ExecuteQuery<EPGUTechnicalEstimationView>(
          "SELECT * FROM " + viewName +
              " WHERE ServiceTypeRegionCode =" + Current.RegionCode +
              (Current.InspectorateCode == 0 ? "" : " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorates + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode + " OR CreatedInspectorate=" + Current.InspectorateCode + ")))") +
              " AND StatusCode<>10 ORDER BY " + orderBy + " DESC"
      ).ToList();
    }

    /// <summary>
    /// Same filters as GetAll, plus optional bounds on StatementDate. Both bounds are strict, so
    /// rows dated exactly on a bound are left out.
    /// </summary>
    public List<EPGUTechnicalEstimationView> Get(object currentDateEditFrom, object currentDateEditTo)
    {
      IEnumerable<EPGUInspectorateMapping> mappings = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
      string inspectorates = "";
      foreach (EPGUInspectorateMapping mapping in mappings)
      {
        if (inspectorates.Length != 0) inspectorates = inspectorates + "OR Inspectorate=";
        inspectorates = inspectorates + mapping.InspectorateCode + " ";
      }
      if (inspectorates.Length == 0) inspectorates = Current.InspectorateCode.ToString();

      // The date arguments are always passed as {0} and {1}, even when the matching clause is left
      // out because its argument is null; a null bound therefore adds no condition.
      return _unitOfWork.ExecuteQuery<EPGUTechnicalEstimationView>(
          "SELECT * FROM " + viewName +
              " WHERE ServiceTypeRegionCode =" + Current.RegionCode +
              (Current.InspectorateCode == 0 ? "" : " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorates + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode + " OR CreatedInspectorate=" + Current.InspectorateCode + ")))") +
              " AND StatusCode<>10 " +
              (currentDateEditFrom == null ? "" : " AND StatementDate >{0}") +
              (currentDateEditTo == null ? "" : " AND StatementDate <{1}") +
              " ORDER BY " + orderBy + " DESC",
          currentDateEditFrom,
          currentDateEditTo
      ).ToList();
    }

    /// <summary>
    /// Also restricts by the current region. Single throws if the id is not found in that region or
    /// matches more than one row.
    /// </summary>
    public override EPGUTechnicalEstimationView GetById(long id)
    {
      return _unitOfWork.ExecuteQuery<EPGUTechnicalEstimationView>("SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
    }

    /// <summary>
    /// Joins the ownership documents to their estimation on EPGUTechnicalEstimation_Id, sorts them
    /// by document type and returns a non-generic IList of EPGUOwnershipLegalityDocument.
    /// </summary>
    public IList GetOwnershipDocuments(long registration_Id)
    {
      return _unitOfWork.ExecuteQuery<EPGUOwnershipLegalityDocument>(
          "SELECT * FROM EPGUOwnershipLegalityDocumentSet mcs join EPGUTechnicalEstimationSet ms on ms.Id=mcs.EPGUTechnicalEstimation_Id WHERE ms.Id=" +
                registration_Id.ToString() + " ORDER BY mcs.OwnershipDocumentType"
            ).ToList();
    }

    /// <summary>
    /// Both dates pass through DateHelper before they reach the report function. All four arguments
    /// go in as query parameters in the order the function takes them.
    /// </summary>
    public List<EPGUTechnicalEstimationReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
    {
      beginDate = DateHelper.StartOfDay(beginDate);
      endDate = DateHelper.EndOfDay(endDate);
      return _unitOfWork.ExecuteQuery<EPGUTechnicalEstimationReportView>(
          "SELECT * FROM fnEPGUTechnicalEstimationReport({0}, {1}, {2}, {3}) ORDER BY StatementDate",
        inspectorate_Id,
        beginDate,
        endDate,
        delo
      ).ToList();
    }

    /// <summary>
    /// Every removal is staged in the unit of work and written by the single SaveChanges call at
    /// the end.
    /// </summary>
    public override void DeleteAndCommit(EPGUTechnicalEstimationView entity)
    {
      // For each ownership document, its photocopies are removed before the document itself.
      // Photocopy ObjectType values are "EPGUTechnicalEstimation" followed by a type constant.
      foreach (EPGUOwnershipLegalityDocument ownership in GetOwnershipDocuments(entity.Id))
      {
        if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == ownership.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.OwnershipLegalityDocument))
          foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == ownership.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.OwnershipLegalityDocument).ToList())
            _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
        // First throws if the ownership document row cannot be found in the DbSet.
        _unitOfWork.DbSet<EPGUOwnershipLegalityDocument>().Remove(_unitOfWork.DbSet<EPGUOwnershipLegalityDocument>().First(x => x.Id == ownership.Id));
      }
      // Each loop below removes the estimation's photocopies of one type constant, matched on
      // Object_Id equal to the estimation Id.
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.Svr).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.Psm).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.Payment).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.WriteOffEGRIP).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.WriteOffEGRUL).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.Snils).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.Osago).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      foreach (EPGUPhotocopy photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.TrakMash).ToList())
        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
      // Status rows are keyed by PguId rather than Id, and all existing ones are cleared first.
      foreach (EPGUStatementStatus EPGUStatementStatus in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
        _unitOfWork.DbSet<EPGUStatementStatus>().Remove(EPGUStatementStatus);
      // For any region other than 76, the estimation is kept and a single status row with code 10
      // is added, stamped with the current inspector and time. That is the same code the list
      // queries filter out.
      if (Current.RegionCode != 76)
      {
        EPGUStatementStatus statementStatus = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
        statementStatus.Inspector = Current.Inspector_Id;
        statementStatus.StatusChangeDate = DateTime.Now;
        statementStatus.Object_Id = entity.PguId;
        statementStatus.StatusCode = 10;
        _unitOfWork.DbSet<EPGUStatementStatus>().Add(statementStatus);
      }
      else
      {
        //Сразу забиваем забиваем заявление если это Ярославль - дейсвтия пользователя не проходят подтверждения
        _unitOfWork.DbSet<EPGUTechnicalEstimation>().Remove(_unitOfWork.DbSet<EPGUTechnicalEstimation>().First(x => x.Id == entity.Id));
        // Only the first Operation linked to this PguId, if there is one, has its EPGUStatement_Id
        // cleared to null.
        Platform.Core.Data.Operation operation = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
        if (operation != null) _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
      }
      _unitOfWork.SaveChanges();
    }
  }
}
