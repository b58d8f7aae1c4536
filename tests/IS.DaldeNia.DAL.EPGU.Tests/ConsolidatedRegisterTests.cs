/*
 * Tests the consolidated statement register DAO, EPGUStatementViewWebDAO, against rows seeded in
 * the constructor: three service groups, four service types, four status types, five statements
 * spread over three statement tables, and two text messages. Page sends named filter flags through
 * the long positional GetIndextWithPaging call, sorted by StatementDate, and keeps only the
 * PguIds, so each assertion lists the expected statements in date order. Other tests cover
 * selected ids with custom SQL fragments, overdue-in-status paging, MFC document pages, and
 * lookups by PguId and by last status code through IEPGUStatementViewDAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Сводный реестр заявлений ЕПГУ: виды услуг, состояния, просрочка, сообщения, выбор строк, МФЦ
    /// </summary>
    public class ConsolidatedRegisterTests : DatabaseTest
    {
        /// <summary>
        /// Created at the end of the constructor, after all seed rows exist.
        /// </summary>
        private readonly EPGUStatementViewWebDAO _register;
        /// <summary>
        /// Passed to every register query. Its Code 12 matches the Inspectorate value Statement
        /// writes, and RegionCode 50 matches service types 1, 2 and 4. X-1, whose only distinct
        /// seed is service type 7 of region 77, is absent from every Page result but is returned by
        /// the status-code lookup.
        /// </summary>
        private readonly Inspectorate _inspectorate = new Inspectorate { Id = 1, Code = 12, RegionCode = 50 };
        /// <summary>
        /// Ids of R-1, R-2, C-1 and S-1, kept to compare with the id lists returned by the
        /// selection methods.
        /// </summary>
        private readonly long _r1, _r2, _c1, _s1;

        public ConsolidatedRegisterTests()
        {
            // Group ids 1, 2 and 4 are the groups picked by the registration, checkup and
            // certificate flags: registration plus certificate yields R-1, R-2 and S-1.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация'), (2, 'Техосмотр'), (4, 'Удостоверения')");
            ServiceType(1, "CarRegistrationMain", 50, 1);
            ServiceType(2, "CarCheckup", 50, 2);
            ServiceType(4, "CertificateIssueNew", 50, 4);
            ServiceType(7, "CarCheckup", 77, 2);
            // From the state assertions, status 1 counts as not considered, 3 as provided, 4 as
            // rejection and 7 as considered; 4 and 7 share code 1060, reason 1 and prefix "C".
            StatusType(1, "Принято", 1040);
            StatusType(3, "Услуга оказана", 1050);
            StatusType(4, "Отказ", 1060, 1, "C");
            StatusType(7, "На рассмотрении", 1060, 1, "C");
            // LeftImplementationPeriod values are 5, -1, -2, 10 and 1. The negative ones make R-2
            // (closed, status 3) overdue-closed and C-1 (status 7) overdue-unclosed.
            _r1 = Statement("EPGUCarRegistrationStatementSet", 1, "R-1", 1, 1, 5, "МФЦ Люберцы", new DateTime(2024, 1, 1));
            _r2 = Statement("EPGUCarRegistrationStatementSet", 2, "R-2", 1, 3, -1, "МФЦ Люберцы", new DateTime(2024, 1, 2));
            _c1 = Statement("EPGUCarCheckupStatementSet", 3, "C-1", 2, 7, -2, null, new DateTime(2024, 1, 3));
            _s1 = Statement("EPGUCertificateIssueStatementSet", 4, "S-1", 4, 4, 10, "МФЦ Химки", new DateTime(2024, 1, 4));
            Statement("EPGUCarCheckupStatementSet", 5, "X-1", 7, 1, 1, null, new DateTime(2024, 1, 5));
            // C-1 has an incoming message (IsOutMessage 0) and is the only not-read result; R-1
            // has only an outgoing one and is not matched.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUTextMessageSet (PguId, IsOutMessage, MessageDate, SendStatus) VALUES ('C-1', 0, '2024-01-03T00:00:00.000', 'RECEIVED'), ('R-1', 1, '2024-01-03T00:00:00.000', 'RECEIVED')");
            _register = new EPGUStatementViewWebDAO(_unitOfWork);
        }

        /// <summary>
        /// Заявление с Id, не совпадающим с Id заявлений других групп услуг в сводном реестре
        /// </summary>
        private long Statement(string table, long id, string pguId, long serviceType, long status, decimal left, string mfc, DateTime date)
        {
            // The statement gets the given explicit Id and fixed inspectorate 12, then one status
            // dated on the statement date; the given id is returned rather than the value Insert
            // reads back.
            Insert(table, "Id, PguId, EPGUServiceType_Id, LeftImplementationPeriod, MFC, StatementDate, Inspectorate", id, pguId, serviceType, left, mfc, date, 12);
            Status(pguId, status, date);
            return id;
        }

        /// <summary>
        /// Flags not exposed here are passed as false, the sort is StatementDate ascending, and the
        /// total count is discarded.
        /// </summary>
        private string[] Page(bool registration = false, bool checkup = false, bool certificate = false, bool notConsidered = false, bool considered = false,
            bool rejection = false, bool provided = false, DateTime? start = null, DateTime? end = null, bool overdueUnclosed = false, bool overdueClosed = false,
            bool notRead = false, int daysLeft = 0, int startRow = 0, int limit = 10)
        {
            int count;
            return _register.GetIndextWithPaging(startRow, limit, "StatementDate", null, registration, checkup, false, certificate, false, false, false, false, false, false, false,
                notConsidered, considered, rejection, provided, start, end, overdueUnclosed, overdueClosed, notRead, daysLeft, _inspectorate, null, null, out count)
                .Select(x => x.PguId).ToArray();
        }

        [Fact]
        public void Page_ByServiceTypesStatesDatesOverdueMessagesAndDaysLeft()
        {
            // With no filters the four region-50 statements come back in date order, R-1 through
            // S-1.
            Assert.Equal(new[] { "R-1", "R-2", "C-1", "S-1" }, Page());
            Assert.Equal(new[] { "R-1", "R-2", "S-1" }, Page(registration: true, certificate: true));
            Assert.Equal(new[] { "R-1", "S-1" }, Page(notConsidered: true, rejection: true));
            Assert.Equal(new[] { "R-2", "C-1" }, Page(considered: true, provided: true));
            Assert.Equal(new[] { "C-1" }, Page(overdueUnclosed: true));
            Assert.Equal(new[] { "R-2" }, Page(overdueClosed: true));
            Assert.Equal(new[] { "C-1" }, Page(notRead: true));
            // Both ends are inclusive: 2 and 3 January keep R-2 and C-1.
            Assert.Equal(new[] { "R-2", "C-1" }, Page(start: new DateTime(2024, 1, 2), end: new DateTime(2024, 1, 3)));
            // daysLeft 5 keeps periods of at most 5: R-1 (5), R-2 (-1) and C-1 (-2), while S-1
            // (10) is dropped.
            Assert.Equal(new[] { "R-1", "R-2", "C-1" }, Page(daysLeft: 5));
            // startRow is zero-based, so row 2 of the date order with limit 1 is C-1.
            Assert.Equal(new[] { "C-1" }, Page(startRow: 2, limit: 1));
        }

        [Fact]
        public void Selection_SelectedIdsCustomSearchAndCount()
        {
            int count;
            var selected = new List<long> { _c1 };

            // The custom search fragment excludes group 4, and the selection fragment with the
            // list holding only C-1 narrows the page to that statement; count reports the filtered
            // total of 1.
            var page = _register.GetIndextWithPaging(0, 10, "StatementDate", " AND ServiceGroup <> 4", false, false, false, false, false, false, false, false, false, false, false,
                false, false, false, false, null, null, false, false, false, 0, _inspectorate, selected, " AND IsSelection = 1", out count);

            Assert.Equal(1, count);
            Assert.Equal("C-1", page.Single().PguId);
            // In GetIdSelectItem the second flag is the checkup one, so with the same selection it
            // returns only C-1's id.
            Assert.Equal(new[] { _c1 }, _register.GetIdSelectItem(null, false, true, false, false, false, false, false, false, false, false, false, false, false, false, false,
                null, null, false, false, false, 0, _inspectorate, selected, " AND IsSelection = 1").ToArray());
            // The first flag selects registration; ids are sorted before comparing since order is
            // not asserted.
            Assert.Equal(new[] { _r1, _r2 }, _register.GetIdSelectItem(null, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false,
                null, null, false, false, false, 0, _inspectorate, null, null).OrderBy(x => x).ToArray());
            // daysLeft 2 keeps R-2 (period -1) and drops R-1 (period 5).
            Assert.Equal(new[] { _r2 }, _register.GetIdSelectItem(null, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false,
                null, null, false, false, false, 2, _inspectorate, null, null).ToArray());
        }

        [Fact]
        public void OverdueStatements_InStatusSinceDate()
        {
            int count;
            // R-3 has had status 1 for ten days and R-4 for one day.
            Status("R-3", 1, DateTime.Now.AddDays(-10));
            Insert("EPGUCarRegistrationStatementSet", "Id, PguId, EPGUServiceType_Id, StatementDate", 6L, "R-3", 1L, DateTime.Now.AddDays(-10));
            Insert("EPGUCarRegistrationStatementSet", "Id, PguId, EPGUServiceType_Id, StatementDate", 7L, "R-4", 1L, DateTime.Now.AddDays(-1));
            Status("R-4", 1, DateTime.Now.AddDays(-1));

            // Arguments are status 1, a cutoff five days back and region 50; only R-3, in that
            // status since before the cutoff, is returned, and count matches.
            var page = _register.GeEPGUOverdueStatementWithPaging(0, 10, "StatementDate", null, 1, DateTime.Now.AddDays(-5), 50, out count);

            Assert.Equal(new[] { "R-3" }, page.Select(x => x.PguId).ToArray());
            Assert.Equal(1, count);
        }

        [Fact]
        public void MfcDocuments_PageByNameIdsAndSelection()
        {
            int count;
            var start = new DateTime(2024, 1, 1);
            var end = new DateTime(2024, 1, 31);

            // Sorted by StatementDate DESC, so R-2 precedes R-1. With no selection fragment the id
            // list does not narrow the page, and count is 2 for both statements of that MFC in
            // January.
            var page = _register.GetRegisterMFCDocumentsByNameWithPaging(0, 10, "StatementDate DESC", null, null, "МФЦ Люберцы", start, end, new List<long> { _r1 }, out count);
            Assert.Equal(2, count);
            Assert.Equal(new[] { "R-2", "R-1" }, page.Select(x => x.PguId).ToArray());
            // The id list intersects with the MFC name: S-1 belongs to another MFC, so only R-1
            // remains; a null list returns both.
            Assert.Equal(new[] { "R-1" }, _register.GetByMFCNameAndIds("МФЦ Люберцы", new List<long> { _r1, _s1 }).Select(x => x.PguId).ToArray());
            Assert.Equal(2, _register.GetByMFCNameAndIds("МФЦ Люберцы", null).Count);
            // With the selection fragment only the listed R-1 is returned; the February range
            // holds no statements.
            Assert.Equal(new[] { _r1 }, _register.GetIdSelectItemByMFCName(null, " AND IsSelection = 1", "МФЦ Люберцы", start, end, new List<long> { _r1 }).ToArray());
            Assert.Empty(_register.GetIdSelectItemByMFCName(null, null, "МФЦ Люберцы", start.AddMonths(1), end.AddMonths(1), null));
        }

        [Fact]
        public void StatementViews_ByPguIdAndLastStatusCode()
        {
            IEPGUStatementViewDAO dao = _register;
            // S-2 gets status 4 dated now, unlike the January 2024 seed statuses.
            Status("S-2", 4, DateTime.Now);
            Insert("EPGUCertificateIssueStatementSet", "Id, PguId, EPGUServiceType_Id, StatementDate", 8L, "S-2", 4L, DateTime.Now);

            // C-1's last status is 7, whose type carries code 1060; its service type 2 is in group
            // 2.
            var statement = dao.GetByPguId("C-1");
            Assert.Equal(2, statement.ServiceGroup);
            Assert.Equal(1060, statement.Code);
            // Statements whose status type has code 1040, status 1 here, include X-1 of region 77,
            // so this lookup does not filter by region.
            Assert.Equal(new[] { "R-1", "X-1" }, dao.GetEPGUStatementViewsByStatusCode(1040).Select(x => x.PguId).ToArray());
            // Code, reason and prefix all match for status types 4 and 7, giving C-1, S-1 and S-2.
            Assert.Equal(new[] { "C-1", "S-1", "S-2" }, dao.GetEPGUStatementViewsByStatusCode(1060, 1, "C").Select(x => x.PguId).ToArray());
            // Without the prefix nothing matches, since both 1060 types have prefix "C".
            Assert.Empty(dao.GetEPGUStatementViewsByStatusCode(1060, 1));
            // Only S-2, whose status is dated now rather than in January 2024, is returned.
            Assert.Equal(new[] { "S-2" }, dao.GetEPGUStatementViewsByStatusCodeAndDate(1060, 1, "C").Select(x => x.PguId).ToArray());
        }
    }
}
