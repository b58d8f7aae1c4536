/*
 * Exercises read and create paths of several EPGU data-access classes against a test database.
 * Each test seeds rows with raw SQL through the _unitOfWork inherited from DatabaseTest, builds a
 * DAO over that same unit of work and checks what comes back, so seeded and queried data share one
 * context. The expected values come straight from the seeded rows. Tests whose results depend on
 * region set Current.RegionCode before building the DAO.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Сообщения, акты осмотра, отчёты ГАСУ, выгрузка заявлений, ответственные инспекторы, МФЦ
    /// </summary>
    public class ReferenceDataTests : DatabaseTest
    {
        [Fact]
        public void TextMessages_IncomeMessage_ByPguId_AndBySmevQuestion()
        {
            var dao = new EPGUTextMessageDAO(_unitOfWork);
            // The outgoing row for P-2 carries SMEV question 42 and gives the pguid filter below a
            // second message it must skip.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUTextMessageSet (PguId, IsOutMessage, MessageText, MessageDate, SmevQuestion_Id) VALUES ('P-2', 1, 'запрос', '2024-01-01T00:00:00.000', 42)");

            dao.CreateIncomeMessage("P-1", "вопрос заявителя");
            _unitOfWork.SaveChanges();

            var message = dao.GetAll(new EPGUQueryParam { pguid = "P-1" }).Single();
            Assert.Equal("вопрос заявителя", message.MessageText);
            // CreateIncomeMessage is expected to mark the new message as incoming with send status
            // RECEIVED.
            Assert.Equal("RECEIVED", message.SendStatus);
            Assert.False(message.IsOutMessage);
            Assert.Equal("P-2", dao.GetBySmevQuestionId(42).PguId);
            // xUnit's Assert.Throws demands the exact type, so GetAll must throw plain Exception,
            // not a subclass, when given a bare BaseQueryParam.
            Assert.Throws<Exception>(() => dao.GetAll(new BaseQueryParam()));
        }

        [Fact]
        public void VerificationAct_ByCarId_AndById()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGURegistrationCarSet (Id) VALUES (7), (8)");
            // Act 1 belongs to car 7 and act 2 to car 8, so a lookup that ignored the car id could
            // not return the right act in both cases.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUVerificationActSet (Id, EPGURegistrationCar_Id) VALUES (1, 7), (2, 8)");
            IEPGUVerificationActDAO dao = new EPGUVerificationActDAO(_unitOfWork);

            Assert.Equal(2, dao.GetByCarId(8).Id);
            // GetById is expected to fill the related car, not just its key.
            Assert.Equal(7, dao.GetById(1).EPGURegistrationCar.Id);
            // A car with no act yields null rather than an exception.
            Assert.Null(dao.GetByCarId(9));
        }

        [Fact]
        public void GASUReports_ByMessageId_AndDatedSortedPage()
        {
            const string insert = "INSERT INTO GASUReportSet (MessageId, CreateDate) VALUES ({0}, {1})";
            _unitOfWork.ExecuteCommand(insert, "M-1", new DateTime(2024, 3, 1, 8, 0, 0));
            _unitOfWork.ExecuteCommand(insert, "M-2", new DateTime(2024, 3, 2, 23, 59, 0));
            _unitOfWork.ExecuteCommand(insert, "M-3", new DateTime(2024, 3, 2, 10, 0, 0));
            _unitOfWork.ExecuteCommand(insert, "M-4", new DateTime(2024, 3, 3));
            var dao = new GASUReportViewDAO(_unitOfWork);
            int count;

            Assert.Equal(new DateTime(2024, 3, 2, 10, 0, 0), new GASUReportDAO(_unitOfWork).GetByMessageId("M-3").CreateDate);
            // The range runs from midday of day one to 09:00 of day two, yet count is 3: only M-4
            // on day three is out, so the expected results treat both bounds as whole days.
            // Descending by CreateDate gives M-2, M-3, M-1, and the arguments 1 and 2 skip one row
            // and take two, leaving M-3 and M-1.
            var page = dao.Get(new DateTime(2024, 3, 1, 12, 0, 0), new DateTime(2024, 3, 2, 9, 0, 0), 1, 2, "CreateDate DESC", null, out count);
            Assert.Equal(3, count);
            Assert.Equal(new[] { "M-3", "M-1" }, page.Select(x => x.MessageId).ToArray());
            // The extra argument is appended to the filter as SQL text; a range ending on day two
            // still includes M-2 at 23:59, again matching whole-day bounds.
            Assert.Equal("M-2", dao.Get(new DateTime(2024, 3, 1), new DateTime(2024, 3, 2), 0, 10, "CreateDate", " AND MessageId = 'M-2'", out count).Single().MessageId);
            // A range with no reports gives an empty page and sets count to zero.
            Assert.Empty(dao.Get(new DateTime(2024, 4, 1), new DateTime(2024, 4, 2), 0, 10, "CreateDate", null, out count));
            Assert.Equal(0, count);
        }

        [Fact]
        public void StatementsToExport_OfRegion_SinceTimestamp()
        {
            // Types 101 and 201 differ only in the third argument, 76 versus 77, which is why P-3
            // of type 201 is left out once Current.RegionCode is 76.
            ServiceType(101, "CarCheckup", 76);
            ServiceType(201, "CarCheckup", 77);
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCarCheckupStatementSet (PguId, EPGUServiceType_Id, UpdateTimestamp) VALUES ('P-1', 101, 300), ('P-2', 101, 100), ('P-3', 201, 500)");
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUCertificateIssueStatementSet (PguId, EPGUServiceType_Id, UpdateTimestamp) VALUES ('P-4', 101, 200)");
            Current.RegionCode = 76;
            var dao = new EPGUStatementExportViewDAO(_unitOfWork);

            // Rows from both statement tables are merged and ordered by UpdateTimestamp ascending:
            // P-2 at 100, P-4 at 200, P-1 at 300.
            Assert.Equal(new[] { "P-2", "P-4", "P-1" }, dao.GetAll().Select(x => x.PguId).ToArray());
            // GetCurrent(100) keeps only timestamps strictly above 100, so P-2 at exactly 100
            // drops out, and the count agrees.
            Assert.Equal(new[] { "P-4", "P-1" }, dao.GetCurrent(100).Select(x => x.PguId).ToArray());
            Assert.Equal(2, dao.GetCountCurrent(100));
        }

        [Fact]
        public void ResponsibleInspectors_All_OfInspectorate_ByInspectorateCode()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code) VALUES (1, 10), (2, 20)");
            // Inspectorate 1 (code 10) holds Сидоров and Петров, inspectorate 2 (code 20) holds
            // Иванов; ids and codes differ so the tests can tell which one a method filters by.
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorSet (Id, FullName, Inspectorate_Id) VALUES (1, 'Сидоров', 1), (2, 'Иванов', 2), (3, 'Петров', 1)");
            var dao = new ResponsibleInspectorViewWebDAO(_unitOfWork);

            // With a null inspectorate all three names return, sorted alphabetically.
            Assert.Equal(new[] { "Иванов", "Петров", "Сидоров" }, dao.GetAll(EPGUAccountTypeEnum.CarRegistration, null).Select(x => x.Name).ToArray());
            // The second GetAll argument is matched against the inspectorate Id, whereas
            // GetAllByInspectorateCode below matches Code.
            Assert.Equal(new[] { "Петров", "Сидоров" }, dao.GetAll(EPGUAccountTypeEnum.RegisterOperators, 1).Select(x => x.Name).ToArray());
            Assert.Equal(new long[] { 2 }, Ids(dao.GetAllByInspectorateCode(EPGUAccountTypeEnum.Attraction, 20)));
            Assert.Equal(new long[] { 1, 3 }, Ids(dao.GetAllByInspectorateCode(EPGUAccountTypeEnum.CertificateIssue, 10)));
            // An account type cast from 99 is expected to throw plain Exception.
            Assert.Throws<Exception>(() => dao.GetAll((EPGUAccountTypeEnum)99, null));
        }

        [Fact]
        public void InspectorateMapping_View()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code) VALUES (1, 10)");
            // The mapping's code 13 differs from the inspectorate's own code 10, so the test
            // confirms the view returns the mapping's code.
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUInspectorateMappingSet (Inspectorate_Id, InspectorateCode) VALUES (1, 13)");

            var mapping = new EPGUInspectorateMappingViewNewDAO(_unitOfWork).GetAll().Single();

            Assert.Equal(13, mapping.InspectorateCode);
            Assert.Equal(1, mapping.Inspectorate_Id);
        }

        [Fact]
        public void Mfc_Add_GetById_AndList()
        {
            var dao = new MfcDAO(_unitOfWork);

            var mfc = dao.Create();
            dao.Create();
            _unitOfWork.SaveChanges();

            // A fresh UnitOfWork reads from the database instead of the entities tracked by
            // _unitOfWork, so both checks prove SaveChanges wrote the two records.
            using (var unitOfWork = new UnitOfWork())
            {
                Assert.Equal(mfc.Id, new MfcDAO(unitOfWork).GetById(mfc.Id).Id);
                Assert.Equal(2, new MfcDAO(unitOfWork).GetAll().Count);
            }
        }
    }
}
