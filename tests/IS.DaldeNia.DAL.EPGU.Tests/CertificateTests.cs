/*
 * Covers the view DAOs behind the registers of certificates, temporary certificates, time
 * resolutions and education licenses, their numbering DAOs, and the document and payment lists of
 * a statement. The constructor seeds service types for regions 50 and 76, status types 1, 54 and
 * 10, and two inspectorates with code 12, one in each region. It also sets an inspector with Id 5
 * and region 50. The delete tests start a PguSendService50, set option 107 to its Uri and send a
 * statement through PguAgent. The status that deletion sends can then be read back from
 * service.Claims.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using PguSendService50StandIn;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Реестры заявлений на удостоверения, временные удостоверения, временные разрешения и заключения образовательным организациям
    /// </summary>
    public class CertificateTests : DatabaseTest
    {
        public CertificateTests()
        {
            ServiceType(504, "CertificateIssueNew", 50);
            ServiceType(505, "CertificateIssueChange", 50);
            ServiceType(764, "CertificateIssueNew", 76);
            StatusTypes(1, 54, 10);
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (1, 12, 50), (2, 12, 76)");
            Current.RegionCode = 50;
            Current.Inspector = new Inspector { Id = 5, FullName = "Иванов И. И." };
        }

        /// <summary>
        /// Inserts a certificate issue statement with these defaults: service type 504, status 1,
        /// from the portal and inspectorate 12.
        /// </summary>
        private long Certificate(string pguId, DateTime date, long serviceType = 504, long status = 1, bool notFromPortal = false, int inspectorate = 12)
        {
            return Statement("EPGUCertificateIssueStatementSet", pguId, date, serviceType, status, notFromPortal, inspectorate);
        }

        /// <summary>
        /// Projects the items to an array of PguIds, so Assert.Equal checks order as well as
        /// content.
        /// </summary>
        private static string[] PguIds<T>(IEnumerable<T> items, Func<T, string> pguId)
        {
            return items.Select(pguId).ToArray();
        }

        [Fact]
        public void CertificateRegister_AllDatesByIdByPguIdAndStatus()
        {
            // P-3 uses the region-76 service type and is left out of the region-50 lists. P-4 and
            // P-5 are dated yesterday, so they sort first.
            var first = Certificate("P-1", new DateTime(2024, 1, 1));
            Certificate("P-2", new DateTime(2024, 1, 2), inspectorate: 13);
            Certificate("P-3", new DateTime(2024, 1, 3), serviceType: 764);
            Certificate("P-4", DateTime.Now.AddDays(-1), status: 54);
            Certificate("P-5", DateTime.Now.AddDays(-1), status: 54, notFromPortal: true);
            var register = new EPGUCertificateIssueStatementViewDAO(_unitOfWork);

            // The register lists newest first. InspectorateCode 12 drops P-2, which belongs to
            // inspectorate 13, and InspectorateCode 0 applies no inspectorate filter.
            Assert.Equal(new[] { "P-5", "P-4", "P-2", "P-1" }, PguIds(register.GetAll(), x => x.PguId));
            Current.InspectorateCode = 12;
            Assert.Equal(new[] { "P-5", "P-4", "P-1" }, PguIds(register.GetAll(), x => x.PguId));
            Current.InspectorateCode = 0;
            // The range starts at noon on 1 January, so P-1 at midnight falls before it.
            // Yesterday's rows fall after its end, leaving only P-2.
            Assert.Equal(new[] { "P-2" }, PguIds(register.Get(new DateTime(2024, 1, 1, 12, 0, 0), new DateTime(2024, 2, 1), 0M), x => x.PguId));
            Assert.Equal("P-1", register.GetById(first).PguId);
            Assert.Equal(first, register.GetByPguId("P-1").Id);
            // While the region is 50, the region-76 statement is not found by PguId.
            Assert.Null(register.GetByPguId("P-3"));
            Assert.Equal(54, register.GetStatusByPguId("P-4"));
            // P-4 and P-5 are both in status 54, but only P-4, which came from the portal, is
            // returned.
            Assert.Equal(new[] { "P-4" }, register.GetByStatus("54, x", 50).ToArray());
        }

        [Fact]
        public void CertificateRegister_DeleteInRegion50_TellsPgu50_RemovesDocuments()
        {
            // Option 107 is set to the Uri of the running service before PguAgent sends. The
            // returned number, prefixed with *, becomes the PguId of the statement.
            using (var service = new PguSendService50())
            {
                Option(107, service.Uri);
                var number = new PguAgent().SendStatement(true, DateTime.Now, null, "Иван", "Петров", null, null, null, null, "123", null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, 21, null, "4510 123456", null, null, "CertificateIssueNew");
                var id = Certificate("*" + number, new DateTime(2024, 1, 1));
                // One photocopy belongs to the education document and one to the statement itself,
                // and the assertions after deletion expect both to be gone.
                var document = Insert("EPGUEducationDocumentSet", "EPGUCertificateIssueStatement_Id, IssueDate", id, new DateTime(2020, 1, 1));
                Insert("EPGUPhotocopySet", "Object_Id, ObjectType", document, "EPGUCertificateIssueStatementEducationDocument");
                Insert("EPGUPhotocopySet", "Object_Id, ObjectType", id, "EPGUCertificateIssueStatementPhoto");
                var register = new EPGUCertificateIssueStatementViewDAO(_unitOfWork);
                Assert.Single(register.GetEducationDocuments(id));

                // Deleting is expected to send a single status 4 to the service, remove the
                // education documents and photocopies, and record a status row with code 10.
                register.DeleteAndCommit(register.GetById(id));

                Assert.Equal(4, service.Claims.Single().Statuses.Single().StatusCode);
                Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUEducationDocumentSet"));
                Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUPhotocopySet"));
                Assert.Equal(10, _unitOfWork.ExecuteQuery<long>("SELECT StatusCode FROM EPGUStatementStatusSet").Single());
            }
        }

        [Fact]
        public void CertificateReports_OneKindAndAllKinds()
        {
            // R-2 is dated February, so it falls outside every January range here.
            Certificate("P-1", new DateTime(2024, 1, 1));
            Statement("EPGUTempCertificateIssueStatementSet", "T-1", new DateTime(2024, 1, 2), 504);
            Statement("EPGUTimeResolutionIssueStatementSet", "R-1", new DateTime(2024, 1, 3), 504);
            Statement("EPGUTimeResolutionIssueStatementSet", "R-2", new DateTime(2024, 2, 3), 504);
            Certificate("P-3", new DateTime(2024, 1, 4), serviceType: 764);
            var register = new EPGUCertificateIssueStatementViewDAO(_unitOfWork);

            // The values 1 and 2 match the Ids of the two seeded inspectorates, which share code
            // 12. Each report returns only the statement of its own region.
            Assert.Equal(new[] { "P-1" }, PguIds(register.GetReport(1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), null), x => x.PguId));
            Assert.Equal(new[] { "P-3" }, PguIds(register.GetReport(2, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), null), x => x.PguId));
            // GetReportAll also includes temporary certificates and time resolutions, and the rows
            // come in date order across these kinds.
            Assert.Equal(new[] { "P-1", "T-1", "R-1" }, PguIds(register.GetReportAll(1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), null), x => x.PguId));
            // инспекции с одним кодом в двух регионах: каждое заявление — один раз
            Assert.Equal(new[] { "P-1", "T-1", "R-1", "P-3" }, PguIds(register.GetReportAll(null, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), null), x => x.PguId));
        }

        [Fact]
        public void CertificatesForExam_InRegion50_WithSelectionSearchSortAndPage()
        {
            // Placeholder {0} is the Id of the statement, so the value returned by Certificate
            // goes straight into the update.
            const string details = "UPDATE EPGUCertificateIssueStatementSet SET FullName = {1}, CustomPguId = {2}, EducationInstitushionId = {3} WHERE Id = {0}";
            _unitOfWork.ExecuteCommand(details, Certificate("P-1", new DateTime(2024, 1, 1), status: 54), "Петров", "C-1", 7L);
            _unitOfWork.ExecuteCommand(details, Certificate("P-2", new DateTime(2024, 1, 2), status: 54), "Антонов", "C-2", 7L);
            var second = Certificate("P-3", new DateTime(2024, 1, 3), status: 54);
            _unitOfWork.ExecuteCommand(details, second, "Борисов", "C-3", 8L);
            // P-4 is still in status 1 and P-5 has the CertificateIssueChange type, so neither is
            // offered for the exam.
            Certificate("P-4", new DateTime(2024, 1, 4));
            Certificate("P-5", new DateTime(2024, 1, 5), serviceType: 505, status: 54);
            var register = new EPGUCertificateIssueStatementViewWebDAO(_unitOfWork);
            int count;

            Assert.Equal(new[] { "P-1", "P-2", "P-3" }, PguIds(register.GetCertificateForAddToExam(null).OrderBy(x => x.PguId), x => x.PguId));
            // Worked example: the three candidates sorted by FullName are Антонов, Борисов,
            // Петров. Page 1 with size 2 yields the first two, and count still reports 3. Борисов
            // is checked because its Id is in the list passed in.
            var page = register.GetCertificateForAddToExam(null, 50, new List<long> { second }, 1, 2, null, "FullName", null, out count);
            Assert.Equal(3, count);
            Assert.Equal(new[] { "Антонов", "Борисов" }, page.Select(x => x.FullName).ToArray());
            Assert.Equal(new[] { false, true }, page.Select(x => x.IsChecked).ToArray());
            Assert.Equal(54, page[0].RequestStatusCode);
            // The first argument 7 matches the EducationInstitushionId of P-1 and P-2, and the
            // extra condition narrows those to Петров.
            Assert.Equal(new[] { "C-1" }, register.GetCertificateForAddToExam(7, 50, null, null, null, " AND FullName LIKE '%пет%'", "FullName", null, out count).Select(x => x.CustomPguId).ToArray());
            // The IsChecked condition applies after rows are marked, so only the one listed
            // statement remains.
            Assert.Single(register.GetCertificateForAddToExam(null, 50, new List<long> { second }, null, null, null, "FullName", " AND IsChecked = 1", out count));
            // With region 76, the call is expected to return all five statements, including those
            // kept out in region 50.
            Assert.Equal(5, register.GetCertificateForAddToExam(null, 76, null, null, null, null, "FullName", null, out count).Count);
        }

        [Fact]
        public void TempCertificates_StatementsNumbersAndRegister()
        {
            // T-2 is in status 10, the code recorded by the delete tests, and it is not listed in
            // the register.
            var id = Statement("EPGUTempCertificateIssueStatementSet", "*TE5001200000004", new DateTime(2024, 1, 1), 504);
            Statement("EPGUTempCertificateIssueStatementSet", "T-2", new DateTime(2024, 1, 5), 504, status: 10);
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", id, "EPGUTempCertificateIssueStatementPersonalCard");
            var dao = new EPGUTempCertificateIssueStatementDAO(_unitOfWork);
            var register = new EPGUTempCertificateIssueStatementViewDAO(_unitOfWork);
            Current.InspectorateCode = 12;

            Assert.Equal(id, dao.GetById(id).Id);
            Assert.Equal(id, ((IEPGUStatementDAO<EPGUTempCertificateIssueStatement>)dao).GetByPguId("*TE5001200000004").Id);
            // Sequence 4 under prefix 5001200 gives 5001200000005 as the next number. In region
            // 50, the bracketed number is an empty string.
            Assert.Equal(5001200000005, dao.GetEPGUTempCertificateIssueStatementPguId());
            Assert.Equal(string.Empty, dao.GetEPGUStatementPguId76(4, "12", null));
            Assert.Equal(new[] { "*TE5001200000004" }, PguIds(register.GetAll(), x => x.PguId));
            // T-2 is not listed and the other statement is dated 1 January, so a range starting on
            // 2 January is empty.
            Assert.Empty(register.Get(new DateTime(2024, 1, 2), null, 0M));
            // With only the last argument set, GetReport finds the statement from a text that
            // contains its PguId.
            Assert.Equal(new[] { "*TE5001200000004" }, PguIds(register.GetReport(null, null, null, "D-*TE5001200000004"), x => x.PguId));

            // Deletion also removes the personal-card photocopy attached to the statement.
            register.DeleteAndCommit(register.GetById(id));

            Assert.Empty(register.GetAll());
            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUPhotocopySet"));
        }

        [Fact]
        public void PguId76_OneCounterForCertificatesTempCertificatesAndTimeResolutions()
        {
            ServiceType(766, "TimeResolution", 76);
            var year = DateTime.Now.Year;
            Current.RegionCode = 76;
            // All three kinds share one counter per year and part. The largest value this year is
            // 7, from the temporary certificate, so both DAOs give /8. The ten-year-old /90 is
            // ignored, and part "13" starts at 1.
            Statement("EPGUCertificateIssueStatementSet", "[" + year + "] 04-12-00/3", DateTime.Now, 504, notFromPortal: true, inspectorate: 4);
            Statement("EPGUTempCertificateIssueStatementSet", "[" + year + "] 04-12-00/7", DateTime.Now, 504, notFromPortal: true, inspectorate: 4);
            var resolution = Statement("EPGUTimeResolutionIssueStatementSet", "[" + year + "] 04-12-00/5", DateTime.Now, 766, notFromPortal: true, inspectorate: 4);
            Statement("EPGUTimeResolutionIssueStatementSet", "[" + (year - 10) + "] 04-12-00/90", DateTime.Now, 766, notFromPortal: true, inspectorate: 4);
            var temp = new EPGUTempCertificateIssueStatementDAO(_unitOfWork);
            var resolutions = new EPGUTimeResolutionIssueStatementDAO(_unitOfWork);

            // The third argument "01" takes the place of "00" in the number, as it does for car
            // registrations.
            Assert.Equal("[" + year + "] 04-12-01/8", temp.GetEPGUStatementPguId76(4, "12", "01"));
            Assert.Equal("[" + year + "] 04-12-00/8", resolutions.GetEPGUStatementPguId76(4, "12", null));
            Assert.Equal("[" + year + "] 04-13-00/1", resolutions.GetEPGUStatementPguId76(4, "13", null));
            Assert.Equal(resolution, resolutions.GetByPguId("[" + year + "] 04-12-00/5").Id);
        }

        [Fact]
        public void TimeResolutions_NumbersAndRegister()
        {
            ServiceType(766, "TimeResolution", 76);
            // The region-50 time resolution appears in the region-50 lists. R-2 uses the region-76
            // type and does not.
            var id = Statement("EPGUTimeResolutionIssueStatementSet", "*TI5001200000009", new DateTime(2024, 1, 1), 504);
            Statement("EPGUTimeResolutionIssueStatementSet", "R-2", new DateTime(2024, 1, 5), 766);
            var dao = new EPGUTimeResolutionIssueStatementDAO(_unitOfWork);
            var register = new EPGUTimeResolutionIssueStatementViewDAO(_unitOfWork);
            Current.InspectorateCode = 12;

            // *TI5001200000009 has sequence 9, so the next number ends in 010.
            Assert.Equal(5001200000010, dao.GetEPGUTimeResolutionIssueStatementPguId());
            Assert.Equal(new[] { "*TI5001200000009" }, PguIds(register.GetAll(), x => x.PguId));
            // Get with only an end date, and GetReport with inspectorate 1 and an end date, each
            // find only the statement dated 1 January.
            Assert.Single(register.Get(null, new DateTime(2024, 1, 2)));
            Assert.Single(register.GetReport(1, null, new DateTime(2024, 1, 2), null));

            // The status row written on deletion holds 5, the Id of Current.Inspector set in the
            // constructor.
            register.DeleteAndCommit(register.GetById(id));
            Assert.Equal(5, _unitOfWork.ExecuteQuery<long>("SELECT Inspector FROM EPGUStatementStatusSet WHERE StatusCode = 10").Single());

            // Switching to region 76 lets R-2 be loaded and deleted, which leaves only the
            // region-50 statement.
            Current.RegionCode = 76;
            var other = _unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUTimeResolutionIssueStatementSet WHERE PguId = 'R-2'").Single();
            register.DeleteAndCommit(register.GetById(other));
            Assert.Equal(new[] { "*TI5001200000009" }, _unitOfWork.ExecuteQuery<string>("SELECT PguId FROM EPGUTimeResolutionIssueStatementSet").ToArray());
        }

        [Fact]
        public void EducationLicenses_StatementsNumbersRegisterAndDelete()
        {
            using (var service = new PguSendService50())
            {
                Option(107, service.Uri);
                // SendStatement takes positional arguments. This call passes false first and the
                // service code EducationLicense last.
                var number = new PguAgent().SendStatement(false, DateTime.Now, null, null, null, null, null, null, null, null, null, null, null, "Автошкола", null, "102",
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "EducationLicense");
                var id = Statement("EPGUEducationLicenseStatementSet", "*" + number, new DateTime(2024, 1, 1), 504);
                Insert("EPGUEducationInfoSet", "EPGUEducationLicenseStatement_Id, Code", id, "B");
                Insert("EPGUEducationInfoSet", "EPGUEducationLicenseStatement_Id, Code", id, "A");
                var dao = new EPGUEducationLicenseStatementDAO(_unitOfWork);
                var register = new EPGUEducationLicenseStatementViewDAO(_unitOfWork);

                Assert.Equal(id, dao.GetById(id).Id);
                Assert.Equal(id, dao.GetByPguId("*" + number).Id);
                Current.InspectorateCode = 12;
                // With InspectorateCode 12 in region 50, the expected number is the first one
                // under prefix 5001200.
                Assert.Equal(5001200000001, dao.GetEPGUEducationLicenseStatementPguId());
                // Education infos come back ordered by Code, so A comes before B regardless of
                // insert order.
                Assert.Equal(new[] { "A", "B" }, register.GetEducationInfos(id).Cast<EPGUEducationInfo>().Select(x => x.Code).ToArray());
                Assert.Single(register.Get(new DateTime(2023, 1, 1), null));
                Assert.Single(register.GetReport(null, new DateTime(2024, 1, 1), new DateTime(2024, 1, 1), null));
                Current.RegionCode = 76;
                Assert.Equal("[" + DateTime.Now.Year + "] 04-12-00/1", dao.GetEPGUStatementPguId76(4, "12", null));
                Current.RegionCode = 50;

                // As with certificates, deleting a license reports status 4 to the service and
                // empties the register.
                register.DeleteAndCommit(register.GetById(id));

                Assert.Equal(4, service.Claims.Single().Statuses.Single().StatusCode);
                Assert.Empty(register.GetAll());
            }
        }

        [Fact]
        public void DocumentsAndPayments_OfStatement_ListedPagedAndCounted()
        {
            var certificate = Certificate("P-1", new DateTime(2024, 1, 1));
            var license = Statement("EPGUEducationLicenseStatementSet", "E-1", new DateTime(2024, 1, 1), 504);
            var temp = Statement("EPGUTempCertificateIssueStatementSet", "T-1", new DateTime(2024, 1, 1), 504);
            // Each list below returns the row inserted last first: document types come back as 2
            // then 1, codes as T-B then T-A, and years as 2021 then 2020.
            Insert("EPGUEducationDocumentSet", "EPGUCertificateIssueStatement_Id, EducationDocumentType", certificate, 1);
            Insert("EPGUEducationDocumentSet", "EPGUCertificateIssueStatement_Id, EducationDocumentType", certificate, 2);
            Insert("EPGUEducationInfoSet", "EPGUEducationLicenseStatement_Id, Code", license, "I-1");
            Insert("EPGUTempEducationDocumentSet", "EPGUTempCertificateIssueStatement_Id, Code, EducationDocumentType", temp, "T-A", 2);
            Insert("EPGUTempEducationDocumentSet", "EPGUTempCertificateIssueStatement_Id, Code, EducationDocumentType", temp, "T-B", 1);
            Insert("EPGUDocumentChangePersonalDataSet", "Object_Id, IssueDate", certificate, new DateTime(2020, 1, 1));
            Insert("EPGUDocumentChangePersonalDataSet", "Object_Id, IssueDate", certificate, new DateTime(2021, 1, 1));
            Insert("EPGUCertificateIssuePaymentSet", "EPGUCertificateIssueStatement_Id, Code", certificate, "1");
            // The search dictionary is keyed by column name and narrows the documents to
            // EducationDocumentType 2.
            var search = new Dictionary<string, SearchItem> { { "EducationDocumentType", new SearchItem { Value = "2" } } };

            var documents = new EPGUEducationDocumentWebDAO(_unitOfWork);
            Assert.Equal(new int?[] { 2, 1 }, documents.GetAllByStatementId(certificate, null, null, null).Select(x => x.EducationDocumentType).ToArray());
            Assert.Single(documents.GetAllByStatementId(certificate, search, null, null));
            // CountByStatementId, GetEducationDocuments and Get each see both documents of the
            // certificate.
            Assert.Equal(2, documents.CountByStatementId(certificate));
            Assert.Equal(2, documents.GetEducationDocuments(certificate).Count);
            Assert.Equal(2, documents.Get(certificate).Count);
            var infos = new EPGUEducationInfoWebDAO(_unitOfWork);
            Assert.Equal("I-1", infos.GetAllByStatementId(license, null, null, null).Single().Code);
            Assert.Single(infos.GetEducationInfos(license));
            Assert.Equal(new[] { "T-B", "T-A" }, new EPGUTempEducationDocumentWebDAO(_unitOfWork).GetAllByStatementId(temp, null, null, null).Select(x => x.Code).ToArray());
            Assert.Equal(new[] { "T-B", "T-A" }, new EPGUTempEducationDocumentDAO(_unitOfWork).GetTempEducationDocuments(temp).Cast<EPGUTempEducationDocument>().Select(x => x.Code).ToArray());
            Assert.Equal(new[] { 2021, 2020 }, new EPGUDocumentChangePersonalDataWebDAO(_unitOfWork).GetAllByStatementId(certificate, null, null, null).Select(x => x.IssueDate.Value.Year).ToArray());
            Assert.Equal("1", new EPGUCertificateIssuePaymentWebDAO(_unitOfWork).GetAllByStatementId(certificate, null, null, null).Single().Code);
        }
    }
}
