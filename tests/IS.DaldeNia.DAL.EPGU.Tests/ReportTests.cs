/*
 * Checks the EPGU statement reports against one small fixed data set. The constructor, which xUnit
 * runs on a fresh instance before each test, seeds two service groups, four service types (the
 * fourth under 76), two status types, two inspectorates, one inspector, five statements, one
 * operation and three outgoing messages. Every statement is dated the same day as Begin, so a
 * Begin-to-Begin range covers all of them and the expected counts follow from codes, groups, flags
 * and region alone. Reports that depend on region read Current.RegionCode, which the constructor
 * sets to 50 and some tests change.
 */
using System;
using System.Linq;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Отчёты по заявлениям ЕПГУ над функциями fn… схемы
    /// </summary>
    public class ReportTests : DatabaseTest
    {
        /// <summary>
        /// Built over _unitOfWork after Current.RegionCode is set, and used by every test in the
        /// class.
        /// </summary>
        private readonly EPGUReportDAO _reports;

        public ReportTests()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация'), (4, 'Удостоверения')");
            ServiceType(1, "CarRegistrationMain", 50, 1, "Регистрация ТС");
            ServiceType(2, "CertificateIssueNew", 50, 4, "Выдача удостоверения");
            ServiceType(3, "CertificateIssueChange", 50, 4, "Замена удостоверения");
            ServiceType(4, "CarRegistrationMain", 76, 1, "Регистрация ТС (76)");
            StatusType(1, "Принято", orderNumber: 1);
            StatusType(3, "Выполнено", orderNumber: 2);
            // Statements refer to inspectorates by Code (12, 13), while some reports take the Id
            // (1, 2).
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (1, 12, 50), (2, 13, 50)");
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorSet (Id, FullName) VALUES (5, 'Иванов')");
            // R-2 is the only statement marked NotFromPortal and the only one at code 13; Y-1
            // alone uses type 4, the one under 76.
            Statement("EPGUCarRegistrationStatementSet", "R-1", 1, 12, false, 1, 5L);
            Statement("EPGUCarRegistrationStatementSet", "R-2", 1, 13, true, 3, 5L);
            Statement("EPGUCertificateIssueStatementSet", "S-1", 2, 12, false, 3, null);
            Statement("EPGUCertificateIssueStatementSet", "S-2", 3, 12, false, 1, null);
            Statement("EPGUCarRegistrationStatementSet", "Y-1", 4, 12, false, 1, null);
            // Operation 9 links to R-1 through its PguId.
            _unitOfWork.ExecuteCommand("INSERT INTO OperationSet (Id, EPGUStatement_Id) VALUES (9, 'R-1')");
            // S-1 and S-2 get SMEV question ids; R-1's message has none, which keeps it out of the
            // SMEV question report.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUTextMessageSet (PguId, IsOutMessage, MessageDate, SmevQuestion_Id) VALUES ('S-1', 1, '2024-01-01T10:00:00.000', 1), ('S-2', 1, '2024-01-01T10:00:00.000', 2), ('R-1', 1, '2024-01-01T10:00:00.000', NULL)");
            Current.RegionCode = 50;
            _reports = new EPGUReportDAO(_unitOfWork);
        }

        /// <summary>
        /// Inserts one statement row and a status row on the same day; Insert receives the column
        /// list and the values in matching order.
        /// </summary>
        private void Statement(string table, string pguId, long serviceType, int inspectorate, bool notFromPortal, long status, long? responsible)
        {
            Insert(table, "PguId, EPGUServiceType_Id, Inspectorate, NotFromPortal, StatementDate, ResponsibleInspector_Id", pguId, serviceType, inspectorate, notFromPortal, new DateTime(2024, 1, 1), responsible);
            Status(pguId, status, new DateTime(2024, 1, 1));
        }

        /// <summary>
        /// Matches every statement's date, so a range from Begin to Begin includes all fixture
        /// statements.
        /// </summary>
        private static readonly DateTime Begin = new DateTime(2024, 1, 1);

        [Fact]
        public void ByType_AndByInspectorate_FromPortalOrHandAdded()
        {
            // Counts per type name: R-1 and R-2 give Регистрация ТС:2, while Y-1 is not counted,
            // since its type is the one under 76.
            Assert.Equal(new[] { "Выдача удостоверения:1", "Замена удостоверения:1", "Регистрация ТС:2" },
                _reports.ReportEpguStatementByType(null, Begin, Begin, true, true, 50).Select(x => x.Name + ":" + x.Count).ToArray());
            // Filtering on code 12 removes R-2, which sits at 13.
            Assert.Equal(new[] { "Выдача удостоверения:1", "Замена удостоверения:1", "Регистрация ТС:1" },
                _reports.ReportEpguStatementByType(12, Begin, Begin, false, true, 50).Select(x => x.Name + ":" + x.Count).ToArray());
            // Starting a day after every statement, with no end date, finds nothing.
            Assert.Empty(_reports.ReportEpguStatementByType(null, Begin.AddDays(1), null, true, true, 50));

            // The report is expected to be empty when the three later flags are all false and no
            // group id is given.
            Assert.Empty(_reports.ReportEpguStatementByInspectorate(null, Begin, Begin, true, true, false, false, false, null));
            Assert.Equal(new[] { "12:2", "13:1" }, _reports.ReportEpguStatementByInspectorate(null, Begin, Begin, true, true, true, false, true, null).Select(x => x.Code + ":" + x.Count).ToArray());
            Current.RegionCode = 76;
            // After Current.RegionCode switches to 76, group 1 finds only Y-1 at code 12, and
            // group 4 below finds nothing because type 4 is in group 1.
            Assert.Equal(new[] { "12:1" }, _reports.ReportEpguStatementByInspectorate(null, Begin, Begin, true, true, false, false, false, 1).Select(x => x.Code + ":" + x.Count).ToArray());
            Assert.Empty(_reports.ReportEpguStatementByInspectorate(null, Begin, Begin, true, true, false, false, false, 4));
        }

        [Fact]
        public void Moscow_ByInspectorateInspectorTypeAndStatus_QueryAndRows()
        {
            // The query text shows null filters written as NULL and booleans as 1 or 0, with rows
            // ordered by Code.
            Assert.Equal("SELECT * FROM dbo.fnReportEpguStatementByInspectorateMoscow (50, NULL, NULL, NULL, 1, 0, 4) ORDER BY Code",
                _reports.ReportEpguStatementByInspectorateMoscowQuery(50, null, null, null, true, false, 4));
            // Group 4 holds types 2 and 3, so S-1 and S-2, both at code 12, give 12:2.
            Assert.Equal(new[] { "12:2" }, _reports.ReportEpguStatementByInspectorateMoscow(null, Begin, Begin, true, true, 4).Select(x => x.Code + ":" + x.Count).ToArray());
            // Inspector 5 is responsible for both R-1 and R-2.
            Assert.Equal(new[] { "Иванов:2" }, _reports.ReportEpguStatementByInspectorMoscow(null, Begin, Begin, true, true, null).Select(x => x.Name + ":" + x.Count).ToArray());
            Assert.Equal(new[] { "Регистрация ТС:1" }, _reports.ReportEpguStatementByTypeMoscow(null, Begin, Begin, true, false, null).Select(x => x.ServiceTypeName + ":" + x.Count).ToArray());
            // Rows follow type name, then status OrderNumber: Принято (1) precedes Выполнено (2),
            // the reverse of alphabetical order.
            Assert.Equal(new[] { "Выдача удостоверения/Выполнено", "Замена удостоверения/Принято", "Регистрация ТС/Принято", "Регистрация ТС/Выполнено" },
                _reports.ReportEpguStatementByStatusMoscow(null, Begin, Begin, true, true, null).Select(x => x.ServiceTypeName + "/" + x.StatusName).ToArray());
        }

        [Fact]
        public void SmevQuestions_Region76_AndOperations50()
        {
            // Inspectorate Id 1 has code 12, where S-1 and S-2 each have a message with a SMEV
            // question; Id 2 (code 13) has none.
            Assert.Equal(new[] { "Выдача удостоверения:1", "Замена удостоверения:1" }, _reports.ReportEpguSmevQuestion(1, Begin, Begin).Select(x => x.ServiceCodeName + ":" + x.Count).ToArray());
            Assert.Empty(_reports.ReportEpguSmevQuestion(2, Begin, Begin));
            // Only Y-1, the statement of type 4, comes back for code 12, though R-1, S-1 and S-2
            // share that code.
            Assert.Equal("Регистрация ТС (76)", _reports.ReportEpguStatement76(12, Begin, Begin).Single().ServiceTypeName);
            var operation = _reports.ReportOperationStatement50(1, Begin, Begin).Single();
            Assert.Equal(9, operation.Operation_Id);
            Assert.Equal("R-1", operation.PguId);
        }

        [Fact]
        public void SmevQuestionsAndOperations_SameCodeInAnotherRegion_CountedOnceInOwnRegion()
        {
            // Inspectorate 3 reuses code 12 under region 76, checking that the shared code neither
            // doubles the counts nor lets Id 3 pick up the region-50 statements.
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (3, 12, 76)");
            Assert.Equal(new[] { "Выдача удостоверения:1", "Замена удостоверения:1" }, _reports.ReportEpguSmevQuestion(null, Begin, Begin).Select(x => x.ServiceCodeName + ":" + x.Count).ToArray());
            Assert.Empty(_reports.ReportEpguSmevQuestion(3, Begin, Begin));
            Assert.Equal("R-1", _reports.ReportOperationStatement50(null, Begin, Begin).Single().PguId);
            Assert.Empty(_reports.ReportOperationStatement50(3, Begin, Begin));
        }
    }
}
