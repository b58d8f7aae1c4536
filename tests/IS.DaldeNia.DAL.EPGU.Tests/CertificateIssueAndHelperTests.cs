/*
 * Checks EPGUCertificateIssueStatementDAO and the static EPGUHelper against the test database. The
 * constructor seeds service groups, paid action type 5, four service types and status type 1, and
 * it sets region 50, because the helper lookups resolve statements and codes through this data.
 * Tests insert statements with the base helpers, call a DAO or EPGUHelper method that writes or
 * decides, and read the outcome back through Certificate or Registration. Those two helpers open
 * their own UnitOfWork. Several helper calls depend on Current.RegionCode, so some tests switch it
 * to compare regions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.EPGU.Arguments;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Helper;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Заявления на выдачу удостоверений и EPGUHelper: поиск заявлений, правила состояний и операций, категории, ответы УСМТ, запись и печать
    /// </summary>
    public class CertificateIssueAndHelperTests : DatabaseTest
    {
        private readonly EPGUCertificateIssueStatementDAO _certificates;

        public CertificateIssueAndHelperTests()
        {
            // Group ids 1, 2, 4 and 11 reappear as the fourth argument of the ServiceType calls
            // below and as the group numbers the helper tests look statements up by.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация'), (2, 'Техосмотр'), (4, 'Удостоверения'), (11, 'Аттракционы')");
            _unitOfWork.ExecuteCommand("INSERT INTO PaidActionTypeSet (Id) VALUES (5)");
            ServiceType(1, "CarRegistrationMain", 50, 1, "Регистрация ТС", 5);
            ServiceType(2, "CarCheckup", 50, 2);
            ServiceType(4, "CertificateIssueNew", 50, 4);
            ServiceType(11, "Attraction", 50, 11);
            // Only the car registration type gets IsAutoCharge and the short description "Рег.".
            // GetStatementByServiceType later returns that short name, and CheckCreateOneCharge is
            // true only for this type.
            _unitOfWork.ExecuteCommand("UPDATE EPGUServiceTypeSet SET IsAutoCharge = 1, ShortDescription = 'Рег.' WHERE Id = 1");
            StatusTypes(1);
            _certificates = new EPGUCertificateIssueStatementDAO(_unitOfWork);
            Current.RegionCode = 50;
        }

        /// <summary>
        /// Reads through a new UnitOfWork so that assertions see the stored row rather than an
        /// entity held by _unitOfWork.
        /// </summary>
        private EPGUCertificateIssueStatement Certificate(string pguId)
        {
            using (var unitOfWork = new UnitOfWork())
                return new EPGUCertificateIssueStatementDAO(unitOfWork).GetByPguId(pguId);
        }

        private EPGUCarRegistrationStatement Registration(string pguId)
        {
            using (var unitOfWork = new UnitOfWork())
                return new EPGUCarRegistrationStatementDAO(unitOfWork).GetByPguId(pguId);
        }

        [Fact]
        public void CertificateStatements_FindNumbersAnswerAndDeprivation()
        {
            // The first PguId carries prefix 5001200 and sequence 2. With InspectorateCode 12, the
            // expected next number is therefore 5001200000003.
            var id = Statement("EPGUCertificateIssueStatementSet", "*CE5001200000002", DateTime.Now, 4);
            var other = Statement("EPGUCertificateIssueStatementSet", "C-2", DateTime.Now, 4);
            // 000000010 is the only custom number, so GetCustomNumber is expected to return
            // 000000011.
            _unitOfWork.ExecuteCommand("UPDATE EPGUCertificateIssueStatementSet SET CustomClaimNumber = '000000010' WHERE Id = {0}", id);
            _unitOfWork.ExecuteCommand("INSERT INTO PersonSet (Id) VALUES (7)");
            _unitOfWork.ExecuteCommand("INSERT INTO GISGMPPaymentSet (Id, Person_Id) VALUES (3, 7)");
            Insert("EPGUCertificateIssuePaymentSet", "EPGUCertificateIssueStatement_Id, Code, GISGMPPayment_Id", id, "1", 3L);
            // An education document on the other statement lets GetByListIds be checked for
            // loading its EPGUEducationDocument collection.
            Insert("EPGUEducationDocumentSet", "EPGUCertificateIssueStatement_Id", other);
            IEPGUCertificateIssueStatementDAO dao = _certificates;
            Current.InspectorateCode = 12;

            Assert.Equal(7, dao.GetById(id).EPGUCertificateIssuePayment.Single().GISGMPPayment.Person.Id);
            Assert.Equal(other, dao.GetByPguId("C-2").Id);
            Assert.Equal(other, dao.GetIdByPguId("C-2"));
            Assert.Single(dao.GetByListIds(new List<long> { other }).Single().EPGUEducationDocument);
            Assert.Equal(5001200000003, dao.GetEPGUCertificateIssueStatementPguId());
            Assert.Equal("000000011", dao.GetCustomNumber());
            // Region 76 has no bracketed numbers yet, so the counter for inspectorate 4 and part
            // "12" starts at 1.
            Current.RegionCode = 76;
            Assert.Equal("[" + DateTime.Now.Year + "] 04-12-00/1", _certificates.GetEPGUStatementPguId76(4, "12", null));

            // True stores decision 21 in PositiveDecision_Id, the same way the registration DAO
            // does.
            dao.UpdateAnswerByPguId(true, 21, "C-2");
            // RequestResultDeprivation is written as the text followed by # and the number. An
            // error with a non-zero number gives "Ошибка#" plus the number, while number 0 gives
            // "Ошибка: " plus the text. The last argument ends up in RequestStatusCodeDeprivation.
            dao.AddResultDeprivation("C-2", 40, "Лишений нет", 2);
            Assert.Equal(21, Certificate("C-2").PositiveDecision_Id);
            Assert.Equal("Лишений нет#40", Certificate("C-2").RequestResultDeprivation);
            dao.AddErrorResultDeprivation("C-2", 41, "сбой", 3);
            Assert.Equal("Ошибка#41", Certificate("C-2").RequestResultDeprivation);
            dao.AddErrorResultDeprivation("C-2", 0, "сбой", 3);
            Assert.Equal("Ошибка: сбой", Certificate("C-2").RequestResultDeprivation);
            Assert.Equal((byte?)3, Certificate("C-2").RequestStatusCodeDeprivation);
        }

        [Fact]
        public void StatementsByServiceTypeAndServiceGroup()
        {
            // Only the registration row gets ServiceCode CarRegistrationMain. The checkup row has
            // none, and GetStatementByServiceType returns null for it.
            Statement("EPGUCarRegistrationStatementSet", "R-1", DateTime.Now, 1);
            Statement("EPGUCarCheckupStatementSet", "C-1", DateTime.Now, 2);
            Statement("EPGUAttractionStatementSet", "A-1", DateTime.Now, 11);
            _unitOfWork.ExecuteCommand("UPDATE EPGUCarRegistrationStatementSet SET ServiceCode = 'CarRegistrationMain'");
            string shortName;
            long? paidActionType;

            // For R-1 in region 50, the call returns the registration statement together with its
            // service type's short name and the paid action type 5 seeded in the constructor.
            var statement = EPGUHelper.GetStatementByServiceType("R-1", 50, out shortName, out paidActionType);
            Assert.IsType<EPGUCarRegistrationStatement>(statement);
            Assert.Equal("Рег.", shortName);
            Assert.Equal(5, paidActionType);
            Assert.Null(EPGUHelper.GetStatementByServiceType("C-1", 50, out shortName, out paidActionType));

            using (var unitOfWork = new UnitOfWork())
            {
                // The group number picks the statement table: group 2 finds the checkup and group
                // 11 the attraction. Group 12, which was not seeded, gives null.
                Assert.IsType<EPGUCarCheckupStatement>(EPGUHelper.GetEPGUStatementByPguIdAndServiceGroup("C-1", 2, unitOfWork));
                Assert.IsType<EPGUAttractionStatement>(EPGUHelper.GetEPGUStatementByPguIdAndServiceGroup("A-1", 11, unitOfWork));
                Assert.Null(EPGUHelper.GetEPGUStatementByPguIdAndServiceGroup("A-1", 12, unitOfWork));
            }
        }

#pragma warning disable CS0618
        [Fact]
        public void StatusRules_CompleteAndNextStatusesByRegion()
        {
            // The expected results depend on code, name and region. Code 3 is complete with no
            // region given, 31 only in region 50 and 77 only in region 76. Code 90, seeded with
            // the name "Исполнено", is complete, while 8 with the name "Принято" is not.
            StatusTypes(3, 4, 7, 8, 31, 33, 44, 77, 88);
            StatusType(90, "Исполнено");
            StatusType(201, "Принято", serviceType: 7601, orderNumber: 1);
            StatusType(202, "На рассмотрении", serviceType: 7601, orderNumber: 2);

            Assert.True(EPGUHelper.CheckCompleteStatus(3, null));
            Assert.True(EPGUHelper.CheckCompleteStatus(31, null, 50));
            Assert.False(EPGUHelper.CheckCompleteStatus(31, null, 76));
            Assert.True(EPGUHelper.CheckCompleteStatus(77, null, 76));
            Assert.False(EPGUHelper.CheckCompleteStatus(77, null, 50));
            Assert.True(EPGUHelper.CheckCompleteStatus(90, null));
            Assert.False(EPGUHelper.CheckCompleteStatus(8, "Принято"));

            // For a portal statement in status 8 in region 62, the expected next statuses are 3,
            // 44 and 88, in that order.
            var inspector = new Inspector { Id = 5, IsAdministrator = true };
            var fromPortal = new EPGUStatementView { StatusCode = 8, NotFromPortal = false };
            Assert.Equal(new long[] { 3, 44, 88 }, EPGUHelper.GetEPGUStatementStatusTypeByRegionCodeAndStatement(62, fromPortal, inspector).Select(x => x.Id).ToArray());
            // A manual statement in region 76 with service type 7601 and order number 1 gets only
            // 202, the type seeded with order number 2. The same statement in region 62 gets the
            // list 1, 33, 4, 44, 7, 77.
            var manual = new EPGUStatementView { StatusCode = 1, NotFromPortal = true, ServiceType_Id = 7601, OrderNumber = 1 };
            Assert.Equal(new long[] { 202 }, EPGUHelper.GetEPGUStatementStatusTypeByRegionCodeAndStatement(76, manual, inspector).Select(x => x.Id).ToArray());
            Assert.Equal(new long[] { 1, 33, 4, 44, 7, 77 }, EPGUHelper.GetEPGUStatementStatusTypeByRegionCodeAndStatement(62, manual, inspector).Select(x => x.Id).ToArray());
        }
#pragma warning restore CS0618

        [Fact]
        public void OperationRules_OneChargeTypeNameAndCommonCheck()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO OperationTypeSet (Id, Name) VALUES (8, 'Регистрация'), (2, 'Технический осмотр')");

            // CheckCreateOneCharge is false for CertificateIssueNew and true for
            // CarRegistrationMain in region 50. It turns false for CarRegistrationMain once the
            // region is 24.
            Assert.False(EPGUHelper.CheckCreateOneCharge("CertificateIssueNew"));
            Assert.True(EPGUHelper.CheckCreateOneCharge("CarRegistrationMain"));
            Current.RegionCode = 24;
            Assert.False(EPGUHelper.CheckCreateOneCharge("CarRegistrationMain"));
            // Operation type names come from the two OperationTypeSet rows seeded above. An
            // unknown code gives an empty string.
            Assert.Equal("Регистрация", EPGUHelper.GetOperationTypeName("CarRegistrationLeasing"));
            Assert.Equal("Технический осмотр", EPGUHelper.GetOperationTypeName("CarCheckup"));
            Assert.Equal(string.Empty, EPGUHelper.GetOperationTypeName("Unknown"));

            // For a physical person in group 1, the first name and the birth date are each
            // required, and the message names whichever is missing. An empty string means the
            // operation may go ahead.
            var person = new EPGUCarRegistrationStatement { IsPhysical = true, PhysicalSurname = "Петров", PhysicalBirthDate = new DateTime(1980, 1, 2) };
            Assert.Equal("Проведение операции невозможно. Отсутствует имя физического лица.", EPGUHelper.CommonCheckCreateOperation(person, 1));
            person.PhysicalFirstname = "Иван";
            Assert.Equal(string.Empty, EPGUHelper.CommonCheckCreateOperation(person, 1));
            person.PhysicalBirthDate = null;
            Assert.Equal("Проведение операции невозможно. Отсутствует дата рождения физического лица.", EPGUHelper.CommonCheckCreateOperation(person, 1));
            // Setting the person group to IP makes the check pass, even though the birth date is
            // still null.
            person.PhysicalPersonGroup = Core.Data.Consts.PhysicalPersonTypeConsts.IP;
            Assert.Equal(string.Empty, EPGUHelper.CommonCheckCreateOperation(person, 1));
            // In service group 11, a physical person passes without a first name, while a legal
            // entity without an INN is refused.
            Assert.Equal(string.Empty, EPGUHelper.CommonCheckCreateOperation(new EPGUAttractionStatement { IsPhysical = true, PhysicalBirthDate = new DateTime(1980, 1, 2) }, 11));
            Assert.Equal("Проведение операции невозможно. Отсутствует ИНН юридического лица.", EPGUHelper.CommonCheckCreateOperation(new EPGUAttractionStatement { IsPhysical = false }, 11));
        }

        [Fact]
        public void Categories_ListAndAvailabilityAgainstHeldCertificates()
        {
            // Both certificates have the same full name and inspectorate but different birth
            // dates. The 1980 holder has categories B and C, and the 1990 holder has D.
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code) VALUES (1, 12)");
            _unitOfWork.ExecuteCommand("INSERT INTO CertificateSet (Fullname, BirthDate, Categories, Inspectorate_Id) VALUES ('Иванов Иван Иванович', '1980-01-02T00:00:00.000', 'B,C', 1), ('Иванов Иван Иванович', '1990-01-02T00:00:00.000', 'D', 1)");
            var argument = new CheckCategoryEPGUArgument { Surname = "иванов", FirstName = "Иван", MiddleName = "Иванович", BirthDate = new DateTime(1980, 1, 2), TheoryAI = true, PracticeC = true, TheoryPDD = true, PracticeElectricDrive = true };

            // Each true flag becomes a category code: TheoryAI gives AI, PracticeC gives C,
            // TheoryPDD gives ПДД and PracticeElectricDrive gives Эл.пр. Flags left false add
            // nothing.
            Assert.Equal(new[] { "AI", "C", "ПДД", "Эл.пр." }, EPGUHelper.ConvertBoolCaterogiesToList(argument).ToArray());
            // The lower-case surname still matches, and the 1980 holder's C matches PracticeC, so
            // the result reports Id 1 with ResultType 1.
            var found = EPGUHelper.CheckCategoryAvailability(argument);
            Assert.Equal(1, found.Id);
            Assert.Equal("Найдено удостоверение с данной категорией", found.Message);
            Assert.Equal(1, found.ResultType);

            // D is held only by the 1990 holder, whose birth date differs, so nothing is found and
            // ResultType is 0.
            argument.PracticeC = false;
            argument.D = true;
            var none = EPGUHelper.CheckCategoryAvailability(argument);
            Assert.Equal("Удостоверений с данными категориями не найдено", none.Message);
            Assert.Equal(0, none.ResultType);
        }

        /// <summary>
        /// Adds one USMT information message row for the given PguId. SetUSMTEPGUStatement is then
        /// called to apply the messages to the statement.
        /// </summary>
        private void Usmt(string pguId, int eventType, string resultText, string xml, string messageId = "M-1")
        {
            Insert("USMTInformationMessageSet", "PguId, EventType_Id, ResultText, ResultXml, MessageId", pguId, eventType, resultText, xml, messageId);
        }

        [Fact]
        public void UsmtR04_CertificateErrorsProcessingDeprivationAndCategories()
        {
            Statement("EPGUCertificateIssueStatementSet", "C-1", DateTime.Now, 4);
            _unitOfWork.ExecuteCommand("UPDATE EPGUCertificateIssueStatementSet SET ServiceCode = 'CertificateIssueNew', PracticeB = 1");

            // Across this test, the number after # counts up by one with each message inserted,
            // from 1 to 6. A result text of "Ошибка" sets RequestStatusCodeUSMT to 3.
            Usmt("C-1", 4, "Ошибка", null);
            EPGUHelper.SetUSMTEPGUStatement("C-1");
            Assert.Equal("Ошибка#1", Certificate("C-1").RequestResultUSMT);
            Assert.Equal(3, Certificate("C-1").RequestStatusCodeUSMT);

            Usmt("C-1", 4, "Сообщение принято", null);
            EPGUHelper.SetUSMTEPGUStatement("C-1");
            Assert.Equal("Запрос принят в обработку#2", Certificate("C-1").RequestResultUSMT);

            // An R04 reply is compared with the categories the statement asks for. The statement
            // asks for B (PracticeB = 1), so IS_CATEGORY_B true reports a held certificate of B.
            // IS_CATEGORY_C true instead reports none and sets status 2.
            Usmt("C-1", 4, "Ответ получен", "<R04><Body><CertificateInformation><IS_DISQUALIFIED>false</IS_DISQUALIFIED><IS_CATEGORY_B>true</IS_CATEGORY_B></CertificateInformation></Body></R04>");
            EPGUHelper.SetUSMTEPGUStatement("C-1");
            Assert.Equal("Есть действующее удостоверение данной категории (B)#3", Certificate("C-1").RequestResultUSMT);

            Usmt("C-1", 4, "Ответ получен", "<R04><Body><CertificateInformation><IS_DISQUALIFIED>false</IS_DISQUALIFIED><IS_CATEGORY_C>true</IS_CATEGORY_C></CertificateInformation></Body></R04>");
            EPGUHelper.SetUSMTEPGUStatement("C-1");
            Assert.Equal("Отсутствуют лишения и удостоверения данных категорий#4", Certificate("C-1").RequestResultUSMT);
            Assert.Equal(2, Certificate("C-1").RequestStatusCodeUSMT);

            // IS_DISQUALIFIED true reports an active deprivation. A body without
            // CertificateInformation reports that no data exists.
            Usmt("C-1", 4, "Ответ получен", "<R04><Body><CertificateInformation><IS_DISQUALIFIED>true</IS_DISQUALIFIED></CertificateInformation></Body></R04>");
            EPGUHelper.SetUSMTEPGUStatement("C-1");
            Assert.Equal("Есть действующее лишение#5", Certificate("C-1").RequestResultUSMT);

            Usmt("C-1", 4, "Ответ получен", "<R04><Body /></R04>");
            EPGUHelper.SetUSMTEPGUStatement("C-1");
            Assert.Equal("Данные отсутствуют#6", Certificate("C-1").RequestResultUSMT);
            // For this text, SetResultText900 returns its input unchanged.
            Assert.Equal("текст", EPGUHelper.SetResultText900("текст"));
        }

        [Fact]
        public void UsmtR01_CarRegistrationInOtherRegions_OneAndMany()
        {
            Statement("EPGUCarRegistrationStatementSet", "R-1", DateTime.Now, 1);
            // The current region is 50, and R01 replies are judged by whether
            // REGISTRATION_REGION_CODE differs from it.
            _unitOfWork.ExecuteCommand("UPDATE EPGUCarRegistrationStatementSet SET ServiceCode = 'CarRegistrationMain', RequestResultUSMT = 'Запрос отправлен'");
            const string other = "<R01><Body><RegistrationInformation><REGISTRATION_REGION_CODE>77</REGISTRATION_REGION_CODE><REGISTRATION_STATUS>{0}</REGISTRATION_STATUS></RegistrationInformation></Body></R01>";

            // Region 77 with REGISTRATION_STATUS true means the car is registered in another
            // region, giving status 3. False means it was removed there. A reply naming region 50
            // itself means it is not registered elsewhere, giving status 2.
            Usmt("R-1", 1, "Ответ получен", string.Format(other, "true"));
            EPGUHelper.SetUSMTEPGUStatement("R-1");
            Assert.Equal("Машина найдена на учете в другом регионе#1", Registration("R-1").RequestResultUSMT);
            Assert.Equal(3, Registration("R-1").RequestStatusCodeUSMT);

            Usmt("R-1", 1, "Ответ получен", string.Format(other, "false"));
            EPGUHelper.SetUSMTEPGUStatement("R-1");
            Assert.Equal("Машина снята с учета в другом регионе#2", Registration("R-1").RequestResultUSMT);

            Usmt("R-1", 1, "Ответ получен", "<R01><Body><RegistrationInformation><REGISTRATION_REGION_CODE>50</REGISTRATION_REGION_CODE></RegistrationInformation></Body></R01>");
            EPGUHelper.SetUSMTEPGUStatement("R-1");
            Assert.Equal("Машина не найдена на учете в других регионах#3", Registration("R-1").RequestResultUSMT);
            Assert.Equal(2, Registration("R-1").RequestStatusCodeUSMT);

            // Here RequestResultUSMT holds region entries joined by &, each ending in #n?code. The
            // error is expected to change only the entry tagged #4, this being the fourth message
            // for R-1, turning its ?1 into ?3 and leaving the other entry alone. The overall code
            // becomes 1.
            _unitOfWork.ExecuteCommand("UPDATE EPGUCarRegistrationStatementSet SET RequestResultUSMT = 'Регион 77: Запрос принят в обработку#4?1&Регион 78: Запрос принят в обработку#9?1'");
            Usmt("R-1", 1, "Ошибка", null);
            EPGUHelper.SetUSMTEPGUStatement("R-1");
            Assert.Equal("Регион 77: Ошибка#4?3&Регион 78: Запрос принят в обработку#9?1", Registration("R-1").RequestResultUSMT);
            Assert.Equal(1, Registration("R-1").RequestStatusCodeUSMT);

            // The entries are swapped and renumbered, so the fifth message updates the entry
            // tagged #5, which now comes first, rather than an entry chosen by its region.
            _unitOfWork.ExecuteCommand("UPDATE EPGUCarRegistrationStatementSet SET RequestResultUSMT = 'Регион 78: Запрос принят в обработку#5?1&Регион 77: Запрос принят в обработку#15?1'");
            Usmt("R-1", 1, "Ошибка", null);
            EPGUHelper.SetUSMTEPGUStatement("R-1");
            Assert.Equal("Регион 78: Ошибка#5?3&Регион 77: Запрос принят в обработку#15?1", Registration("R-1").RequestResultUSMT);
            Assert.Equal(1, Registration("R-1").RequestStatusCodeUSMT);
        }

        [Fact]
        public void SlotAddressPrintingAndUpRegister()
        {
            Statement("EPGUCarRegistrationStatementSet", "R-1", DateTime.Now, 1);
            Statement("EPGUCertificateIssueStatementSet", "C-1", DateTime.Now, 4);
            // ResponsibleInspector_Id is set to 5 so the test can see the address call clear it.
            _unitOfWork.ExecuteCommand("UPDATE EPGUCarRegistrationStatementSet SET ResponsibleInspector_Id = 5");
            var slot = new DateTime(2024, 5, 6, 10, 0, 0);

            // SetSlotDateTimeByPguId is expected to find the statement by PguId in either the
            // registration table or the certificate table.
            EPGUHelper.SetSlotDateTimeByPguId("R-1", slot);
            EPGUHelper.SetSlotDateTimeByPguId("C-1", slot);
            // SetAddressOfInspectionBySlotDateTime works on the UnitOfWork passed in, and the test
            // saves that unit itself. The expected outcome is the new address, inspectorate 13 and
            // a cleared responsible inspector.
            using (var unitOfWork = new UnitOfWork())
            {
                EPGUHelper.SetAddressOfInspectionBySlotDateTime("R-1", "Мира, 1", unitOfWork, 13);
                unitOfWork.SaveChanges();
            }

            var registration = Registration("R-1");
            Assert.Equal(slot, registration.SlotDatetime);
            Assert.Equal(slot, Certificate("C-1").SlotDatetime);
            Assert.Equal("Мира, 1", registration.AddressOfInspection);
            Assert.Equal(13, registration.Inspectorate);
            Assert.Null(registration.ResponsibleInspector_Id);

            StatusTypes(4);
            // A status row with code 4 and a note is added for R-1.
            // PreparationForPrintingRegisterMFCDocuments then fills StatusNote on the list items
            // in place, with the per-item values shown in the assertion.
            Status("R-1", 4, DateTime.Now, "нет полиса");
            var list = new List<EPGUStatementView> { new EPGUStatementView { PguId = "R-1", StatusCode = 1 }, new EPGUStatementView { PguId = "R-1", StatusCode = 4 } };
            EPGUHelper.PreparationForPrintingRegisterMFCDocuments(list);
            Assert.Equal(new[] { "нет полиса", null }, list.Select(x => x.StatusNote).ToArray());
            // UpRegister upper-cases its input and returns null for null.
            Assert.Equal("АБВ", EPGUHelper.UpRegister("абв"));
            Assert.Null(EPGUHelper.UpRegister(null));
        }
    }
}
