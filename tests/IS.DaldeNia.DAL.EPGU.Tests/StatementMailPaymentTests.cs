/*
 * Checks which statements are due for applicant mail, the payment view and the paged list of
 * statements by responsible inspector. Each test seeds rows with the Insert and Status helpers and
 * with raw SQL, then compares the DAO results with hand-derived expectations. The constructor sets
 * up status types 43, 55 and 1, and xUnit runs it before every test.
 */
using System;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Письма заявителям, платежи по заявлениям, заявления ответственных инспекторов
    /// </summary>
    public class StatementMailPaymentTests : DatabaseTest
    {
        public StatementMailPaymentTests()
        {
            StatusTypes(43, 55, 1);
        }

        [Fact]
        public void Mail_CheckupSlotMfcResultAndExam_EachOnce()
        {
            Insert("EPGUCarCheckupStatementSet", "PguId", "C-1");
            Insert("EPGUCarCheckupStatementSet", "PguId", "C-2");
            Insert("EPGUCarCheckupStatementSet", "PguId", "C-3");
            Insert("EPGUCertificateIssueStatementSet", "PguId", "M-1");
            Insert("EPGUCertificateIssueStatementSet", "PguId", "M-2");
            Status("C-1", 55, DateTime.Now.AddDays(-3));
            Status("C-2", 55, DateTime.Now.AddDays(-3));
            Status("C-3", 55, DateTime.Now.AddDays(-3));
            // Three slots without a service type: tomorrow at 10:00, tomorrow at 11:00, and three
            // days ahead.
            using (var unitOfWork = new UnitOfWork())
            {
                var slots = new EPGUSlotsScheduleDAO(unitOfWork);
                slots.AddSlot(DateTime.Now.Date.AddDays(1).AddHours(10), null, 30);
                slots.AddSlot(DateTime.Now.Date.AddDays(1).AddHours(11), null, 30);
                slots.AddSlot(DateTime.Now.Date.AddDays(3), null, 30);
            }
            // Each slot's PguId becomes 'C-' plus its Id, which ties the slots to C-1, C-2 and C-3
            // only while their ids are 1, 2 and 3.
            _unitOfWork.ExecuteCommand("UPDATE SlotsScheduleSet SET PguId = 'C-' + CAST(Id AS NVARCHAR(10))");
            // M-1 gets status 43 a day ago and M-2 just now; only M-1 is expected in the MFC mail
            // list.
            Status("M-1", 43, DateTime.Now.AddDays(-1));
            Status("M-2", 43, DateTime.Now);
            var institution = Guid.NewGuid();
            // E-1 is an active exam 7 entry, E-2 an active institution exam 3 entry for
            // institution, and E-3 an inactive exam 7 entry.
            Insert("ExamineeExamSet", "PguId, Exam_Id, InstitutionExam_Id, Institution_Guid, IsActive", "E-1", 7L, null, null, true);
            Insert("ExamineeExamSet", "PguId, Exam_Id, InstitutionExam_Id, Institution_Guid, IsActive", "E-2", null, 3L, institution.ToString(), true);
            Insert("ExamineeExamSet", "PguId, Exam_Id, InstitutionExam_Id, Institution_Guid, IsActive", "E-3", 7L, null, null, false);
            // An existing mail row keeps C-2 out of the checkup list; C-3, whose slot is three
            // days ahead, is not expected either, which leaves C-1.
            Insert("EPGUMailSet", "PguId", "C-2");
            var dao = new EPGUMailDAO(_unitOfWork);

            Assert.Equal(new[] { "C-1" }, dao.GetPguIdMailCheckup().ToArray());
            Assert.Equal(new[] { "M-1" }, dao.GetPguIdMailMfc().ToArray());
            Assert.Equal(new[] { "E-1", "E-2" }, dao.GetPguIdMailExam(7, 3, institution).OrderBy(x => x).ToArray());
            // With another institution Guid, E-2 no longer matches; E-3 is not returned in either
            // call, since it is inactive.
            Assert.Equal(new[] { "E-1" }, dao.GetPguIdMailExam(7, 3, Guid.NewGuid()).ToArray());
        }

        [Fact]
        public void Payments_OfStatementAndOfGisGmpPayment()
        {
            // Insert returns the new row's id, which is then used as the statement key of the
            // payment rows.
            var registration = Insert("EPGUCarRegistrationStatementSet", "PguId", "R-1");
            var checkup = Insert("EPGUCarCheckupStatementSet", "PguId", "C-1");
            _unitOfWork.ExecuteCommand("INSERT INTO GISGMPPaymentSet (Id) VALUES (3)");
            // R-1 has one payment linked to GIS GMP payment 3 and one without a link; C-1 and I-1
            // each have one payment linked to 3.
            Insert("EPGUCarRegistrationPaymentSet", "EPGUCarRegistrationStatement_Id, Code, GISGMPPayment_Id", registration, "1", 3L);
            Insert("EPGUCarRegistrationPaymentSet", "EPGUCarRegistrationStatement_Id, Code", registration, "2");
            Insert("EPGUCarCheckupPaymentSet", "EPGUCarCheckupStatement_Id, Code, GISGMPPayment_Id", checkup, "3", 3L);
            Insert("EPGUCertificateIssuePaymentSet", "EPGUCertificateIssueStatement_Id, Code, GISGMPPayment_Id", Insert("EPGUCertificateIssueStatementSet", "PguId", "I-1"), "4", 3L);
            var dao = new EPGUPaymentViewDAO(_unitOfWork);

            Assert.Equal(new[] { "1", "2" }, dao.GetByPguId("R-1").Select(x => x.Code).OrderBy(x => x).ToArray());
            Assert.Equal(3, dao.GetByPguId("I-1").Single().GISGMPPayment_Id);
            // The expected order is R-1, C-1, I-1; R-1's unlinked code 2 payment is not included,
            // so R-1 appears once.
            Assert.Equal(new[] { "R-1", "C-1", "I-1" }, dao.GetByGISGMPPaymentId(3).Select(x => x.PguId).ToArray());
            // The PguId is inlined as a quoted literal with the apostrophe doubled, and the
            // numeric id is inlined as it is.
            Assert.Equal("SELECT * FROM vwEPGUPayment WHERE PguId = 'O''Neil'", dao.QueryGetByPguId("O'Neil"));
            Assert.Equal("SELECT * FROM vwEPGUPayment WHERE GISGMPPayment_Id = 3", dao.QueryGetByGISGMPPaymentId(3));
        }

        [Fact]
        public void StatementsOfResponsibleInspector_PagedWithSearchAndSort()
        {
            // Inspector 5 has R-1 (1 January), S-1 (2 January) and A-1 (3 January) across three
            // statement kinds; C-1 belongs to inspector 6.
            Insert("EPGUCarRegistrationStatementSet", "PguId, StatementDate, ResponsibleInspector_Id", "R-1", new DateTime(2024, 1, 1), 5L);
            Insert("EPGUAttractionStatementSet", "PguId, StatementDate, ResponsibleInspector_Id", "A-1", new DateTime(2024, 1, 3), 5L);
            Insert("EPGUCertificateIssueStatementSet", "PguId, StatementDate, ResponsibleInspector_Id", "S-1", new DateTime(2024, 1, 2), 5L);
            Insert("EPGUCarCheckupStatementSet", "PguId, StatementDate, ResponsibleInspector_Id", "C-1", new DateTime(2024, 1, 4), 6L);
            var dao = new EPGUStatementByResponsibleViewWebDAO(_unitOfWork);
            int count;

            // Page 2 with a page size of 1 is S-1, the middle statement by date in either
            // direction, and count is 3, the total for inspector 5.
            Assert.Equal(new[] { "S-1" }, dao.GetStatementByResponsibleInspector(2, 1, 5, null, null, out count).Select(x => x.PguId).ToArray());
            Assert.Equal(3, count);
            // Sort text and a raw SQL condition beginning with AND are passed in; the date filter
            // drops A-1, and PguId DESC yields S-1 then R-1, which is reversed here.
            Assert.Equal(new[] { "R-1", "S-1" }, dao.GetStatementByResponsibleInspector(1, 10, 5, "PguId DESC", "AND StatementDate < '2024-01-03T00:00:00.000'", out count).Select(x => x.PguId).ToArray().Reverse().ToArray());
            // An inspector without statements gives an empty list and a count of 0.
            Assert.Empty(dao.GetStatementByResponsibleInspector(1, 10, 7, null, null, out count));
            Assert.Equal(0, count);
        }
    }
}
