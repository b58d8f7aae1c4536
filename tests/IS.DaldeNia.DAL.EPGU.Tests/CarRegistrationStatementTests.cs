/*
 * Exercises EPGUCarRegistrationStatementDAO against the test database prepared by DatabaseTest.
 * Rows are inserted through _unitOfWork or the CarRegistration helper, then a DAO method is called
 * and its result is compared with values worked out from those rows. The number generators read
 * Current.RegionCode, InspectorateCode and WorkplaceCode, so those tests set them before calling.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Заявления на регистрацию ТС: поиск, номера, решения, сведения об операциях и ограничениях ТС
    /// </summary>
    public class CarRegistrationStatementTests : DatabaseTest
    {
        /// <summary>
        /// Built on the base class's _unitOfWork, which is the same unit the tests insert their
        /// rows through.
        /// </summary>
        private readonly EPGUCarRegistrationStatementDAO _statements;

        public CarRegistrationStatementTests()
        {
            _statements = new EPGUCarRegistrationStatementDAO(_unitOfWork);
        }

        [Fact]
        public void ById_ByPguId_WithPaymentsAndTheirPersons()
        {
            var id = CarRegistration("P-1");
            CarRegistration("P-2");
            // The person and payment rows give the statement a chain of payment, GISGMPPayment and
            // Person, and the assertion below expects GetById to load all of it.
            _unitOfWork.ExecuteCommand("INSERT INTO PersonSet (Id) VALUES (7)");
            _unitOfWork.ExecuteCommand("INSERT INTO GISGMPPaymentSet (Id, Person_Id) VALUES (3, 7)");
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCarRegistrationPaymentSet (EPGUCarRegistrationStatement_Id, Code, GISGMPPayment_Id) VALUES ({0}, 'A', 3)", id);

            var statement = _statements.GetById(id);

            Assert.Equal("P-1", statement.PguId);
            Assert.Equal(7, statement.EPGUCarRegistrationPayment.Single().GISGMPPayment.Person.Id);
            // GetByPguId is called both through the IEPGUStatementDAO interface and directly. An
            // unknown PguId gives null from GetByPguId and from GetIdByPguId.
            Assert.Equal(id, ((IEPGUStatementDAO<EPGUCarRegistrationStatement>)_statements).GetByPguId("P-1").Id);
            Assert.Null(_statements.GetByPguId("P-9"));
            Assert.Equal(id, _statements.GetIdByPguId("P-1"));
            Assert.Null(_statements.GetIdByPguId("P-9"));
        }

        [Fact]
        public void NextPguId_AfterLargestOfInspectorate_OrFirstNumber()
        {
            // Worked example: region 50, inspectorate 12 and workplace 3 give the prefix 5001203.
            // With no statements yet, the first number is 5001203000001.
            Current.RegionCode = 50;
            Current.InspectorateCode = 12;
            Current.WorkplaceCode = 3;

            Assert.Equal(5001203000001, _statements.GetEPGUCarRegistrationStatementPguId());

            // Only the first two numbers carry that prefix, and the larger sequence is 12, so the
            // next number ends in 013. The third number has inspectorate 013, so its 99 is not
            // counted.
            CarRegistration("*RE5001203000007");
            CarRegistration("*RE5001203000012");
            CarRegistration("*RE5001303000099");

            Assert.Equal(5001203000013, _statements.GetEPGUCarRegistrationStatementPguId());
        }

        [Fact]
        public void PguId76_NextNumberOfUnitThisYear()
        {
            var year = DateTime.Now.Year;
            IGetEPGUStatementPguId76 dao = _statements;
            Current.RegionCode = 76;
            // Worked example for inspectorate 4 and second part "12": only /5 and /12 qualify. The
            // /40 has "13", the /50 belongs to inspectorate 5, the /90 is ten years old and the /3
            // has "0". The largest is 12, so the next is /13, and the third argument "07" takes
            // the place of "00".
            CarRegistration("[" + year + "] 04-12-00/5", notFromPortal: true, inspectorate: 4);
            CarRegistration("[" + year + "] 04-12-00/12", notFromPortal: true, inspectorate: 4);
            CarRegistration("[" + year + "] 04-13-00/40", notFromPortal: true, inspectorate: 4);
            CarRegistration("[" + year + "] 04-12-00/50", notFromPortal: true, inspectorate: 5);
            CarRegistration("[" + (year - 10) + "] 04-12-00/90", notFromPortal: true, inspectorate: 4);
            CarRegistration("[" + year + "] 04-0-00/3", notFromPortal: true, inspectorate: 4);

            Assert.Equal("[" + year + "] 04-12-07/13", dao.GetEPGUStatementPguId76(4, "12", "07"));
            // A second part with no statements starts at /1. Null second and third parts are
            // written as "0" and "00", and "0" keeps its own counter, here going from 3 to 4.
            Assert.Equal("[" + year + "] 04-14-00/1", dao.GetEPGUStatementPguId76(4, "14", null));
            Assert.Equal("[" + year + "] 04-0-00/4", dao.GetEPGUStatementPguId76(4, null, null));

            // Outside region 76, the method returns an empty string instead of a number.
            Current.RegionCode = 77;
            Assert.Equal(string.Empty, dao.GetEPGUStatementPguId76(4, "12", "07"));
        }

        [Fact]
        public void CustomNumber_NextAfterRegistrationsAndCheckupsOfThisYear()
        {
            // The expected result is the largest CustomClaimNumber from this year, across both car
            // registrations and car checkups, plus one, written with ten digits. With no such
            // numbers, the result is 0000000001.
            Assert.Equal("0000000001", _statements.GetCustomNumber());
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCarCheckupStatementSet (PguId, StatementDate, CustomClaimNumber) VALUES ('C-0', {0}, '0000000030')", DateTime.Now);
            Assert.Equal("0000000031", _statements.GetCustomNumber());

            CarRegistration("P-1", DateTime.Now, customClaimNumber: "0000000041");
            // The 900 from last year is ignored, so this year's 41 gives 42. A later checkup
            // numbered 77 then gives 78.
            CarRegistration("P-2", DateTime.Now.AddYears(-1), customClaimNumber: "0000000900");
            Assert.Equal("0000000042", _statements.GetCustomNumber());

            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCarCheckupStatementSet (PguId, StatementDate, CustomClaimNumber) VALUES ('C-1', {0}, '0000000077')", DateTime.Now);
            Assert.Equal("0000000078", _statements.GetCustomNumber());
        }

        [Fact]
        public void CustomNumber_NotANumber_Throws()
        {
            // A CustomClaimNumber that is not made of digits makes GetCustomNumber throw a plain
            // Exception, and its inner exception names the bad value.
            CarRegistration("P-1", DateTime.Now, customClaimNumber: "A-1");

            var error = Assert.Throws<Exception>(() => _statements.GetCustomNumber());

            Assert.Equal("Не удалось преобразовать системный номер заявления: A-1.", error.InnerException.Message);
        }

        [Fact]
        public void UpdateAnswerByPguId_SetsPositiveOrNegativeDecision()
        {
            var id = CarRegistration("P-1");

            // The boolean picks the column: true stores 11 in PositiveDecision_Id and false stores
            // 12 in NegativeDecision_Id. The second call leaves the first value in place.
            _statements.UpdateAnswerByPguId(true, 11, "P-1");
            _statements.UpdateAnswerByPguId(false, 12, "P-1");

            // A separate UnitOfWork reads the row back, so the check does not rely on entities
            // held by _unitOfWork.
            using (var unitOfWork = new UnitOfWork())
            {
                var statement = new EPGUCarRegistrationStatementDAO(unitOfWork).GetById(id);
                Assert.Equal(11, statement.PositiveDecision_Id);
                Assert.Equal(12, statement.NegativeDecision_Id);
            }
        }

        [Fact]
        public void OperationsData_OneCar_OrSeveralJoined()
        {
            const string insert = "INSERT INTO CarSet (Number, CurrentPsm, IssuedGrz, RegistrationDate, IsInMortgage, IsInLeasing, IsDeleted) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})";
            // Car 1 is mortgaged. Car 2 is leased and is listed in the constraint register by its
            // GRZ. Car 3 is marked deleted.
            _unitOfWork.ExecuteCommand(insert, "1", "PSM-1", "1234АВ50", new DateTime(2020, 1, 1), true, false, false);
            _unitOfWork.ExecuteCommand(insert, "2", "PSM-2", "5678АВ50", new DateTime(2020, 1, 1), false, true, false);
            _unitOfWork.ExecuteCommand(insert, "3", "PSM-3", "9999АВ50", new DateTime(2020, 1, 1), false, false, true);
            _unitOfWork.ExecuteCommand("INSERT INTO CarConstraintRegisterSet (GrzNumber) VALUES ('5678АВ50')");

            // PSM-2 matches car 2 and "0000" matches no GRZ, so exactly one car is found and its
            // flags come back with no error. Car 3 gives null even though both of its own values
            // match, the deleted flag being the only thing that sets it apart.
            var one = _statements.GetOperationsData("PSM-2", "0000");
            Assert.Null(one.Error);
            Assert.Equal("5678АВ50", one.IssuedGrz);
            Assert.True(one.IsInConstraint);
            Assert.True(one.IsInLeasing);
            Assert.False(one.IsInMortgage);
            Assert.Null(_statements.GetOperationsData("PSM-3", "9999АВ50"));

            // PSM-1 finds car 1 and the GRZ finds car 2. The flags of both cars are combined, so
            // mortgage, leasing and constraint are all true, and the message lists the GRZ and PSM
            // of each car.
            var several = _statements.GetOperationsData("PSM-1", "5678АВ50");
            Assert.True(several.IsInMortgage && several.IsInConstraint && several.IsInLeasing);
            Assert.StartsWith("Найдено несколько ТС с совпадающими ГРЗ или ПСМ:", several.Message);
            Assert.Contains("ГРЗ: 1234АВ50; ПСМ: PSM-1;", several.Message);
        }

        [Fact]
        public void ConstraintData_NoneOneOrSeveral()
        {
            const string insert = "INSERT INTO CarConstraintRegisterSet (WorkNumber, GrzNumber, Mark, OwnerName, DateRemoval) VALUES ({0}, {1}, {2}, {3}, {4})";
            // W-2 is entered twice and W-3 has a DateRemoval, so the three lookups hit one active
            // entry, no active entry and two entries.
            _unitOfWork.ExecuteCommand(insert, "W-1", "1234АВ50", "МТЗ", "Иванов", null);
            _unitOfWork.ExecuteCommand(insert, "W-2", "5678АВ50", "ЮМЗ", "Петров", null);
            _unitOfWork.ExecuteCommand(insert, "W-2", "5679АВ50", "ЮМЗ", "Сидоров", null);
            _unitOfWork.ExecuteCommand(insert, "W-3", "0000АВ50", "ЮМЗ", "Сидоров", new DateTime(2023, 1, 1));

            Assert.True(_statements.GetConstraintData("W-1").IsInConstraint);
            Assert.Null(_statements.GetConstraintData("W-3"));
            // With two matches, IsInConstraint stays false and the message numbers each entry with
            // its work number, GRZ, mark and owner.
            var several = _statements.GetConstraintData("W-2");
            Assert.False(several.IsInConstraint);
            Assert.Contains("2. Заводской номер: W-2; ГРЗ: 5679АВ50; Марка: ЮМЗ; Владелец: Сидоров", several.Message);
        }
    }
}
