/*
 * Tests DAOs for four statement kinds, pledges, claim commissions, blanks to manufacturers and
 * attractions, and their child records. The constructor seeds service type 506 for region 50 and
 * 766 for region 76, status types 1, 3 and 10, inspectorate 12 of region 50, and sets Current to
 * that region, inspectorate and an inspector. Each test inserts statements through the base
 * Statement helper, then checks lookups by id and PguId, the next portal number, the next
 * region-76 number (with Current.RegionCode switched to 76 and back), register views, child lists
 * and deletion, including removal of linked EPGUPhotocopySet rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using PguSendService50StandIn;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Залог, претензионная комиссия, бланки изготовителям и аттракционы: заявления, реестры и их документы
    /// </summary>
    public class PledgeClaimBlankAttractionTests : DatabaseTest
    {
        /// <summary>
        /// Region-76 numbers carry the current year, so expectations are built from it at run time.
        /// </summary>
        private readonly string _year = DateTime.Now.Year.ToString();

        public PledgeClaimBlankAttractionTests()
        {
            ServiceType(506, "Service", 50);
            ServiceType(766, "Service", 76);
            StatusTypes(1, 3, 10);
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (1, 12, 50)");
            Current.RegionCode = 50;
            Current.InspectorateCode = 12;
            Current.Inspector = new Inspector { Id = 5, FullName = "Иванов И. И." };
        }

        /// <summary>
        /// Format of a region-76 number of the current year for inspectorate code "12"; the
        /// next-number assertions expect it.
        /// </summary>
        private string Pgu76(string number)
        {
            return "[" + _year + "] 04-12-00/" + number;
        }

        /// <summary>
        /// Номер региона 76 того же отдела и инспекции за год десятью годами раньше
        /// </summary>
        private string Pgu76TenYearsAgo()
        {
            // Shares format and code but not year; the next-number assertions show it is not
            // counted.
            return "[" + (DateTime.Now.Year - 10) + "] 04-12-00/90";
        }

        /// <summary>
        /// Counts every photocopy row, so assertions of zero mean all linked photocopies of the
        /// deleted records are gone.
        /// </summary>
        private long Photocopies()
        {
            return _unitOfWork.ExecuteQuery<long>("SELECT COUNT(*) FROM EPGUPhotocopySet").Single();
        }

        [Fact]
        public void Pledges_StatementsNumbersRegisterCarsStopDocumentsAndDelete()
        {
            // The portal number ends in 5001200000002, so the next one expected is 5001200000003.
            var id = Statement("EPGUMortgageStatementSet", "*MO5001200000002", new DateTime(2024, 1, 1), 506);
            // Two region-76 statements of inspectorate 4, one with code "12" and one without,
            // numbered 4 and 2; their sequences are counted separately.
            Statement("EPGUMortgageStatementSet", Pgu76("4"), new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            Statement("EPGUMortgageStatementSet", "[" + _year + "] 04-0-00/2", new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            var car = Insert("EPGUMortgagedCarSet", "EPGUMortgageStatement_Id, CarName", id, "МТЗ-82");
            Insert("EPGUMortgagedCarSet", "EPGUMortgageStatement_Id, CarName", id, "ДТ-75");
            var stop = Insert("EPGUMortgageStopDocumentSet", "EPGUMortgageStatement_Id, MortgageStopDocumentType", id, 1);
            // Photocopies link to a car and to a stop document by Object_Id and an ObjectType
            // string.
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", car, "EPGUMortgageStatementPsm");
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", stop, "EPGUMortgageStatementStopMortgageDocument");
            var dao = new EPGUMortgageStatementDAO(_unitOfWork);
            var register = new EPGUMortgageStatementViewDAO(_unitOfWork);

            Assert.Equal(id, ((IEPGUStatementDAO<EPGUMortgageStatement>)dao).GetByPguId("*MO5001200000002").Id);
            Assert.Equal("*MO5001200000002", dao.GetById(id).PguId);
            Assert.Equal(5001200000003, dao.GetEPGUMortgageStatementPguId());
            // Only the region-50 statement of inspectorate 12 is listed, not the two with service
            // type 766 and inspectorate 4.
            Assert.Equal(new[] { "*MO5001200000002" }, register.GetAll().Select(x => x.PguId).ToArray());
            // Its statement date, 1 January, is before the 2 January lower bound, so nothing is
            // returned.
            Assert.Empty(register.Get(new DateTime(2024, 1, 2), null));
            // Cars are listed newest id first.
            Assert.Equal(new[] { car + 1, car }, register.GetCars(id).Cast<EPGUMortgagedCar>().Select(x => x.Id).ToArray());
            Assert.Single(register.GetEPGUMortgageStopDocuments(id));
            Assert.Equal(2, new EPGUMortgagedCarDAO(_unitOfWork).GetMortgagedCars(id).Count);
            Assert.Equal(2, new EPGUMortgagedCarDAO(_unitOfWork).Get(id).Count);
            Current.RegionCode = 76;
            // With code "12" the next number follows 4 as 5; without a code it follows 2 as 3.
            Assert.Equal(Pgu76("5"), dao.GetEPGUStatementPguId76(4, "12", null));
            Assert.Equal("[" + _year + "] 04-0-00/3", dao.GetEPGUStatementPguId76(4, null, null));
            Current.RegionCode = 50;

            // Deleting the statement leaves its two cars but removes its stop document and both
            // photocopies, including the car's.
            register.DeleteAndCommit(register.GetById(id));

            Assert.Equal(2, new EPGUMortgagedCarDAO(_unitOfWork).Get(id).Count);
            Assert.Empty(new EPGUMortgageStopDocumentDAO(_unitOfWork).Get(id));
            Assert.Equal(0, Photocopies());
            Assert.Empty(register.GetAll());
        }

        [Fact]
        public void PledgeStopDocuments_ListedGotAndDeletedWithPhotocopies()
        {
            var id = Statement("EPGUMortgageStatementSet", "M-1", new DateTime(2024, 1, 1), 506);
            var stop = Insert("EPGUMortgageStopDocumentSet", "EPGUMortgageStatement_Id, MortgageStopDocumentType", id, 2);
            Insert("EPGUMortgageStopDocumentSet", "EPGUMortgageStatement_Id, MortgageStopDocumentType", id, 1);
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", stop, "EPGUMortgageStatementStopMortgageDocument");
            var dao = new EPGUMortgageStopDocumentDAO(_unitOfWork);

            Assert.Equal(2, dao.Get(id).Count);
            // Stop documents come newest id first.
            Assert.Equal(new[] { stop + 1, stop }, dao.GetMortgageStopDocuments(id).Cast<EPGUMortgageStopDocument>().Select(x => x.Id).ToArray());

            // Deleting a stop document also removes its photocopy.
            dao.DeleteAndCommit(dao.GetById(stop));

            Assert.Single(dao.Get(id));
            Assert.Equal(0, Photocopies());
        }

        [Fact]
        public void ClaimCommissions_StatementsNumbersRegisterDocumentsReportAndDelete()
        {
            var id = Statement("EPGUPretentionComissionSet", "*PR5001200000007", new DateTime(2024, 1, 1), 506);
            Statement("EPGUPretentionComissionSet", Pgu76("9"), new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            Statement("EPGUPretentionComissionSet", Pgu76TenYearsAgo(), new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            var document = Insert("EPGUOwnershipComissionDocumentSet", "EPGUPretentionComission_Id, OwnershipDocumentType", id, 1);
            Insert("EPGUOwnershipComissionDocumentSet", "EPGUPretentionComission_Id, OwnershipDocumentType", id, 2);
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", document, "EPGUPretentionComissionOwnershipComissionDocument");
            var dao = new EPGUPretentionComissionDAO(_unitOfWork);
            var register = new EPGUPretentionComissionViewDAO(_unitOfWork);
            var documents = new EPGUOwnershipComissionDocumentDAO(_unitOfWork);

            Assert.Equal(id, dao.GetByPguId("*PR5001200000007").Id);
            Assert.Equal(id, dao.GetById(id).Id);
            // The next portal number is one past 5001200000007.
            Assert.Equal(5001200000008, dao.GetEPGUPretentionComissionPguId());
            Current.RegionCode = 76;
            // Expected 10 follows this year's 9; the 90 from ten years earlier is ignored.
            Assert.Equal(Pgu76("10"), dao.GetEPGUStatementPguId76(4, "12", null));
            Current.RegionCode = 50;
            Assert.Equal(new[] { "*PR5001200000007" }, register.GetAll().Select(x => x.PguId).ToArray());
            // The upper date bound of 2 January keeps the 1 January statement.
            Assert.Single(register.Get(null, new DateTime(2024, 1, 2)));
            Assert.Equal(2, register.GetOwnershipDocuments(id).Count);
            // The first argument is 1 and the last filters by the case number the base Statement
            // helper wrote as "D-" plus PguId.
            Assert.Single(register.GetReport(1, null, null, "D-*PR5001200000007"));
            Assert.Equal(2, documents.GetOwnershipDocuments(id).Count);

            // Deleting one ownership document removes its photocopy and leaves the other document.
            documents.DeleteAndCommit(documents.GetById(document));
            Assert.Single(documents.Get(id));
            Assert.Equal(0, Photocopies());

            // Deleting the statement removes its remaining documents.
            register.DeleteAndCommit(register.GetById(id));
            Assert.Empty(documents.Get(id));
            Assert.Empty(register.GetAll());
        }

        [Fact]
        public void BlanksToManufacturers_StatementsNumbersRegisterReportAndDelete()
        {
            var id = Statement("EPGUIssueBlankToManufacturerSet", "*IB5001200000001", new DateTime(2024, 1, 1), 506);
            var blank76 = Statement("EPGUIssueBlankToManufacturerSet", Pgu76("2"), new DateTime(2024, 1, 5), 766, notFromPortal: true);
            // The statement keeps Inspectorate 12 but gets CreatedInspectorate 4; the expected
            // next number 3 after its number 2 shows this row is counted for inspectorate 4.
            _unitOfWork.ExecuteCommand("UPDATE EPGUIssueBlankToManufacturerSet SET CreatedInspectorate = 4 WHERE Id = {0}", blank76);
            Insert("EPGUIssueBlankToManufacturerPSMSet", "EPGUIssueBlankToManufacturerId, Code", id, "1");
            var dao = new EPGUIssueBlankToManufacturerDAO(_unitOfWork);
            var register = new EPGUIssueBlankToManufacturerViewDAO(_unitOfWork);

            Assert.Equal(id, dao.GetById(id).Id);
            Assert.Equal(id, dao.GetByPguId("*IB5001200000001").Id);
            // An unknown PguId throws here, whereas the attraction DAO returns null.
            Assert.Throws<ApplicationException>(() => dao.GetByPguId("*IB0"));
            Assert.Equal(5001200000002, dao.GetEPGUIssueBlankToManufacturerPguId());
            Current.RegionCode = 76;
            Assert.Equal(Pgu76("3"), dao.GetEPGUStatementPguId76(4, "12", null));
            Current.RegionCode = 50;
            Assert.Equal(new[] { "*IB5001200000001" }, register.GetAll().Select(x => x.PguId).ToArray());
            Assert.Single(register.Get(new DateTime(2023, 12, 1), new DateTime(2024, 1, 2)));
            // A 1 January to 1 January range still returns the 1 January statement.
            Assert.Single(register.GetReport(null, new DateTime(2024, 1, 1), new DateTime(2024, 1, 1), null));

            register.DeleteAndCommit(register.GetById(id));

            Assert.Empty(register.GetAll());
            // After deletion exactly one status row remains for the number, with code 10 instead
            // of the 1 written by Statement.
            Assert.Equal(10, _unitOfWork.ExecuteQuery<long>("SELECT StatusCode FROM EPGUStatementStatusSet WHERE Object_Id = '*IB5001200000001'").Single());
        }

        [Fact]
        public void BlankPsm_AddedChangedListedAndPaged()
        {
            var id = Statement("EPGUIssueBlankToManufacturerSet", "B-1", new DateTime(2024, 1, 1), 506);
            var dao = new EPGUIssueBlankToManufacturerPSMWebDAO(_unitOfWork);

            // Without Id, ChangeOrAdd adds rows A and B.
            dao.ChangeOrAdd(new EPGUIssueBlankToManufacturerPSM { EPGUIssueBlankToManufacturerId = id, Code = "A", Serie = "ВЕ", Number = "1" });
            dao.ChangeOrAdd(new EPGUIssueBlankToManufacturerPSM { EPGUIssueBlankToManufacturerId = id, Code = "B", Serie = "ВЕ", Number = "2" });
            var first = dao.Get(id).Single(x => x.Code == "A");
            // With Id it updates Serie, Number and Notation; the Code left unset stays "A".
            dao.ChangeOrAdd(new EPGUIssueBlankToManufacturerPSM { Id = first.Id, Serie = "СА", Number = "9", Notation = "исправлено" });

            // A separate unit of work reads the stored rows rather than objects held by the first
            // one.
            using (var unitOfWork = new UnitOfWork())
            {
                var psm = new EPGUIssueBlankToManufacturerPSMWebDAO(unitOfWork);
                var changed = psm.GetById(first.Id);
                Assert.Equal(new[] { "СА", "9", "исправлено", "A" }, new[] { changed.Serie, changed.Number, changed.Notation, changed.Code });
                // Rows are listed newest first, so B precedes A.
                Assert.Equal(new[] { "B", "A" }, psm.GetAllByStatementId(id, null, null, null).Select(x => x.Code).ToArray());
                var search = new Dictionary<string, SearchItem> { { "Serie", new SearchItem { Value = "ве" } } };
                // Search value "ве" matches B's serie "ВЕ" ignoring case; A's serie is now "СА".
                Assert.Equal("B", psm.GetAllByStatementId(id, search, null, null).Single().Code);
            }
        }

        [Fact]
        public void Attractions_StatementsNumbersCustomNumberAndAnswer()
        {
            var id = Statement("EPGUAttractionStatementSet", "*AT5001200000011", DateTime.Now, 506);
            // The stored custom claim number 000000041 makes the next custom number 000000042,
            // zero-padded to nine digits.
            _unitOfWork.ExecuteCommand("UPDATE EPGUAttractionStatementSet SET CustomClaimNumber = '000000041' WHERE Id = {0}", id);
            Statement("EPGUAttractionStatementSet", Pgu76("6"), new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            Statement("EPGUAttractionStatementSet", Pgu76TenYearsAgo(), new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            Statement("EPGUAttractionStatementSet", "[" + _year + "] 04-0-00/2", new DateTime(2024, 1, 5), 766, notFromPortal: true, inspectorate: 4);
            var dao = new EPGUAttractionStatementDAO(_unitOfWork);

            Assert.Equal(id, dao.GetById(id).Id);
            // An unknown id throws, while an unknown PguId returns null.
            Assert.Throws<ApplicationException>(() => dao.GetById(99));
            Assert.Equal(id, dao.GetByPguId("*AT5001200000011").Id);
            Assert.Null(dao.GetByPguId("*AT0"));
            Assert.Equal(5001200000012, dao.GetEPGUAttractionStatementPguId());
            Assert.Equal("000000042", dao.GetCustomNumber());
            Current.RegionCode = 76;
            Assert.Equal(Pgu76("7"), dao.GetEPGUStatementPguId76(4, "12", null));
            // Without an inspectorate code the sequence follows "/2" with "/3".
            Assert.Equal("[" + _year + "] 04-0-00/3", dao.GetEPGUStatementPguId76(4, null, null));

            // The answer is written for the PguId and read back through a new unit of work, where
            // NegativeDecision_Id equals 21.
            dao.UpdateAnswerByPguId(false, 21, "*AT5001200000011");
            using (var unitOfWork = new UnitOfWork())
                Assert.Equal(21, new EPGUAttractionStatementDAO(unitOfWork).GetById(id).NegativeDecision_Id);
        }

        [Fact]
        public void AttractionRegister_AllDatesStatusesReportAndDeleteTellingPgu50()
        {
            using (var service = new PguSendService50())
            {
                // The agent sends a claim to this service, and the attraction's PguId is "*" plus
                // the returned number, so deleting the statement can post a status for that claim.
                Option(107, service.Uri);
                var number = new PguAgent().SendStatement(false, DateTime.Now, null, null, null, null, null, null, null, null, null, null, null, "Парк", null, "103",
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "Attraction");
                var id = Statement("EPGUAttractionStatementSet", "*" + number, DateTime.Now.AddDays(-2), 506);
                Statement("EPGUAttractionStatementSet", "A-2", DateTime.Now.AddDays(-1), 506, status: 3);
                // Period 20 on the first statement makes the 5-day filter drop it, while A-2, with
                // no period set, is kept.
                _unitOfWork.ExecuteCommand("UPDATE EPGUAttractionStatementSet SET LeftImplementationPeriod = 20 WHERE Id = {0}", id);
                Insert("EPGUAttractionDocumentSet", "EPGUAttractionStatement_Id, Code", id, "D1");
                var register = new EPGUAttractionStatementViewDAO(_unitOfWork);

                // Listed newest first: A-2 was dated a day ago, the other two days ago.
                Assert.Equal(new[] { "A-2", "*" + number }, register.GetAll().Select(x => x.PguId).ToArray());
                Assert.Equal(new[] { "A-2" }, register.Get(DateTime.Now.AddDays(-10), null, 5M).Select(x => x.PguId).ToArray());
                // A-2 is the only statement in status 3 and is returned as a PguId string.
                Assert.Equal(new[] { "A-2" }, register.GetByStatus("3, x").ToArray());
                Assert.Equal(new[] { "*" + number }, register.GetEPGUAttractionStatementByStatus("1").Select(x => x.PguId).ToArray());
                Assert.Equal(2, register.GetReport(1, null, null, null).Count);

                register.DeleteAndCommit(register.GetById(id));

                // Deleting the attraction posted exactly one status, code 4, to the claim in the
                // service.
                Assert.Equal(4, service.Claims.Single().Statuses.Single().StatusCode);
                Assert.Equal(new[] { "A-2" }, register.GetAll().Select(x => x.PguId).ToArray());
            }
        }

        [Fact]
        public void AttractionDocuments_ListedAndPaged()
        {
            var id = Statement("EPGUAttractionStatementSet", "A-1", new DateTime(2024, 1, 1), 506);
            Insert("EPGUAttractionDocumentSet", "EPGUAttractionStatement_Id, Code", id, "D1");
            Insert("EPGUAttractionDocumentSet", "EPGUAttractionStatement_Id, Code", id, "D2");
            var dao = new EPGUAttractionDocumentWebDAO(_unitOfWork);

            Assert.Equal(2, dao.Get(id).Count);
            // Documents are listed newest id first.
            Assert.Equal(new[] { "D2", "D1" }, dao.GetAllByStatementId(id, null, null, null).Select(x => x.Code).ToArray());
        }
    }
}
