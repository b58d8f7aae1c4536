/*
 * Checks the EPGU personal-account DAOs against rows seeded in the constructor: status types, two
 * inspectorates, two inspectors and six statements of four kinds, all dated Day. The car account
 * DAO covers registrations and checkups together, while the certificate and attraction DAOs are
 * checked on their own statements. Each expected set follows from a statement's status,
 * LeftImplementationPeriod, inspectorate code and responsible inspector, traced at the seeding
 * lines. One test reassigns responsibility, saves and rereads the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Личные кабинеты: заявления на регистрацию ТС и технический осмотр, удостоверения и аттракционы
    /// </summary>
    public class AccountTests : DatabaseTest
    {
        /// <summary>
        /// Statements and statuses are all dated Day, and the queries pass Day as both ends of the
        /// period, so every seeded row falls inside it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 1, 10);
        private readonly EPGUAccountCarStatementViewWebDAO _cars;
        /// <summary>
        /// Built in memory with only Id and Inspectorate_Id set, matching seeded inspector 5 and
        /// inspectorate 1 (code 12).
        /// </summary>
        private readonly Inspector _inspector = new Inspector { Id = 5, Inspectorate_Id = 1 };

        public AccountTests()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация'), (2, 'Техосмотр'), (4, 'Удостоверения'), (11, 'Аттракционы')");
            ServiceType(1, "CarRegistrationMain", 50, 1);
            ServiceType(2, "CarCheckup", 50, 2);
            ServiceType(4, "CertificateIssueNew", 50, 4);
            ServiceType(11, "Attraction", 50, 11);
            StatusType(1, "Принято", 1040);
            StatusType(2, "Сканирование", 1050);
            StatusType(3, "Закрыто", 1090);
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code) VALUES (1, 12), (2, 13)");
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorSet (Id, FullName, Inspectorate_Id) VALUES (5, 'Иванов', 1), (6, 'Петров', 1)");
            _unitOfWork.ExecuteCommand("INSERT INTO RoleSet (Id, Name) VALUES (1, 'Инспектор')");
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorRoleSet (Inspector_Id, Role_Id) VALUES (5, 1)");
            // After the PGU id come service type, status id, responsible inspector,
            // LeftImplementationPeriod and inspectorate code; status ids 1 to 3 carry codes 1040,
            // 1050 and 1090.
            Statement("EPGUCarRegistrationStatementSet", 1, "R-1", 1, 2, 5, -1, 12);
            Statement("EPGUCarRegistrationStatementSet", 2, "R-2", 1, 1, null, 0, 12);
            Statement("EPGUCarCheckupStatementSet", 3, "C-1", 2, 3, 6, 1, 12);
            Statement("EPGUCarRegistrationStatementSet", 4, "R-3", 1, 2, 6, 5, 13);
            Statement("EPGUCertificateIssueStatementSet", 5, "S-1", 4, 2, null, 3, 12);
            Statement("EPGUAttractionStatementSet", 6, "A-1", 11, 1, null, 3, 12);
            _cars = new EPGUAccountCarStatementViewWebDAO(_unitOfWork);
        }

        /// <summary>
        /// Passes the row to Insert with Day as StatementDate, then calls Status with the PGU id,
        /// the status id and Day.
        /// </summary>
        private void Statement(string table, long id, string pguId, long serviceType, long status, long? responsible, decimal left, int inspectorate)
        {
            Insert(table, "Id, PguId, EPGUServiceType_Id, ResponsibleInspector_Id, LeftImplementationPeriod, Inspectorate, StatementDate", id, pguId, serviceType, responsible, left, inspectorate, Day);
            Status(pguId, status, Day);
        }

        /// <summary>
        /// Reads the car account with paging arguments 0 and 10, ordered by PguId for the period
        /// Day to Day, and reduces the rows to PGU ids so the assertions compare ordered arrays.
        /// </summary>
        private string[] Account(EPGUAccountStatementStatusTypeEnum state, long? inspectorate = null, bool? onlyMine = null, List<long> delegated = null)
        {
            int count;
            return _cars.GetForAccount(0, 10, "PguId", null, Day, Day, inspectorate, onlyMine, _inspector, null, null, EPGUAccountTypeEnum.CarRegistration, state, delegated, out count)
                .Select(x => x.PguId).ToArray();
        }

        [Fact]
        public void CarAccount_ByStateInspectorateAndOwnStatements()
        {
            Assert.Equal(new[] { "C-1", "R-1", "R-2", "R-3" }, Account(EPGUAccountStatementStatusTypeEnum.All));
            Assert.Equal(new[] { "R-2" }, Account(EPGUAccountStatementStatusTypeEnum.InWork_New));
            Assert.Equal(new[] { "R-1", "R-3" }, Account(EPGUAccountStatementStatusTypeEnum.InWork_Scan));
            Assert.Equal(new[] { "C-1" }, Account(EPGUAccountStatementStatusTypeEnum.Closed));
            // Here the deadline states follow LeftImplementationPeriod: -1 gives R-1 as overdue, 0
            // gives R-2 as due today, and 1 gives C-1 as due tomorrow, even though C-1 is closed.
            Assert.Equal(new[] { "R-1" }, Account(EPGUAccountStatementStatusTypeEnum.InWork_Overdue));
            Assert.Equal(new[] { "R-2" }, Account(EPGUAccountStatementStatusTypeEnum.InWork_DeadlineToday));
            Assert.Equal(new[] { "C-1" }, Account(EPGUAccountStatementStatusTypeEnum.InWork_DeadlineTomorrow));
            // The filter takes an inspectorate id, while statements hold a code: id 2 has code 13,
            // which only R-3 carries.
            Assert.Equal(new[] { "R-3" }, Account(EPGUAccountStatementStatusTypeEnum.All, inspectorate: 2));
            Assert.Equal(new[] { "R-1" }, Account(EPGUAccountStatementStatusTypeEnum.All, onlyMine: true));
            // Inspector 5 is responsible for R-1; delegating inspector 6 adds C-1 and R-3, while
            // R-2, which has no responsible inspector, stays out.
            Assert.Equal(new[] { "C-1", "R-1", "R-3" }, Account(EPGUAccountStatementStatusTypeEnum.All, onlyMine: true, delegated: new List<long> { 6 }));
            // These assertions expect the query to have filled _inspector's role and inspectorate
            // from the seeded rows.
            Assert.Equal("Инспектор", _inspector.InspectorRole.Single().Role.Name);
            Assert.Equal(12, _inspector.Inspectorate.Code);
        }

        [Fact]
        public void CarAccount_SelectionPageAndSelectedIds()
        {
            int count;
            var page = _cars.GetForAccount(1, 2, "PguId", " AND Code <> 1040", null, null, null, null, _inspector, new List<long> { 3 }, null,
                EPGUAccountTypeEnum.CarRegistration, EPGUAccountStatementStatusTypeEnum.All, null, out count);

            // With no period, all four car statements qualify; the Code condition drops R-2 (code
            // 1040), leaving C-1, R-1 and R-3, and the page is the two rows after C-1.
            Assert.Equal(3, count);
            Assert.Equal(new[] { "R-1", "R-3" }, page.Select(x => x.PguId).ToArray());
            // The extra condition v.Id = 3 leaves only C-1.
            Assert.Equal(new long[] { 3 }, _cars.GetIdSelectItem(Day, Day, null, null, EPGUAccountTypeEnum.CarRegistration, EPGUAccountStatementStatusTypeEnum.All, _inspector,
                new List<long> { 3 }, " AND v.Id = 3", null).ToArray());
        }

        [Fact]
        public void CarAccount_CountsByStateAndOverdue()
        {
            var counts = _cars.GetCountsStatements(Day, Day, null, null, _inspector, null);
            var overdue = _cars.GetOverdueStatementsCounts(Day, Day, null, null, _inspector, null);

            Assert.Equal(4, counts[EPGUAccountStatementStatusTypeEnum.All]);
            Assert.Equal(1, counts[EPGUAccountStatementStatusTypeEnum.InWork_New]);
            Assert.Equal(2, counts[EPGUAccountStatementStatusTypeEnum.InWork_Scan]);
            Assert.Equal(1, counts[EPGUAccountStatementStatusTypeEnum.Closed]);
            // A state with no statements is still expected as a key with a count of 0.
            Assert.Equal(0, counts[EPGUAccountStatementStatusTypeEnum.InWork_TransferHand]);
            Assert.Equal(new int?[] { 1, 1, 1 }, new[] { overdue.Overdue, overdue.DeadlineToday, overdue.DeadlineTomarrow });
        }

        [Fact]
        public void Responsible_StatementsOfIdsAndSetting()
        {
            // These are statement ids: 1 and 2 give R-1 and R-2, and id 3, a checkup, comes only
            // through the second call.
            var registrations = _cars.GetRegistrationStatementsForResponsible(new List<long> { 1, 2, 3 });
            var checkups = _cars.GetCheckupStatementsForResponsible(new List<long> { 3 });

            _cars.SetResponsible(6, registrations.Concat(checkups).ToList());
            _unitOfWork.SaveChanges();

            Assert.Empty(_cars.GetRegistrationStatementsForResponsible(null));
            Assert.Equal(new long?[] { 6, 6, 6 }, _unitOfWork.ExecuteQuery<long?>("SELECT ResponsibleInspector_Id FROM vwEPGUStatement WHERE PguId IN ('R-1', 'R-2', 'C-1')").ToArray());
            // Ids 5 and 6 are the statement ids of S-1 and A-1.
            Assert.Single(new EPGUAccountCertificateStatementViewWebDAO(_unitOfWork).GetStatementsForResponsible(new List<long> { 5 }));
            Assert.Single(new EPGUAccountAttractionStatementViewWebDAO(_unitOfWork).GetStatementsForResponsible(new List<long> { 6 }));
        }

        [Fact]
        public void CertificateAndAttractionAccounts()
        {
            int count;
            var certificates = new EPGUAccountCertificateStatementViewWebDAO(_unitOfWork).GetForAccount(0, 10, "PguId", null, Day, Day, null, null, _inspector, null, null,
                EPGUAccountTypeEnum.CertificateIssue, EPGUAccountStatementStatusTypeEnum.InWork_New, null, out count);
            // Built on a new UnitOfWork, so these counts rely on the seeded rows being readable
            // outside _unitOfWork.
            var attractions = new EPGUAccountAttractionStatementViewWebDAO(new UnitOfWork()).GetCountsStatements(Day, Day, null, null, _inspector, null);

            // S-1 has status code 1050, which the car account counts as InWork_Scan, yet the
            // certificate account lists it as InWork_New.
            Assert.Equal(new[] { "S-1" }, certificates.Select(x => x.PguId).ToArray());
            Assert.Equal(1, attractions[EPGUAccountStatementStatusTypeEnum.InWork_New]);
            Assert.Equal(0, attractions[EPGUAccountStatementStatusTypeEnum.InWork_Scan]);
        }
    }
}
