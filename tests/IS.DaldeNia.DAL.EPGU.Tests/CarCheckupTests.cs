/*
 * Exercises the data access objects for vehicle technical inspection statements against the
 * database behind the shared _unitOfWork. It covers lookups by id and portal number, number
 * generation, the regional register with its filters, deletion, and the cars, self-propelled
 * machines, results and payments of a statement. Each test seeds rows with Insert and Status, sets
 * region and inspectorate values on Current, then calls a DAO and checks what it returns or leaves
 * in the tables. The constructor registers service types 502 for region 50 and 762 for region 76,
 * plus statuses 1 and 10, and Checkup uses them as defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Заявления на технический осмотр, их реестр, ТС, самоходные машины, результаты и платежи
    /// </summary>
    public class CarCheckupTests : DatabaseTest
    {
        /// <summary>
        /// Statement DAO shared by several tests; other DAOs are created inside the tests on the
        /// same _unitOfWork so they work on the same data.
        /// </summary>
        private readonly EPGUCarCheckupStatementDAO _statements;

        public CarCheckupTests()
        {
            _statements = new EPGUCarCheckupStatementDAO(_unitOfWork);
            // Service types are tied to a region, 502 to region 50 and 762 to region 76; this is
            // how the register tests place a statement outside the current region.
            ServiceType(502, "CarCheckup", 50);
            ServiceType(762, "CarCheckup", 76);
            // Status 10 is the code the delete tests expect to be written for a removed statement,
            // and statements carrying it stay out of the register list.
            StatusTypes(1, 10);
        }

        /// <summary>
        /// Inserts a statement row whose Delo is "D-" plus the portal number and returns its id.
        /// Unless status is null, it also records that status for the portal number, dated with
        /// date or, when date is null, with the current time.
        /// </summary>
        private long Checkup(string pguId, DateTime? date = null, long serviceType = 502, bool notFromPortal = false, int? inspectorate = 12,
            string customClaimNumber = null, decimal? leftImplementationPeriod = null, long? status = 1)
        {
            var id = Insert("EPGUCarCheckupStatementSet", "PguId, StatementDate, EPGUServiceType_Id, NotFromPortal, Inspectorate, CustomClaimNumber, LeftImplementationPeriod, Delo",
                pguId, date, serviceType, notFromPortal, inspectorate, customClaimNumber, leftImplementationPeriod, "D-" + pguId);
            if (status != null)
                Status(pguId, status.Value, date ?? DateTime.Now);
            return id;
        }

        [Fact]
        public void Statements_ByIdPguIdAndIds_WithPayments()
        {
            var id = Checkup("P-1");
            var other = Checkup("P-2");
            // The payment must point to an existing person so that GetById can be checked to load
            // the whole chain: statement, payment, GIS GMP payment, person.
            _unitOfWork.ExecuteCommand("INSERT INTO PersonSet (Id) VALUES (7)");
            _unitOfWork.ExecuteCommand("INSERT INTO GISGMPPaymentSet (Id, Person_Id) VALUES (3, 7)");
            Insert("EPGUCarCheckupPaymentSet", "EPGUCarCheckupStatement_Id, Code, GISGMPPayment_Id", id, "1", 3L);
            // Calls through this variable check that the methods are reachable through
            // IEPGUCarCheckupStatementDAO, not only through the class.
            IEPGUCarCheckupStatementDAO dao = _statements;

            Assert.Equal(7, _statements.GetById(id).EPGUCarCheckupPayment.Single().GISGMPPayment.Person.Id);
            Assert.Equal(other, dao.GetByPguId("P-2").Id);
            Assert.Null(_statements.GetByPguId("P-9"));
            Assert.Equal(id, _statements.GetIdByPguId("P-1"));
            Assert.Null(_statements.GetIdByPguId("P-9"));
            // Id 99 matches no row and is dropped without failing, and a null list gives an empty
            // result instead of an exception.
            Assert.Equal(new[] { id, other }, Ids(_statements.GetByIds(new List<long?> { id, other, 99 })));
            Assert.Empty(_statements.GetByIds(null));
        }

        [Fact]
        public void Numbers_PguIdPguId76AndCustomNumber()
        {
            IEPGUCarCheckupStatementDAO dao = _statements;
            // With no statements yet, region 76 and inspectorate 12 give 7601200000001: 76, then
            // 012, then an eight-digit counter at 1.
            Current.RegionCode = 76;
            Current.InspectorateCode = 12;
            Assert.Equal(7601200000001, dao.GetEPGUCarCheckupStatementPguId());
            // With "*CH7601200000004" stored, the next number is 7601200000005, one above the
            // stored counter.
            Checkup("*CH7601200000004");
            Assert.Equal(7601200000005, dao.GetEPGUCarCheckupStatementPguId());

            var year = DateTime.Now.Year;
            // Paper statements of inspectorate 4 from this year under parts 12 and 13, one from
            // ten years back with a large counter, and one of inspectorate 5.
            Checkup("[" + year + "] 04-12-00/8", notFromPortal: true, inspectorate: 4);
            Checkup("[" + year + "] 04-13-00/9", notFromPortal: true, inspectorate: 4);
            Checkup("[" + (year - 10) + "] 04-12-00/90", notFromPortal: true, inspectorate: 4);
            Checkup("[" + year + "] 04-0-00/2", notFromPortal: true, inspectorate: 5);
            // The expected 9 is one above the 8 of the only entry from this year with inspectorate
            // 4 and part 12. The 13 entry (/9) and the old-year entry (/90) would push the counter
            // higher if they counted. The part 03 comes from the argument.
            Assert.Equal("[" + year + "] 04-12-03/9", _statements.GetEPGUStatementPguId76(4, "12", "03"));
            // With null parts the number shows 0 and 00, and the counter 3 follows the /2 entry of
            // inspectorate 5.
            Assert.Equal("[" + year + "] 04-0-00/3", _statements.GetEPGUStatementPguId76(5, null, null));

            // Custom numbers are ten digits with leading zeros, so a registration holding
            // 0000000010 makes the next one 0000000011.
            CarRegistration("R-0", DateTime.Now, customClaimNumber: "0000000010");
            Assert.Equal("0000000011", dao.GetCustomNumber());
            // A checkup entry with the lower 0000000005 leaves the result unchanged, while a
            // registration at 0000000020 moves it to 0000000021.
            Checkup("C-1", DateTime.Now, customClaimNumber: "0000000005");
            CarRegistration("R-1", DateTime.Now, customClaimNumber: "0000000020");
            Assert.Equal("0000000021", dao.GetCustomNumber());
        }

        [Fact]
        public void UpdateAnswerByPguId_SetsDecision()
        {
            var id = Checkup("P-1");

            ((IEPGUCarCheckupStatementDAO)_statements).UpdateAnswerByPguId(true, 11, "P-1");

            // The decision is read back through a second UnitOfWork, separate from the one the DAO
            // under test used.
            using (var unitOfWork = new UnitOfWork())
                Assert.Equal(11, new EPGUCarCheckupStatementDAO(unitOfWork).GetById(id).PositiveDecision_Id);
        }

        [Fact]
        public void Register_AllDatesById_AndReport()
        {
            Current.RegionCode = 50;
            // Inspectorate 1 has code 12 but is mapped to portal code 13, so a user in
            // inspectorate 1 sees P-2 (code 13) and not P-1 (code 12).
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (1, 12, 50)");
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUInspectorateMappingSet (Inspectorate_Id, InspectorateCode) VALUES (1, 13)");
            var first = Checkup("P-1", new DateTime(2024, 1, 1), leftImplementationPeriod: 3);
            Checkup("P-2", new DateTime(2024, 1, 2), inspectorate: 13, leftImplementationPeriod: 10);
            Checkup("P-3", new DateTime(2024, 1, 3), status: 10);
            Checkup("P-4", new DateTime(2024, 1, 4), serviceType: 762);
            var register = new EPGUCarCheckupStatementViewDAO(_unitOfWork);

            // Results come newest first. P-3 is left out by its status 10, and P-4 by its service
            // type, which belongs to region 76.
            Assert.Equal(new[] { "P-2", "P-1" }, register.GetAll().Select(x => x.PguId).ToArray());
            Current.InspectorateCode = 12;
            Current.Inspectorate_Id = 1;
            Assert.Equal(new[] { "P-2" }, register.GetAll().Select(x => x.PguId).ToArray());
            // With code 0 the inspectorate filter no longer holds P-1 back, even though
            // Inspectorate_Id stays 1.
            Current.InspectorateCode = 0;
            // The range starts on 2023-12-31 with no end date. The limit 5 keeps P-1, whose
            // LeftImplementationPeriod is 3, and drops P-2 with 10.
            Assert.Equal(new[] { "P-1" }, register.Get(new DateTime(2023, 12, 31), null, 5M).Select(x => x.PguId).ToArray());
            Assert.Equal("P-1", register.GetById(first).PguId);
            // The report returns P-3 although its status 10 hides it from GetAll; a range of
            // 2024-01-03 to 2024-01-03 takes in a statement dated that day.
            Assert.Equal(new[] { "P-3" }, register.GetReport(1, new DateTime(2024, 1, 3), new DateTime(2024, 1, 3), null).Select(x => x.PguId).ToArray());
        }

        [Fact]
        public void Register_CarsAndTractors_DeleteWithPhotocopies()
        {
            Current.RegionCode = 50;
            // The status written on delete is expected to carry this inspector id, 5.
            Current.Inspector = new Inspector { Id = 5 };
            var id = Checkup("P-1", new DateTime(2024, 1, 1));
            var car = Insert("EPGUCheckupCarSet", "EPGUCarCheckupStatement_Id, CarName", id, "МТЗ-82");
            var tractor = Insert("EPGUCheckupTrakMashSet", "EPGUCarCheckupStatement_Id, TrakMashIssueDate", id, new DateTime(2020, 1, 1));
            // Photocopies are matched by Object_Id and ObjectType together. The last one shares
            // the statement's id but has a registration type, so it must survive the delete.
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", car, "EPGUCarCheckupStatementPsm");
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", tractor, "EPGUCarCheckupStatementEPGUCheckupTrakMash");
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", id, "EPGUCarCheckupStatementTotal");
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", id, "EPGUCarRegistrationStatementTotal");
            var register = new EPGUCarCheckupStatementViewDAO(_unitOfWork);

            var second = Insert("EPGUCheckupCarSet", "EPGUCarCheckupStatement_Id, CarName", id, "ДТ-75");
            // Of the two cars, the one inserted later comes first.
            Assert.Equal(new[] { second, car }, register.GetCars(id).Cast<EPGUCheckupCar>().Select(x => x.Id).ToArray());
            Assert.Single(register.GetCheckupTrackMashs(id));

            // A delete in region 50 removes the cars, the machines and the checkup photocopies,
            // keeps the registration photocopy, and records status 10 for P-1 under inspector 5.
            register.DeleteAndCommit(register.GetById(id));

            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUCheckupCarSet"));
            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUCheckupTrakMashSet"));
            Assert.Equal(new[] { "EPGUCarRegistrationStatementTotal" }, _unitOfWork.ExecuteQuery<string>("SELECT ObjectType FROM EPGUPhotocopySet").ToArray());
            Assert.Equal(10, _unitOfWork.ExecuteQuery<long>("SELECT StatusCode FROM EPGUStatementStatusSet WHERE Object_Id = 'P-1' AND Inspector = 5").Single());
        }

        [Fact]
        public void Register_DeleteInRegion76_RemovesStatementAndFreesOperation()
        {
            Current.RegionCode = 76;
            var id = Checkup("P-1", new DateTime(2024, 1, 1), serviceType: 762);
            // The operation refers to the statement by portal number. After the delete in region
            // 76 the statement row is gone and this reference is set to null, while the operation
            // row stays.
            _unitOfWork.ExecuteCommand("INSERT INTO OperationSet (Id, EPGUStatement_Id) VALUES (4, 'P-1')");
            var register = new EPGUCarCheckupStatementViewDAO(_unitOfWork);

            register.DeleteAndCommit(register.GetById(id));

            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUCarCheckupStatementSet"));
            Assert.Null(_unitOfWork.ExecuteQuery<string>("SELECT EPGUStatement_Id FROM OperationSet").Single());
        }

        [Fact]
        public void CarsAndTractors_OfStatements_GrzViewsAndPages()
        {
            var id = Checkup("P-1");
            var other = Checkup("P-2");
            var car = Insert("EPGUCheckupCarSet", "EPGUCarCheckupStatement_Id, Code, CarName", id, "A", "МТЗ-82");
            var second = Insert("EPGUCheckupCarSet", "EPGUCarCheckupStatement_Id, Code, CarName", id, "B", "ЮМЗ-6");
            var third = Insert("EPGUCheckupCarSet", "EPGUCarCheckupStatement_Id, Code", other, "C");
            Insert("EPGUCheckupTrakMashSet", "EPGUCarCheckupStatement_Id, Code", id, "T1");
            Insert("EPGUCheckupTrakMashSet", "EPGUCarCheckupStatement_Id, Code", other, "T2");
            var cars = new EPGUCheckupCarWebDAO(_unitOfWork);
            var tractors = new EPGUCheckupTrakMashWebDAO(_unitOfWork);
            var views = new EPGUCheckupCarViewDAO(_unitOfWork);

            // SetGrz stores the plate on the car; the view reports it as GrzFromOperation,
            // together with the statement's portal number.
            cars.SetGrz(car, "1234АВ50");
            Assert.Equal(new[] { car, second }, Ids(cars.Get(id)));
            Assert.Equal("1234АВ50", views.GetCheckupCar(car).GrzFromOperation);
            Assert.Equal("P-1", views.GetCheckupCar(car).PguId);
            // GetCheckupCars takes a comma-separated id string and returns cars of different
            // statements. Text that is not a list of numbers makes it throw Exception.
            Assert.Equal(new[] { car, third }, Ids(views.GetCheckupCars(car + ", " + third)));
            Assert.Throws<Exception>(() => views.GetCheckupCars("1; DROP TABLE EPGUCheckupCarSet"));
            // Without a sort the page is newest first, B before A. The Code search ignores case,
            // so "a" finds A.
            Assert.Equal(new[] { "B", "A" }, cars.GetAllByStatementId(id, null, null, null).Select(x => x.Code).ToArray());
            var search = new Dictionary<string, SearchItem> { { "Code", new SearchItem { Value = "a" } } };
            Assert.Equal(new[] { "A" }, cars.GetAllByStatementId(id, search, null, "Code: false").Select(x => x.Code).ToArray());
            // 3 is the two cars of P-1 plus the one of P-2; for machines, 2 is one per statement,
            // and an empty id list gives an empty result.
            Assert.Equal(3, cars.GetByStatementIds(new List<long?> { id, other }).Count);
            Assert.Equal("T1", tractors.Get(id).Single().Code);
            Assert.Equal("T1", tractors.GetCheckupTrakMashs(id).Cast<EPGUCheckupTrakMash>().Single().Code);
            Assert.Equal(2, tractors.GetByStatementIds(new List<long?> { id, other }).Count);
            Assert.Empty(tractors.GetByStatementIds(new List<long?>()));
            Assert.Equal("T2", tractors.GetAllByStatementId(other, null, null, null).Single().Code);
        }

        [Fact]
        public void Results_AndPayments_OfStatement()
        {
            var id = Checkup("P-1");
            var car = Insert("EPGUCheckupCarSet", "EPGUCarCheckupStatement_Id", id);
            var statementResult = Insert("EPGUCarCheckupStatementResultSet", "EPGUCarCheckupStatement_Id", id);
            var carResult = Insert("EPGUCheckupCarResultSet", "EPGUCheckupCar_Id", car);
            Insert("EPGUCarCheckupPaymentSet", "EPGUCarCheckupStatement_Id, Code", id, "1");
            Insert("EPGUCarCheckupPaymentSet", "EPGUCarCheckupStatement_Id, Code", id, "2");
            var payments = new EPGUCarCheckupPaymentWebDAO(_unitOfWork);

            Assert.Equal(statementResult, new EPGUCarCheckupStatementResultDAO(_unitOfWork).GetByStatementId(id).Id);
            Assert.Equal(carResult, new EPGUCheckupCarResultDAO(_unitOfWork).GetByStatementCarId(car).Id);
            // An unknown car id gives null rather than an exception.
            Assert.Null(new EPGUCheckupCarResultDAO(_unitOfWork).GetByStatementCarId(99));
            Assert.Equal(2, payments.Get(id).Count);
            // Paged payments come newest first, so "2" precedes "1".
            Assert.Equal(new[] { "2", "1" }, payments.GetAllByStatementId(id, null, null, null).Select(x => x.Code).ToArray());
        }
    }
}
