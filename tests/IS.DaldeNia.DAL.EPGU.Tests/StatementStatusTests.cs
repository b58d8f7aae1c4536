/*
 * Covers the status history of a statement keyed by PguId. It tests creating and finding statuses,
 * completion and failure notes, moving or deleting all of a statement's statuses, changing a
 * status date, and the rules for deleting a single status. Tests seed status types and statuses
 * with the StatusTypes, StatusType and Status helpers, act through EPGUStatementStatusDAO on the
 * shared unit of work, and check the results with SQL or through the status view DAO.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// История состояний заявления: создание, поиск, перенос, смена даты и удаление состояния
    /// </summary>
    public class StatementStatusTests : DatabaseTest
    {
        private readonly EPGUStatementStatusDAO _statuses;

        public StatementStatusTests()
        {
            _statuses = new EPGUStatementStatusDAO(_unitOfWork);
        }

        /// <summary>
        /// Returns the highest status Id stored for a PguId, which is the row the test has just
        /// added, so later steps can address that status.
        /// </summary>
        private long LastStatusId(string pguId)
        {
            return _unitOfWork.ExecuteQuery<long>("SELECT MAX(Id) FROM EPGUStatementStatusSet WHERE Object_Id = {0}", pguId).Single();
        }

        [Fact]
        public void CreateStatus_ThenFoundByPguIdCodeAndPackage()
        {
            StatusTypes(1, 7);
            Status("P-1", 1, new DateTime(2024, 1, 2, 9, 0, 0));
            // P-2 gets a code 1 status with package PK-2 through raw SQL instead of the helper.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUStatementStatusSet (Object_Id, StatusCode, StatusChangeDate, PackageId) VALUES ('P-2', 1, '2024-01-01T00:00:00.000', 'PK-2')");

            // CreateStatus takes the PguId, change date, status code and note; no SaveChanges
            // follows, and the checks below read through a separate unit of work.
            var created = _statuses.CreateStatus("P-1", new DateTime(2024, 1, 2, 9, 30, 0), 7, "принято");

            using (var unitOfWork = new UnitOfWork())
            {
                var statuses = new EPGUStatementStatusDAO(unitOfWork);
                var last = statuses.GetLastByPguId("P-1");
                Assert.Equal(created.Id, last.Id);
                // A status made by CreateStatus is expected to be marked as sent.
                Assert.True(last.IsSended);
                Assert.Equal("принято", last.Note);
                Assert.Equal(created.Id, statuses.GetByPguId("P-1").Id);
                // P-1 now has two statuses: code 1 from the helper and the created code 7.
                Assert.Equal(2, statuses.GetListStatusesByPguId("P-1").Count);
                // GetStatusForEpgu finds a PguId's status with the given code and returns null
                // when that PguId has no such status.
                Assert.Equal(1, statuses.GetStatusForEpgu("P-1", 1).StatusCode);
                Assert.Null(statuses.GetStatusForEpgu("P-2", 7));
                Assert.Equal("P-2", statuses.GetByPackageId("PK-2").Object_Id);
            }
        }

        [Fact]
        public void Complete_AndFailureNote_ByStatusCode()
        {
            StatusTypes(1, 31, 441);
            Status("P-1", 1, new DateTime(2024, 1, 1));
            Status("P-1", 31, new DateTime(2024, 1, 2));
            Status("P-2", 441, new DateTime(2024, 1, 2), "нет документов");

            // P-1, ending with code 31, counts as complete; P-2, with only code 441, does not.
            Assert.True(_statuses.CheckByPguIdСomplete("P-1"));
            Assert.False(_statuses.CheckByPguIdСomplete("P-2"));
            // The failure note is the note of the 441 status; a statement without one gets an
            // empty string rather than null.
            Assert.Equal("нет документов", _statuses.GetNoteStatusfFailure("P-2"));
            Assert.Equal(string.Empty, _statuses.GetNoteStatusfFailure("P-1"));
        }

        [Fact]
        public void NewPguId_MovesStatuses_DeleteByPguId_RemovesThem()
        {
            StatusTypes(1);
            Status("P-1", 1, new DateTime(2024, 1, 1));
            Status("P-3", 1, new DateTime(2024, 1, 1));

            // P-1's status moves to P-2 and P-3's status is deleted, so a single row is left,
            // under P-2.
            _statuses.UpdateStatusForNewPguId("P-1", "P-2");
            _statuses.DeleteStatusByPguId("P-3");

            var pguIds = _unitOfWork.ExecuteQuery<string>("SELECT Object_Id FROM EPGUStatementStatusSet").ToList();
            Assert.Equal(new[] { "P-2" }, pguIds);
        }

        [Fact]
        public void ChangeDate_MustStayBetweenNeighbours()
        {
            StatusTypes(1, 7, 3);
            // Three statuses on 1, 3 and 5 January; the middle one is moved.
            Status("P-1", 1, new DateTime(2024, 1, 1));
            Status("P-1", 7, new DateTime(2024, 1, 3));
            var middle = LastStatusId("P-1");
            Status("P-1", 3, new DateTime(2024, 1, 5));
            IEPGUStatementStatusDAO dao = _statuses;

            // Moving the status to 1 January, equal to the previous status, is rejected, so the
            // new date must be strictly later; the message quotes the neighbour's date as
            // dd.MM.yyyy HH:mm.
            Assert.Contains("больше даты предыдущего статуса (01.01.2024 00:00)", dao.ChangeDate("P-1", middle, new DateTime(2024, 1, 1)));
            // 6 January is past the next status on 5 January and is rejected with that date in the
            // message.
            Assert.Contains("меньше даты следующего статуса (05.01.2024 00:00)", dao.ChangeDate("P-1", middle, new DateTime(2024, 1, 6)));
            // 4 January at 12:00 lies between the neighbours, so an empty string is returned and
            // the row takes the new date.
            Assert.Equal(string.Empty, dao.ChangeDate("P-1", middle, new DateTime(2024, 1, 4, 12, 0, 0)));

            var changed = _unitOfWork.ExecuteQuery<DateTime>("SELECT StatusChangeDate FROM EPGUStatementStatusSet WHERE Id = {0}", middle).Single();
            Assert.Equal(new DateTime(2024, 1, 4, 12, 0, 0), changed);
        }

        [Fact]
        public void DeleteStatus_LastAgreement_RestoresPreviousAndClearsDecisions()
        {
            StatusType(1, "Принято", 1040);
            StatusType(2, "На рассмотрении", 1050);
            StatusType(3, "Согласование", 1060, 1, "C");
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация')");
            ServiceType(102, "CarRegistrationMain", 76, 1);
            Status("P-1", 1, new DateTime(2024, 1, 1));
            Status("P-1", 2, new DateTime(2024, 1, 2));
            var previous = LastStatusId("P-1");
            Status("P-1", 3, new DateTime(2024, 1, 3));
            var agreement = LastStatusId("P-1");
            // The statement points at the agreement status as its last one and has a positive
            // decision and department chief agreement set; deleting that status is expected to
            // undo all three.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCarRegistrationStatementSet (PguId, EPGUServiceType_Id, LastEPGUStatementStatus_Id, PositiveDecision_Id, AgreementByDepartmentChief) VALUES ('P-1', 102, {0}, 5, 1)", agreement);

            // An empty string means the status was deleted.
            Assert.Equal(string.Empty, ((IEPGUStatementStatusDAO)_statuses).DeleteStatus("P-1", agreement));

            var statement = _unitOfWork.ExecuteQuery<DecisionRow>("SELECT LastEPGUStatementStatus_Id, PositiveDecision_Id, AgreementByDepartmentChief FROM EPGUCarRegistrationStatementSet").Single();
            // The statement's last status falls back to the 1050 status, and both decision fields
            // become null.
            Assert.Equal(previous, statement.LastEPGUStatementStatus_Id);
            Assert.Null(statement.PositiveDecision_Id);
            Assert.Null(statement.AgreementByDepartmentChief);
            // The previous status is active again and is now the newest row of P-1, so the
            // agreement row is gone.
            Assert.True(_unitOfWork.ExecuteQuery<bool>("SELECT IsActive FROM EPGUStatementStatusSet WHERE Id = {0}", previous).Single());
            Assert.Equal(previous, LastStatusId("P-1"));
        }

        [Fact]
        public void DeleteStatus_Refusals()
        {
            StatusType(1, "Принято", 1040);
            // Here code 1060 with reason 2 is the start of agreement, and 1060 with reason 1 is a
            // refusal that a later 1160 status with reason 1 lifts.
            StatusType(3, "Согласование", 1060, 2, "C");
            StatusType(4, "Отказ", 1060, 1);
            StatusType(5, "Отказ снят", 1160, 1);
            Status("P-1", 1, new DateTime(2024, 1, 1));
            var registered = LastStatusId("P-1");
            Status("P-1", 3, new DateTime(2024, 1, 2));
            var agreement = LastStatusId("P-1");
            Status("P-1", 4, new DateTime(2024, 1, 3));
            var refusal = LastStatusId("P-1");
            Status("P-1", 5, new DateTime(2024, 1, 4));

            // Each call returns a rule message instead of deleting: 1040 statuses are protected,
            // the agreement start has statuses after it, and the refusal is followed by its 1160.1
            // status.
            Assert.Equal("Запрещено удалять статусы с кодом 1040 и 1050", _statuses.DeleteStatus("P-1", registered));
            Assert.Equal("Нельзя удалять статус начала согласования до удаления статусов после него", _statuses.DeleteStatus("P-1", agreement));
            Assert.Equal("Нельзя удалять статус с кодом 1060.1 до удаления статуса 1160,1", _statuses.DeleteStatus("P-1", refusal));
            // All four statuses are still stored.
            Assert.Equal(4, _unitOfWork.ExecuteQuery<int>("SELECT COUNT(*) FROM EPGUStatementStatusSet").Single());
        }

        [Fact]
        public void DeleteStatus_StatementOfUnsetGroup_Throws()
        {
            StatusTypes(7);
            Status("P-9", 7, new DateTime(2024, 1, 1));

            // P-9 has a status but no statement row; the call throws Exception, and the message
            // sits in its InnerException.
            var error = Assert.Throws<Exception>(() => _statuses.DeleteStatus("P-9", LastStatusId("P-9")));

            Assert.Equal("Для данного типа заявлений не настроено удаление статуса!", error.InnerException.Message);
        }

        [Fact]
        public void History_All_OfPguId_Last_AndWithSearch()
        {
            StatusType(1, "Принято", 1040);
            StatusType(2, "На рассмотрении", 1050);
            Status("P-1", 1, new DateTime(2024, 1, 1));
            Status("P-1", 2, new DateTime(2024, 1, 2));
            Status("P-2", 1, new DateTime(2024, 1, 3));
            var dao = new EPGUStatementStatusViewWebDAO(_unitOfWork);
            int count;

            // GetAll lists statuses of every PguId newest first, on days 3, 2 and 1.
            Assert.Equal(new[] { 3, 2, 1 }, dao.GetAll().Select(x => x.StatusChangeDate.Day).ToArray());
            // StatusCode holds the value passed to Status, 2 then 1 with the newest first, while
            // GetLast exposes the type's code 1050 as Code.
            Assert.Equal(new long[] { 2, 1 }, dao.GetHistory("P-1").Select(x => x.StatusCode).ToArray());
            Assert.Equal(1050, dao.GetLast("P-1").Code);
            // A null PguId yields an empty history.
            Assert.Empty(dao.GetHistory(null));
            // Sort text and a raw SQL condition beginning with AND are passed in; only the 1040
            // status matches, and count reports 1.
            var found = dao.GetHistoryWithoutPaging("P-1", "StatusChangeDate DESC", " AND Code = 1040", out count);
            Assert.Equal(1, count);
            Assert.Equal(1040, found.Single().Code);
        }

        /// <summary>
        /// Receives the three statement columns from ExecuteQuery; all are nullable so the NULL
        /// values left after deletion can be read.
        /// </summary>
        private class DecisionRow
        {
            public long? LastEPGUStatementStatus_Id { get; set; }

            public long? PositiveDecision_Id { get; set; }

            public bool? AgreementByDepartmentChief { get; set; }
        }
    }
}
