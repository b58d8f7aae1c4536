/*
 * Reads car registration statements from the view vwEPGUCarRegistrationStatement, limited to the
 * current user's region and inspectorate, and deletes a statement together with its dependent
 * rows. The list queries are built as SQL text from values on Current, the shared session context.
 * Date ranges and the cutoff day count go through ExecuteQuery as {0}-style arguments.
 * GetOwnershipDocuments and GetAggregateDocuments give DeleteAndCommit the documents whose
 * photocopies must be removed first. All deletions are queued on _unitOfWork and written by one
 * SaveChanges call at the end. GetReport reads from a table function rather than from the view.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Data access for the statement view; the base class is given the register name, view name and
    /// sort column through the three property overrides below.
    /// </summary>
    public class EPGUCarRegistrationStatementViewDAO : AbstractEPGURegisterDAO<EPGUCarRegistrationStatementView>, IEPGUCarRegistrationStatementViewDAO
    {
        /// <summary>
        /// The unit of work goes to the base class; every query and DbSet change in this class goes
        /// through _unitOfWork.
        /// </summary>
        public EPGUCarRegistrationStatementViewDAO(UnitOfWorkBase context):base(context)
        { }

        /// <summary>
        /// Register name taken from LogReportConsts and supplied to the base class; nothing in this
        /// class reads it.
        /// </summary>
        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUCarRegistrationStatement; }
        }

        /// <summary>
        /// Source view for every list query and for GetById; renaming it changes all of them at
        /// once.
        /// </summary>
        protected override string viewName
        {
            get { return "vwEPGUCarRegistrationStatement"; }
        }

        /// <summary>
        /// Sort column for every query here: the list queries use it descending (newest statements
        /// first), and GetById uses it ascending.
        /// </summary>
        protected override string orderBy
        {
            get { return "StatementDate"; }
        }

        /// <summary>
        /// Returns every statement visible to the current inspectorate in the current region,
        /// excluding status code 10. It takes no date or status filter.
        /// </summary>
        public override List<EPGUCarRegistrationStatementView> GetAll()
        {
            // Only the mappings for the current inspectorate are kept; their InspectorateCode
            // values decide which portal statements this user sees.
            var epgumappings = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);

            string inspectorates = "";
            // Builds the body of an OR chain. With mapped codes 101 and 102 the string becomes
            // "101 OR Inspectorate=102 "; wrapped by the query it reads "Inspectorate=101 OR
            // Inspectorate=102 ". The trailing space after each code keeps "OR" apart from the
            // number.
            foreach (var item in epgumappings)
            {
                if (inspectorates.Length != 0)
                    inspectorates += "OR Inspectorate=";
                inspectorates += item.InspectorateCode.ToString() + " ";
            }
            // With no mappings, the user's own inspectorate code is the single value.
            if (inspectorates.Length == 0)
                inspectorates = Current.InspectorateCode.ToString();
           
            // When Current.InspectorateCode is 0, the whole inspectorate clause is dropped, so the
            // mapping list built above goes unused and every statement in the region is returned.
            // Otherwise portal statements (NotFromPortal<>1) match any mapped inspectorate, and
            // other statements match the own code as Inspectorate or CreatedInspectorate.
            // StatusCode 10 is the code DeleteAndCommit writes when it marks a statement deleted.
            string query = "SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString()
                + (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorates
                + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString()
                + ")))" : "") + " AND StatusCode<>10" + " ORDER BY " + orderBy + " DESC";
            // Every matching row is materialised into a list; the set is not paged.
            return _unitOfWork.ExecuteQuery<EPGUCarRegistrationStatementView>(query).ToList();
        }

        /// <summary>
        /// Same visibility rules as GetAll, plus optional filters: a null date bound, or a
        /// missedDays of 0, leaves out its clause.
        /// </summary>
        public List<EPGUCarRegistrationStatementView> Get(object currentDateEditFrom, object currentDateEditTo, decimal missedDays)
        {
            // Same mapping lookup and OR-chain construction as in GetAll; a change to one copy
            // must be made in both.
            var epgumappings = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);

            var inspectorates = string.Empty;
            foreach (var item in epgumappings)
            {
                if (inspectorates.Length != 0)
                    inspectorates += "OR Inspectorate=";
                inspectorates += item.InspectorateCode.ToString() + " ";
            }
            if (inspectorates.Length == 0)
                inspectorates = Current.InspectorateCode.ToString();

            // The placeholders keep fixed positions because all three values are always passed:
            // {0} is the start date, {1} the end date and {2} missedDays. Both date comparisons
            // are strict, so a StatementDate exactly equal to a bound is excluded. With missedDays
            // 3, rows whose LeftImplementationPeriod is NULL or at most 3 are kept.
            var query = "SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString() 
                + (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorates
                + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode.ToString() + " OR CreatedInspectorate=" + Current.InspectorateCode.ToString()
                + ")))" : "") 
                + " AND StatusCode<>10 "
                + (currentDateEditFrom == null ? "" : " AND StatementDate >{0}")
                + (currentDateEditTo == null ? "" : " AND StatementDate <{1}")
                + (missedDays == 0M ? "" : " AND (LeftImplementationPeriod IS NULL OR LeftImplementationPeriod <={2})")
                + " ORDER BY " + orderBy + " DESC";
            // All three values are passed even when their clause was left out of the text; an
            // unused argument has no placeholder to fill.
            return _unitOfWork.ExecuteQuery<EPGUCarRegistrationStatementView>(query, currentDateEditFrom, currentDateEditTo, missedDays).ToList();
        }

        /// <summary>
        /// Returns only PguId values for portal statements in the given region whose status is not
        /// in the comma-separated status list and that are dated within the last three months.
        /// </summary>
        public List<string> GetByStatus(string status, byte regionCode)
        {
            // string.Format runs first, and its {3} argument is the literal text "{0} AND {1} ".
            // For region 50 and status "10,20" the result is "... ServiceTypeRegionCode = 50 AND
            // NotFromPortal<>1 AND StatusCode NOT IN (10,20) AND StatementDate BETWEEN {0} AND {1}
            // ORDER BY StatementDate DESC". ExecuteQuery then fills {0} with now minus three
            // months and {1} with now.
            return _unitOfWork.ExecuteQuery<string>(string.Format("SELECT PguId FROM {0} WHERE ServiceTypeRegionCode = {1} AND NotFromPortal<>1" 
                + " AND StatusCode NOT IN ({2}) AND StatementDate BETWEEN {3} ORDER BY {4} DESC", viewName, regionCode, status, "{0} AND {1} ", orderBy),
                DateTime.Now.AddMonths(-3), DateTime.Now).ToList();
        }

        /// <summary>
        /// Full view rows for portal statements whose status is in the list, for the last three
        /// months. Unlike GetByStatus, the region comes from Current and the status list is
        /// inclusive (IN).
        /// </summary>
        public List<EPGUCarRegistrationStatementView> GetEPGUCarRegistrationStatementByStatus(string status)
        {
            // The status string is placed in the text as written, so it must already be a
            // comma-separated list of codes, for example "1,2,5".
            var query = "SELECT * FROM " + viewName + " WHERE ServiceTypeRegionCode =" + Current.RegionCode.ToString()
                + " AND NotFromPortal<>1"
                + " AND StatusCode IN (" + status + ")"
                + " AND StatementDate BETWEEN {0} AND {1}"
                + " ORDER BY " + orderBy + " DESC";
            // BETWEEN includes both ends; DateTime.Now is read twice, so the two bounds can differ
            // by the time between the calls.
            return _unitOfWork.ExecuteQuery<EPGUCarRegistrationStatementView>(query, DateTime.Now.AddMonths(-3), DateTime.Now).ToList();
        }

        /// <summary>
        /// The region filter means an Id that belongs to another region matches no row.
        /// </summary>
        public override EPGUCarRegistrationStatementView GetById(long id)
        {
            var query = "SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy;
            // Single throws when no row matches and when more than one does, so callers get an
            // exception rather than null for a missing or foreign Id.
            return _unitOfWork.ExecuteQuery<EPGUCarRegistrationStatementView>(query, id, Current.RegionCode).Single();
        }

        /// <summary>
        /// Joins the document table to the statement table on the statement's Id and returns the
        /// documents as a non-generic IList of EPGUOwnershipDocument, ordered by document type;
        /// callers must cast each element.
        /// </summary>
        public IList GetOwnershipDocuments(long registration_Id)
        {
            string query = "SELECT * FROM EPGUOwnershipDocumentSet mcs join EPGUCarRegistrationStatementSet ms on ms.Id=mcs.EPGUCarRegistrationStatement_Id WHERE ms.Id=" + registration_Id.ToString() + " ORDER BY mcs.OwnershipDocumentType";
            return _unitOfWork.ExecuteQuery<EPGUOwnershipDocument>(query).ToList();
        }

        /// <summary>
        /// Same shape as GetOwnershipDocuments, for aggregate documents ordered by
        /// AggregateDocumentType.
        /// </summary>
        public IList GetAggregateDocuments(long registration_Id)
        {
            string query = "SELECT * FROM EPGUAggregateDocumentSet mcs join EPGUCarRegistrationStatementSet ms on ms.Id=mcs.EPGUCarRegistrationStatement_Id WHERE ms.Id=" + registration_Id.ToString() + " ORDER BY mcs.AggregateDocumentType";
            return _unitOfWork.ExecuteQuery<EPGUAggregateDocument>(query).ToList();
        }

        /// <summary>
        /// Deletes a statement in a fixed order: the external status call, document photocopies and
        /// documents, statement-level photocopies, status history, then either a deletion status or
        /// removal of the statement row. Everything local is written by one SaveChanges call at the
        /// end.
        /// </summary>
        public override void DeleteAndCommit(EPGUCarRegistrationStatementView entity)
        {
            // Only for region RegionConsts.Moscow_50 is the external status service told first. A
            // failure there throws before any local row is queued for removal.
            if (Current.RegionCode == RegionConsts.Moscow_50)
            {
                var pgu = new PguAgent();

                try
                {
                    // Every "*" is stripped from PguId before it is sent, and the status sent is
                    // PguNotMvrId with a fixed message and the inspector's full name.
                    pgu.SetStatus(entity.PguId.Replace("*", string.Empty), (long)EPGUCarRegistrationStatusType.PguNotMvrId,
                        "Заявление удалено. Ошибка ввода.", Current.Inspector.FullName, null, null);
                }
                catch (Exception ex)
                {
                    // The original exception's full message is appended, so the caller sees the
                    // service error text inside the ApplicationException.
                    throw new ApplicationException("Произошла ошибка при вызове сервиса смены статуса ПГУ 50." + Environment.NewLine + ExceptionHelper.GetFullMessage(ex));
                }
            }
           
             //документы
            foreach (var document in GetOwnershipDocuments(entity.Id))
            {
                // Each element is cast back from the non-generic IList returned by
                // GetOwnershipDocuments.
                var od = (EPGUOwnershipDocument)document;

                // Photocopies of a document are found by the document's own Id, with an ObjectType
                // made from the statement type's name plus the OwnershipDocument suffix.
                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == od.Id && x.ObjectType == typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.OwnershipDocument))
                {
                    foreach (var po in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == od.Id && x.ObjectType == typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.OwnershipDocument).ToList())
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(po);
                }

                // The document is read again from the DbSet by Id so that the instance removed
                // comes from that set; First throws if the row is already gone.
                _unitOfWork.DbSet<EPGUOwnershipDocument>().Remove(_unitOfWork.DbSet<EPGUOwnershipDocument>().First(x => x.Id == od.Id));
            }

            // Same steps for aggregate documents, with their own ObjectType suffix.
            foreach (var document in GetAggregateDocuments(entity.Id))
            {
                var ad = (EPGUAggregateDocument)document;

                if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == ad.Id && x.ObjectType == typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.AggregateDocument))
                {
                    foreach (var po in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == ad.Id && x.ObjectType == typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.AggregateDocument).ToList())
                        _unitOfWork.DbSet<EPGUPhotocopy>().Remove(po);
                }

                _unitOfWork.DbSet<EPGUAggregateDocument>().Remove(_unitOfWork.DbSet<EPGUAggregateDocument>().First(x => x.Id == ad.Id));
            }

            // From here on, photocopies hang off the statement itself: Object_Id is the statement
            // Id and ObjectType is the statement type's name plus one category suffix per loop.
            // ToList is called before the loop so that no query is still being read while rows are
            // removed.
            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.EmpoweredPowerDocument)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.PersonalData)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.IdentityDocument)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Svr)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Psm)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }
            
            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Osago)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Payment)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Certificate)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.CustomDeclaration)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ArmyAct)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.DocDecision)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ActHandover)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ReceiptOrder)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.WriteOffEGRUL)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.WriteOffEGRIP)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.CheckupAct)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            // One loop per photocopy category; a category that is added to EPGUPhotocopyTypeConsts
            // is left behind on deletion unless a loop for it is added here.
            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ConstraintRemovalResolution)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Transit)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.TempRegistrationAcceptance)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Talon)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Leasing)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.CourtDesicion)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.CourtOrder)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ConstraintRemovalResolution)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Tax)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Gostax)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Claim)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.OtherDocument)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.PaymentOfService)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.TransferOrderVS)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.WrittenAgreement)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.CarPassport)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.OwnershipDocumentStatement)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.UKEP1)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.UKEP2)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.PowerOfAttorneyForJointOwnership)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.StatuteOfChangeName)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ActOfDeregistration)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.StatementWithMarkMVD)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ExplanatoryNotePsmSvr)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.ExplanatoryNoteGrz)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Grz)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.SaleContract)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Vicarious)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }
            
            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.TerminationOfOwnerships)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.AggregateDocumentStatement)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.CertificateOfRegistrationUL)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.DocumentConfirmingLegalityAggregate)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.PassportAggregate)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            // Last category loop, for the Total suffix.
            foreach (var e in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == (typeof(EPGUCarRegistrationStatement).Name + EPGUPhotocopyTypeConsts.Total)).ToList())
            {
                _unitOfWork.DbSet<EPGUPhotocopy>().Remove(e);
            }

            
            // Status history is keyed by PguId, not by the numeric Id; all existing rows for that
            // PguId are removed before the new status is added.
            foreach (var se in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
            {
                _unitOfWork.DbSet<EPGUStatementStatus>().Remove(se);
            }

            // Region 76 deletes the statement row outright; every other region keeps the row and
            // records a status instead.
            if (Current.RegionCode != 76)
            {
                // After the removals above, this new row is the only status left for the PguId
                // once changes are saved, and code 10 is what GetAll and Get filter out.
                var ss = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
                ss.Inspector = Current.Inspector_Id;
                ss.StatusChangeDate = DateTime.Now;
                ss.Object_Id = entity.PguId;
                ss.StatusCode = 10; //Удаление
                _unitOfWork.DbSet<EPGUStatementStatus>().Add(ss);
            }
            else
                _unitOfWork.DbSet<EPGUCarRegistrationStatement>().Remove(_unitOfWork.DbSet<EPGUCarRegistrationStatement>().First(x => x.Id == entity.Id));

            // One SaveChanges call writes all queued removals and the new status together; an
            // exception in any earlier step means this point is never reached.
            _unitOfWork.SaveChanges();          
        }


        /// <summary>
        /// Report rows come from the table function fnEPGUCarRegistrationStatementReport, with
        /// inspectorate, date range and the delo value passed in that order and the rows sorted by
        /// StatementDate.
        /// </summary>
        public List<EPGUCarRegistrationStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
        {
            // The dates are replaced by the results of StartOfDay and EndOfDay before the call, so
            // the function gets whole-day bounds rather than the caller's times.
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();
            return _unitOfWork.ExecuteQuery<EPGUCarRegistrationStatementReportView>("SELECT * FROM fnEPGUCarRegistrationStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate", inspectorate_Id, beginDate, endDate, delo).ToList();
        }
    }

}
