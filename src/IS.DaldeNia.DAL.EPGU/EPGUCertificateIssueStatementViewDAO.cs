/*
 * Reads and deletes certificate-issue statements held in the vwEPGUCertificateIssueStatement view.
 * Most queries are limited to the current region from Current and, where an inspectorate code is
 * set, to the current inspectorate, whose codes are looked up through EPGUInspectorateMappingDAO.
 * The list methods build raw SQL against the view and hide rows with status code 10.
 * DeleteAndCommit queues removals of a statement's education documents, photocopies and status
 * history in the shared unit of work, then either adds a status 10 entry or, for region 76,
 * removes the statement row. Nothing is written until its single SaveChanges call at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
	/// <summary>
	/// Data access for the statement view. Every query here goes through the shared _unitOfWork, so
	/// the removals made by DeleteAndCommit stay pending until its own SaveChanges.
	/// </summary>
	public class EPGUCertificateIssueStatementViewDAO : AbstractEPGURegisterDAO<EPGUCertificateIssueStatementView>
	{
		public EPGUCertificateIssueStatementViewDAO(UnitOfWorkBase context)
			: base(context)
		{
		}

		protected override string registerName { get { return LogReportConsts.RegisterEPGUCertificateIssueStatement; } }
		/// <summary>
		/// Name of the database view that the raw SQL in this class selects from.
		/// </summary>
		protected override string viewName { get { return "vwEPGUCertificateIssueStatement"; } }
		/// <summary>
		/// Column used in the ORDER BY of the list and lookup queries. GetAll and Get sort on it
		/// descending, while GetById and GetByPguId sort on it ascending.
		/// </summary>
		protected override string orderBy { get { return "StatementDate"; } }

		/// <summary>
		/// Returns all visible statements of the current region, newest StatementDate first. Rows
		/// with status code 10 are always left out.
		/// </summary>
		public override List<EPGUCertificateIssueStatementView> GetAll()
		{
			// Only mappings for the current inspectorate are kept. Their codes decide which portal
			// statements this inspectorate can see.
			var inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
			string inspectorateCodes = "";
			// Builds the right-hand side of an OR chain. With codes 12 and 34 the first pass gives
			// "12 " and the second gives "12 OR Inspectorate=34 ", which becomes "Inspectorate=12
			// OR Inspectorate=34 " once it is placed after "Inspectorate=" in the query.
			foreach (EPGUInspectorateMapping inspectorate in inspectorates)
			{
				if (inspectorateCodes.Length > 0)
				{
					inspectorateCodes += "OR Inspectorate=";
				}
				inspectorateCodes += inspectorate.InspectorateCode + " ";
			}
			// With no mapping, the current inspectorate's own code is used, so the OR chain is
			// never empty.
			if (inspectorateCodes.Length == 0)
				inspectorateCodes = Current.InspectorateCode.ToString();
			// If Current.InspectorateCode is 0, the inspectorate clause is dropped and every
			// statement of the region is returned. Otherwise portal rows must match a mapped code,
			// and rows marked NotFromPortal=1 must have the current code as either Inspectorate or
			// CreatedInspectorate.
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(@"SELECT * FROM " + viewName
				+ " WHERE ServiceTypeRegionCode =" + Current.RegionCode
				+ (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorateCodes + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode + " OR CreatedInspectorate=" + Current.InspectorateCode + ")))" : "")
				+ " AND StatusCode<>10 ORDER BY " + orderBy + " DESC").ToList();
		}

		/// <summary>
		/// Same filtering as GetAll, plus optional filters. A null date bound or a missedDays of
		/// zero leaves that filter out.
		/// </summary>
		public List<EPGUCertificateIssueStatementView> Get(object currentDateEditFrom, object currentDateEditTo, decimal missedDays)
		{
			var inspectorates = new EPGUInspectorateMappingDAO(_unitOfWork).GetAll().Where(x => x.Inspectorate_Id == Current.Inspectorate_Id);
			string inspectorateCodes = "";
			foreach (EPGUInspectorateMapping inspectorate in inspectorates)
			{
				if (inspectorateCodes.Length > 0)
				{
					inspectorateCodes += "OR Inspectorate=";
				}
				inspectorateCodes += inspectorate.InspectorateCode + " ";
			}
			if (inspectorateCodes.Length == 0)
				inspectorateCodes = Current.InspectorateCode.ToString();
			// The placeholders {0}, {1} and {2} keep fixed positions, and all three values are
			// always passed, so leaving out one clause does not shift the others. Both date bounds
			// are strict: a statement dated exactly on a bound is not returned. Rows with a NULL
			// LeftImplementationPeriod still pass the missedDays filter.
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(@"SELECT * FROM " + viewName
				+ " WHERE ServiceTypeRegionCode =" + Current.RegionCode
				+ (Current.InspectorateCode != 0 ? " AND ((NotFromPortal<>1 AND (Inspectorate=" + inspectorateCodes + ")) OR (NotFromPortal=1 AND (Inspectorate=" + Current.InspectorateCode + " OR CreatedInspectorate=" + Current.InspectorateCode + ")))" : "")
				+ " AND StatusCode<>10 "
				+ (currentDateEditFrom == null ? "" : " AND StatementDate >{0}")
				+ (currentDateEditTo == null ? "" : " AND StatementDate <{1}")
				+ (missedDays == decimal.Zero ? "" :  " AND (LeftImplementationPeriod IS NULL OR LeftImplementationPeriod <={2})")
				+ " ORDER BY " + orderBy + " DESC", currentDateEditFrom, currentDateEditTo, missedDays).ToList();
		}

		/// <summary>
		/// Returns the EPGUEducationDocument rows attached to the statement with this Id, ordered
		/// by IssueDate. They come back as a non-generic IList, and DeleteAndCommit walks that
		/// list.
		/// </summary>
		public IList GetEducationDocuments(long Certificate_Id)
		{
			var sql = "SELECT * FROM EPGUEducationDocumentSet ed " +
					  "join EPGUCertificateIssueStatementSet ms on ms.Id=ed.EPGUCertificateIssueStatement_Id " +
					  "WHERE ms.Id=" + Certificate_Id + " ORDER BY ed.IssueDate";
			return _unitOfWork.ExecuteQuery<EPGUEducationDocument>(sql).ToList();
		}

		public override EPGUCertificateIssueStatementView GetById(long id)
		{
			// Single throws when no row matches. That includes an Id that belongs to a statement
			// of another region, because the query also filters on the current region.
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(@"SELECT * FROM " + viewName + " WHERE Id = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, id, Current.RegionCode).Single();
		}

		/// <summary>
		/// Deletes a statement and its attached data. All removals and additions are queued in the
		/// unit of work and written together by the SaveChanges call at the end.
		/// </summary>
		public override void DeleteAndCommit(EPGUCertificateIssueStatementView entity)
		{
			// For region Moscow_50 the external PguAgent status call is made first. Any failure
			// there is rethrown as ApplicationException before any database change is queued.
			if (Current.RegionCode == RegionConsts.Moscow_50)
			{
				try
				{
					// The "*" characters are stripped from PguId before it is sent to the external
					// service.
					new PguAgent().SetStatus(entity.PguId.Replace("*", String.Empty), 4, "Заявление удалено. Ошибка ввода.",
					    Current.Inspector.FullName, null, null);
				}
				catch (Exception ex)
				{
					throw new ApplicationException("Произошла ошибка при вызове сервиса смены статуса ПГУ 50." + Environment.NewLine + ex.GetFullMessage());
				}
			}

			// Photocopies of an education document are keyed by the document's own Id, not the
			// statement's Id. When at least one such photocopy has the EducationDocument type,
			// every photocopy of that document with the EducationDocument or the
			// "EPGUMortgageStatement" Psm type is removed. The document itself is then removed.
			foreach (EPGUEducationDocument educationDocument in GetEducationDocuments(entity.Id))
			{
				if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == educationDocument.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationDocument))
				{
					foreach (EPGUPhotocopy photo in
						_unitOfWork.DbSet<EPGUPhotocopy>().Where(
							x => x.Object_Id == educationDocument.Id && (x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.Psm || x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationDocument)).ToList())
					{
						_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
					}
				}

				_unitOfWork.DbSet<EPGUEducationDocument>().Remove(_unitOfWork.DbSet<EPGUEducationDocument>().First(x => x.Id == educationDocument.Id));
			}

			// Each of the following loops removes the statement's photocopies of one document
			// type, matched by the statement Id and the "EPGUCertificateIssueStatement" prefix
			// plus the type constant. The queries are materialized with ToList so that removing
			// items does not change the sequence being enumerated.
			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.IdentityDocument).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationProtocol).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DriversLicense).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DriversCertificate).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Medical).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Payment).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DeprivationInfo).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.PersonalCard).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.NationalCertificate).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.NationalCertificateTranslate).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.ExamProtocol).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationLicense).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EmpoweredPhoto).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.PersonalData).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Tax).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Gostax).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DocumentConfirmingRegistration).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationDocument).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.PaymentOfServiceGostax).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.PaymentOfServiceTax).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.NationalCertificate).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.CertificateAnotherState).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.ChangePersonalData).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Photo).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Claim).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.OtherDocument).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EducationDocumentStatement).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.EmpoweredIdentityDocument).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Vicarious).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.Total).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}

			foreach (EPGUPhotocopy photo in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entity.Id && x.ObjectType == "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DocumentConfirmingAgreementToDrive).ToList())
			{
				_unitOfWork.DbSet<EPGUPhotocopy>().Remove(photo);
			}
			
			// Status history is keyed by PguId, not Id, so every earlier status record of this
			// statement is removed.
			foreach (EPGUStatementStatus ss in _unitOfWork.DbSet<EPGUStatementStatus>().Where(x => x.Object_Id == entity.PguId).ToList())
			{
				_unitOfWork.DbSet<EPGUStatementStatus>().Remove(ss);
			}

			// Outside region 76 the statement row is kept, and a new status 10 record is added for
			// the current inspector. Code 10 is the status that GetAll and Get filter out of the
			// view.
			if (Current.RegionCode != 76)
			{
				EPGUStatementStatus status = _unitOfWork.DbSet<EPGUStatementStatus>().Create();
				status.Inspector = Current.Inspector_Id;
				status.StatusChangeDate = DateTime.Now;
				status.Object_Id = entity.PguId;
				status.StatusCode = 10;
				_unitOfWork.DbSet<EPGUStatementStatus>().Add(status);
			}
			else
			{
				// In region 76 the statement row itself is removed. First throws if that row is
				// already gone.
				_unitOfWork.DbSet<EPGUCertificateIssueStatement>().Remove(_unitOfWork.DbSet<EPGUCertificateIssueStatement>().First(x => x.Id == entity.Id));

				// Only the first Operation that points to this PguId is unlinked. Its
				// EPGUStatement_Id is set to null so that it no longer refers to the removed
				// statement.
				Platform.Core.Data.Operation operation = _unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.EPGUStatement_Id == entity.PguId);
				if (operation != null)
				{
					_unitOfWork.DbSet<Platform.Core.Data.Operation>().FirstOrDefault(x => x.Id == operation.Id).EPGUStatement_Id = null;
				}
			}
			_unitOfWork.SaveChanges();
		}

		/// <summary>
		/// Report rows come from the table function fnEPGUCertificateIssueStatementReport. The date
		/// bounds are normalized by StartOfDay and EndOfDay and then passed as query parameters
		/// together with the inspectorate and delo filters.
		/// </summary>
		public List<EPGUCertificateIssueStatementReportView> GetReport(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
		{
			beginDate = beginDate.StartOfDay();
			endDate = endDate.EndOfDay();
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementReportView>(@"SELECT * FROM fnEPGUCertificateIssueStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate", inspectorate_Id, beginDate, endDate, delo).ToList();
		}

		/// <summary>
		/// Same parameters and ordering as GetReport, but the rows come from
		/// fnEPGUCertificateAllStatementReport.
		/// </summary>
		public List<EPGUCertificateIssueStatementReportView> GetReportAll(long? inspectorate_Id, DateTime? beginDate, DateTime? endDate, string delo)
		{
			beginDate = beginDate.StartOfDay();
			endDate = endDate.EndOfDay();
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementReportView>(@"SELECT * FROM fnEPGUCertificateAllStatementReport({0}, {1}, {2}, {3}) ORDER BY StatementDate", inspectorate_Id, beginDate, endDate, delo).ToList();
		}

		/// <summary>
		/// Lists statements for the 'CertificateIssueNew' service without any region filter. For
		/// region Moscow_50 only status codes 54, 55, 792 and 552 are allowed.
		/// </summary>
		public List<EPGUCertificateIssueStatementView> GetCertificateForAddToExam(long? examClient_Id)
		{
			var sql = @"SELECT * FROM " + viewName;
			// The view name contains no "WHERE", so this always appends " WHERE " before the
			// service condition.
			sql += (sql.IndexOf("WHERE") == -1 ? " WHERE " : " AND ") + "ServiceCode='CertificateIssueNew' " + (Current.RegionCode == RegionConsts.Moscow_50 ? "AND (StatusCode IN (54, 55, 792, 552))" : "");
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(sql).ToList();
		}

		/// <summary>
		/// Returns the PguIds of portal statements in the given region whose status is in a
		/// comma-separated list and whose StatementDate is within the last three months, newest
		/// first.
		/// </summary>
		public List<string> GetByStatus(string status, byte regionCode)
		{ 
			long code;
			// Keeps only the entries that parse as long, trimmed, so " 54,x, 55" becomes "54, 55".
			// If none remain, "NULL" is used, and IN (NULL) matches no rows.
			var statusCodes = String.Join(", ", (status ?? String.Empty).Split(',')
				.Where(s => long.TryParse(s.Trim(), out code)).Select(s => s.Trim()).DefaultIfEmpty("NULL").ToArray());
			// String.Format inserts the region and the status codes as literal text and puts the
			// text "{0} AND {1}" in place of {2}. ExecuteQuery then fills those two placeholders
			// with three months ago and the current time.
			return _unitOfWork.ExecuteQuery<string>(String.Format(@"SELECT PguId FROM vwEPGUCertificateIssueStatement WHERE ServiceTypeRegionCode = {0} AND NotFromPortal<>1 AND StatusCode IN ({1}) AND StatementDate BETWEEN {2} ORDER BY StatementDate DESC", regionCode, statusCodes, "{0} AND {1}"), DateTime.Now.AddMonths(-3), DateTime.Now).ToList();
		}

		public long? GetStatusByPguId(string pguId)
		{
			// No region filter is applied here. The result is null when no row has this PguId.
			return _unitOfWork.ExecuteQuery<long?>(@"SELECT StatusCode FROM vwEPGUCertificateIssueStatement WHERE PguId = {0}", pguId).FirstOrDefault();
		}

		public EPGUCertificateIssueStatementView GetByPguId(string pguId)
		{
			// Unlike GetById, the lookup is limited to the current region and returns null instead
			// of throwing when nothing matches.
			return _unitOfWork.ExecuteQuery<EPGUCertificateIssueStatementView>(@"SELECT * FROM " + viewName + " WHERE PguId = {0} AND ServiceTypeRegionCode = {1} ORDER BY " + orderBy, pguId, Current.RegionCode).FirstOrDefault();
		}
	}
}
