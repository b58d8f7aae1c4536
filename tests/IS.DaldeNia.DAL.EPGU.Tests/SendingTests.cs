/*
 * Tests the choice of manually entered statements to send to the portal and the lookups over
 * sent-statement records. The constructor, run before each test, seeds a DbVersionSet row with
 * region 50, four service groups and three service types, the third under 77. The Statement and
 * Sent helpers insert rows whose defaults make a statement a send candidate, so each case changes
 * one value and shows its effect on the result.
 */
using System;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Отправка на портал заявлений, внесённых вручную, и реестр отправленных
    /// </summary>
    public class SendingTests : DatabaseTest
    {
        /// <summary>
        /// Default StatementDate and CreateDate, and the lower bound passed to
        /// PrepareStatementListForSend.
        /// </summary>
        private static readonly DateTime From = new DateTime(2024, 1, 1);

        public SendingTests()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO DbVersionSet (Id, RegionCode) VALUES (1, 50)");
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация'), (2, 'Техосмотр'), (4, 'Удостоверения'), (11, 'Аттракционы')");
            ServiceType(1, "CarRegistrationMain", 50, 1);
            ServiceType(2, "CarCheckup", 50, 2);
            ServiceType(3, "CertificateIssueNew", 77, 4);
        }

        /// <summary>
        /// Returns the new row's id so a sent record can point to it; defaults give a manual
        /// statement with last status 7 dated From.
        /// </summary>
        private long Statement(string table, string pguId, bool notFromPortal = true, long? lastStatus = 7, DateTime? date = null, long serviceType = 1)
        {
            return Insert(table, "PguId, NotFromPortal, LastEPGUStatementStatus_Id, StatementDate, EPGUServiceType_Id", pguId, notFromPortal, lastStatus, date ?? From, serviceType);
        }

        /// <summary>
        /// The stored lastStatus is compared with the statement's own, as R-7 shows.
        /// </summary>
        private long Sent(long statement, long serviceGroup, string status, long? lastStatus = 7, long? smevQuestion = null)
        {
            return Insert("EPGUSentStatementSet", "Statement_Id, EPGUServiceGroup_Id, SendStatus, LastEPGUStatementStatus_Id, SMEVQuestion_Id, CreateDate", statement, serviceGroup, status, lastStatus, smevQuestion, From);
        }

        [Fact]
        public void PrepareStatementListForSend_NewFailedAndChangedManualStatements()
        {
            const string registrations = "EPGUCarRegistrationStatementSet";
            Statement(registrations, "R-1");
            Statement(registrations, "R-2", notFromPortal: false);
            Statement(registrations, "R-3", lastStatus: null);
            Statement(registrations, "R-4", date: From.AddDays(-1));
            Sent(Statement(registrations, "R-5"), 1, "ERROR");
            Sent(Statement(registrations, "R-6"), 1, "ACCEPTED");
            Sent(Statement(registrations, "R-7"), 1, "ACCEPTED", lastStatus: 6);
            var checkup = Statement("EPGUCarCheckupStatementSet", "C-1", serviceType: 2);
            // Neither sent row matches C-1: one points to another statement id, the other to group
            // 4 while C-1's type is in group 2, so C-1 counts as never sent.
            Sent(checkup + 100, 2, "ACCEPTED");
            Sent(checkup, 4, "ACCEPTED");
            // S-1 uses type 3, registered under 77 rather than 50, and is absent from the expected
            // list.
            Statement("EPGUCertificateIssueStatementSet", "S-1", serviceType: 3);
            IEPGUSentStatementDAO dao = new EPGUSentStatementDAO(_unitOfWork);

            var list = dao.PrepareStatementListForSend(From);

            // R-1 was never sent, R-5's send failed and R-7 was accepted under status 6 but now
            // has 7; R-2 (from the portal), R-3 (no status), R-4 (before From) and R-6 (accepted
            // with the same status) are skipped.
            Assert.Equal(new[] { "R-1", "R-5", "R-7", "C-1" }, list.Select(x => ((dynamic)x.Statement).PguId as string).ToArray());
            // Each entry carries its matching sent record, or null for a statement never sent.
            Assert.Equal("ERROR", list[1].SentStatement.SendStatus);
            Assert.Null(list[0].SentStatement);
        }

        [Fact]
        public void SentStatements_ByIdsSmevQuestionAndRegister()
        {
            var first = Sent(Statement("EPGUCarRegistrationStatementSet", "R-1"), 1, "SENT", smevQuestion: 40);
            var second = Sent(Statement("EPGUCarCheckupStatementSet", "C-1", serviceType: 2), 2, "ERROR");
            IEPGUSentStatementDAO dao = new EPGUSentStatementDAO(_unitOfWork);

            Assert.Equal(new[] { first }, Ids(dao.GetBySmevQuestionId(40)));
            // Id 99 matches nothing and is dropped without error.
            Assert.Equal(new[] { first, second }, Ids(dao.GetListByIds(new System.Collections.Generic.List<long> { first, second, 99 })));
            Assert.Equal("ERROR", dao.GetById(second).SendStatus);
            // A record made through Create gets its id once SaveChanges runs and is then found
            // alongside the two seeded ones.
            var created = dao.Create();
            created.SendStatus = "SENT";
            _unitOfWork.SaveChanges();
            Assert.Equal(3, new EPGUSentStatementDAO(_unitOfWork).GetListByIds(new System.Collections.Generic.List<long> { created.Id, first, second }).Count);

            var register = new EPGUSentStatementViewDAO(_unitOfWork);
            // Both sends fall on From, so a From-to-From range returns them, while a start one day
            // later with no end returns none.
            Assert.Equal(new[] { "R-1", "C-1" }, register.GetAll(From, From).Select(x => x.PguId).ToArray());
            Assert.Empty(register.GetAll(From.AddDays(1), null));
            Assert.Equal(new[] { "R-1", "C-1" }, new EPGUSentStatementWebDAO(_unitOfWork).GetAll(new RegisterQueryParam { StartDate = From, EndDate = From }).Select(x => x.PguId).ToArray());
        }
    }
}
