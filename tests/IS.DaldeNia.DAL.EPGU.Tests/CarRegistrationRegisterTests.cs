/*
 * Checks the register of vehicle registration statements. It covers which statements GetAll and
 * Get show for the current region, for the user's inspectorate and its portal code mapping, and
 * for dates and remaining period. It also covers lookups by status, by id and by case number in
 * the report, and deletion in regions 50 and 76. The constructor registers service types 501 for
 * region 50 and 771 for region 77, statuses 1, 3 and 10, and inspectorates 1 to 3 with codes 12 to
 * 14 in region 50. It then sets the current region to 50. In region 50 a delete sends status 4 to
 * the portal service named in option 107 and marks the statement with status 10; when that call
 * fails, nothing is marked.
 */
using System;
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
    /// Реестр заявлений на регистрацию ТС: отбор по региону и инспекциям пользователя, по датам и состояниям, удаление, отчёт
    /// </summary>
    public class CarRegistrationRegisterTests : DatabaseTest
    {
        private readonly EPGUCarRegistrationStatementViewDAO _register;

        public CarRegistrationRegisterTests()
        {
            ServiceType(501, "CarRegistrationMain", 50);
            ServiceType(771, "CarRegistrationMain", 77);
            StatusTypes(1, 3, 10);
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (1, 12, 50), (2, 13, 50), (3, 14, 50)");
            _register = new EPGUCarRegistrationStatementViewDAO(_unitOfWork);
            // Region 50 matches service type 501; statements of type 771 belong to region 77 and
            // stay out of the register.
            Current.RegionCode = 50;
        }

        /// <summary>
        /// Creates a statement with Delo "D-" plus the portal number and records the given status
        /// on the same date.
        /// </summary>
        private long Statement(string pguId, DateTime date, long status, bool notFromPortal = false, int? inspectorate = 12, int? createdInspectorate = null,
            decimal? leftImplementationPeriod = null, long serviceType = 501)
        {
            var id = CarRegistration(pguId, date, serviceType, notFromPortal, inspectorate, createdInspectorate, leftImplementationPeriod: leftImplementationPeriod, delo: "D-" + pguId);
            Status(pguId, status, date);
            return id;
        }

        private static string[] PguIds(System.Collections.Generic.IEnumerable<EPGUCarRegistrationStatementView> statements)
        {
            return statements.Select(x => x.PguId).ToArray();
        }

        [Fact]
        public void GetAll_OfRegionAndUserInspectorates_NewestFirst_WithoutDeleted()
        {
            Statement("P-1", new DateTime(2024, 1, 1), 1);
            Statement("P-2", new DateTime(2024, 1, 2), 1, inspectorate: 13);
            Statement("P-3", new DateTime(2024, 1, 3), 1, inspectorate: 14);
            Statement("P-4", new DateTime(2024, 1, 4), 1, notFromPortal: true, inspectorate: 99, createdInspectorate: 12);
            Statement("P-5", new DateTime(2024, 1, 5), 10);
            Statement("P-6", new DateTime(2024, 1, 6), 1, serviceType: 771);
            // Inspectorate 1 is mapped to portal codes 12 and 13, inspectorate 2 to 14, and
            // inspectorate 3 to none.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUInspectorateMappingSet (Inspectorate_Id, InspectorateCode) VALUES (1, 12), (1, 13), (2, 14)");

            // Results come newest first. P-5 is hidden by status 10 and P-6 by belonging to region
            // 77.
            Assert.Equal(new[] { "P-4", "P-3", "P-2", "P-1" }, PguIds(_register.GetAll()));

            Current.InspectorateCode = 12;
            Current.Inspectorate_Id = 1;
            // Inspectorate 1 sees its mapped codes 12 and 13. P-4, a paper statement with
            // inspectorate 99, shows up through its created inspectorate 12.
            Assert.Equal(new[] { "P-4", "P-2", "P-1" }, PguIds(_register.GetAll()));

            Current.Inspectorate_Id = 3;
            // Inspectorate 3 has no mapping, so the user's code 12 alone selects P-1, and P-4
            // again comes in through its created inspectorate.
            Assert.Equal(new[] { "P-4", "P-1" }, PguIds(_register.GetAll()));
        }

        [Fact]
        public void Get_ByDatesAndMissedDays()
        {
            Statement("P-1", new DateTime(2024, 1, 1), 1, leftImplementationPeriod: 5);
            Statement("P-2", new DateTime(2024, 1, 10), 1, leftImplementationPeriod: -2);
            Statement("P-3", new DateTime(2024, 1, 20), 1);

            // A limit of 0 applies no period filter, so all three come back newest first.
            Assert.Equal(new[] { "P-3", "P-2", "P-1" }, PguIds(_register.Get(null, null, 0M)));
            // Only P-2, dated 10 January, falls between 5 and 15 January.
            Assert.Equal(new[] { "P-2" }, PguIds(_register.Get(new DateTime(2024, 1, 5), new DateTime(2024, 1, 15), 0M)));
            // A limit of 1 drops P-1 with 5 left, keeps P-2 with -2, and keeps P-3 whose period is
            // null.
            Assert.Equal(new[] { "P-3", "P-2" }, PguIds(_register.Get(null, null, 1M)));
        }

        [Fact]
        public void ByStatus_FromPortalOfLastThreeMonths()
        {
            Statement("P-1", DateTime.Now.AddDays(-3), 1);
            Statement("P-2", DateTime.Now.AddDays(-2), 3);
            Statement("P-3", DateTime.Now.AddDays(-1), 1, notFromPortal: true);
            Statement("P-4", DateTime.Now.AddMonths(-4), 1);

            // GetByStatus returns portal numbers and leaves out statements whose status is in the
            // list; P-2, at status 3, is the only one not at 1.
            Assert.Equal(new[] { "P-2" }, _register.GetByStatus("1, 10", 50).ToArray());
            // Of the three statements at status 1, only P-1 is returned: P-3 was not filed through
            // the portal, and P-4 is four months old.
            Assert.Equal(new[] { "P-1" }, PguIds(_register.GetEPGUCarRegistrationStatementByStatus("1")));
        }

        [Fact]
        public void ById_OfRegion_WithItsDocuments()
        {
            var id = Statement("P-1", new DateTime(2024, 1, 1), 1);
            var other = Statement("P-2", new DateTime(2024, 1, 1), 1, serviceType: 771);
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUOwnershipDocumentSet (EPGUCarRegistrationStatement_Id, OwnershipDocumentType) VALUES ({0}, 2), ({0}, 1), ({1}, 1)", id, other);
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUAggregateDocumentSet (EPGUCarRegistrationStatement_Id, AggregateDocumentType) VALUES ({0}, 1)", id);

            Assert.Equal("P-1", ((IEPGUCarRegistrationStatementViewDAO)_register).GetById(id).PguId);
            // A statement of another region cannot be loaded by id; GetById throws
            // InvalidOperationException instead.
            Assert.Throws<InvalidOperationException>(() => _register.GetById(other));
            var documents = _register.GetOwnershipDocuments(id).Cast<EPGUOwnershipDocument>().ToArray();
            Assert.Equal(2, documents.Length);
            Assert.All(documents, x => Assert.Equal(id, x.EPGUCarRegistrationStatement_Id));
            Assert.Single(_register.GetAggregateDocuments(id));
        }

        [Fact]
        public void Delete_InRegion50_SendsStatusToPgu50_RemovesDocumentsAndMarksDeleted()
        {
            using (var service = new PguSendService50())
            {
                // Option 107 is set to the Uri of the service opened in this using block, so the
                // delete sends its status there.
                Option(107, service.Uri);
                // Files a claim with the service first, so the statement's portal number, "*" plus
                // the returned number, is known to it.
                var number = new PguAgent().SendStatement(true, DateTime.Now, null, "Иван", "Петров", null, null, null, null, "123", null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, 21, null, "4510 123456", null, null, "CarRegistrationMain");
                var id = Statement("*" + number, new DateTime(2024, 1, 1), 1);
                _unitOfWork.ExecuteCommand("INSERT INTO EPGUOwnershipDocumentSet (EPGUCarRegistrationStatement_Id) VALUES ({0})", id);
                var document = _unitOfWork.ExecuteQuery<long>("SELECT MAX(Id) FROM EPGUOwnershipDocumentSet").Single();
                _unitOfWork.ExecuteCommand("INSERT INTO EPGUPhotocopySet (Object_Id, ObjectType) VALUES ({0}, 'EPGUCarRegistrationStatementOwnershipDocument'), ({1}, 'EPGUCarRegistrationStatementPsm'), ({1}, 'EPGUCarRegistrationStatementOther')", document, id);
                Current.Inspector = new Inspector { Id = 5, FullName = "Иванов И. И." };

                _register.DeleteAndCommit(_register.GetById(id));

                // The service received exactly one status change: code 4, authored by the current
                // inspector's full name.
                var status = service.Claims.Single().Statuses.Single();
                Assert.Equal(4, status.StatusCode);
                Assert.Equal("Иванов И. И.", status.Author);
                Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUOwnershipDocumentSet"));
                // The photocopies of the ownership document and the statement's PSM photocopy are
                // removed; the one filed as Other stays.
                Assert.Equal(new[] { "EPGUCarRegistrationStatementOther" }, _unitOfWork.ExecuteQuery<string>("SELECT ObjectType FROM EPGUPhotocopySet").ToArray());
                var statuses = _unitOfWork.ExecuteQuery<EPGUStatementStatus>("SELECT * FROM EPGUStatementStatusSet").ToList();
                // After the delete the status table holds a single row, status 10 under inspector
                // 5, and GetAll no longer lists the statement.
                Assert.Equal(10, statuses.Single().StatusCode);
                Assert.Equal(5, statuses.Single().Inspector);
                Assert.Empty(_register.GetAll());
            }
        }

        [Fact]
        public void Delete_InRegion50_ServiceFault_Throws()
        {
            using (var service = new PguSendService50())
            {
                Option(107, service.Uri);
                // "*99" was never filed with the service, so the status call fails.
                var id = Statement("*99", new DateTime(2024, 1, 1), 1);
                Current.Inspector = new Inspector { FullName = "Иванов И. И." };

                // The failure surfaces as ApplicationException, and the status table keeps only
                // the original row, so the statement is not marked as deleted.
                var error = Assert.Throws<ApplicationException>(() => _register.DeleteAndCommit(_register.GetById(id)));

                Assert.StartsWith("Произошла ошибка при вызове сервиса смены статуса ПГУ 50.", error.Message);
                Assert.Single(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUStatementStatusSet"));
            }
        }

        [Fact]
        public void Delete_InRegion76_RemovesStatementAndStatuses()
        {
            ServiceType(761, "CarRegistrationMain", 76);
            Current.RegionCode = 76;
            var id = Statement("P-1", new DateTime(2024, 1, 1), 1, serviceType: 761);

            // Region 76 makes no portal call; the statement row and its status rows are deleted
            // outright.
            _register.DeleteAndCommit(_register.GetById(id));

            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUCarRegistrationStatementSet"));
            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUStatementStatusSet"));
        }

        [Fact]
        public void Report_OfInspectorate_Period_AndCase()
        {
            Statement("P-1", new DateTime(2024, 1, 1, 10, 0, 0), 1);
            Statement("P-2", new DateTime(2024, 1, 2, 23, 0, 0), 1);
            Statement("P-3", new DateTime(2024, 1, 2), 1, inspectorate: 13);
            Statement("P-4", new DateTime(2024, 1, 3), 1);

            // The report for inspectorate 1 (code 12) from 2 to 3 January lists P-2, dated 23:00
            // on the 2nd, then P-4, oldest first. P-1 falls before the range, and P-3 is in
            // inspectorate 13.
            Assert.Equal(new[] { "P-2", "P-4" }, _register.GetReport(1, new DateTime(2024, 1, 2), new DateTime(2024, 1, 3), null).Select(x => x.PguId).ToArray());
            // With no inspectorate given, the case number "D-P-3" selects P-3 alone.
            Assert.Equal(new[] { "P-3" }, _register.GetReport(null, new DateTime(2024, 1, 2), new DateTime(2024, 1, 2), "D-P-3").Select(x => x.PguId).ToArray());
        }
    }
}
