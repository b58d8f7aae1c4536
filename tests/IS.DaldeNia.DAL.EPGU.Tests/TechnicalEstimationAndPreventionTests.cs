/*
 * Tests technical estimation statements, their register view, and the prevention views that list
 * vehicle and attraction owners whose next checkup date has passed. Tests seed rows with
 * base-class helpers and raw SQL and set the static Current context: region, inspectorate code and
 * inspector. Results depend on Current, so each test assigns the fields a call reads before making
 * it. The prevention tests share Owners, which creates three persons whose cars and attractions
 * have checkup dates relative to now.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Техническая экспертиза и её реестр; профилактика: владельцы ТС и аттракционов, которым пора на технический осмотр
    /// </summary>
    public class TechnicalEstimationAndPreventionTests : DatabaseTest
    {
        [Fact]
        public void TechnicalEstimation_ByIdPguId_AndNumbers()
        {
            ServiceType(503, "TechnicalEstimation", 50);
            StatusTypes(1);
            var id = Statement("EPGUTechnicalEstimationSet", "*TC5001201000003", new DateTime(2024, 1, 1), 503);
            var dao = new EPGUTechnicalEstimationDAO(_unitOfWork);
            Current.RegionCode = 50;
            Current.InspectorateCode = 12;

            Assert.Equal("*TC5001201000003", dao.GetById(id).PguId);
            Assert.Equal(id, ((IEPGUStatementDAO<EPGUTechnicalEstimation>)dao).GetByPguId("*TC5001201000003").Id);
            // In region 50 with inspectorate 12, the next numeric portal id is one above the
            // stored one: 5001201000003 becomes 5001201000004.
            Assert.Equal(5001201000004, dao.GetEPGUTechnicalEstimationPguId());
            // The region 76 number format yields an empty string while the region is 50.
            Assert.Equal(string.Empty, dao.GetEPGUStatementPguId76(4, "12", null));

            Current.RegionCode = 76;
            var year = DateTime.Now.Year;
            // Region 76 numbers read [year] inspectorate-code-00/n. The entry from ten years back,
            // ending /90, does not count, so this year's /3 leads to /4.
            Statement("EPGUTechnicalEstimationSet", "[" + year + "] 04-12-00/3", new DateTime(2024, 1, 1), 503, notFromPortal: true, inspectorate: 4);
            Statement("EPGUTechnicalEstimationSet", "[" + (year - 10) + "] 04-12-00/90", new DateTime(2024, 1, 1), 503, notFromPortal: true, inspectorate: 4);
            Assert.Equal("[" + year + "] 04-12-00/4", dao.GetEPGUStatementPguId76(4, "12", null));
            // With the region set to 76, the numeric id starts at 7601200000001.
            Assert.Equal(7601200000001, dao.GetEPGUTechnicalEstimationPguId());
        }

        [Fact]
        public void TechnicalEstimationRegister_AllDatesByIdDocumentsReportDelete()
        {
            ServiceType(503, "TechnicalEstimation", 50);
            StatusTypes(1, 10);
            // Inspectorate row 1 has code 12 in region 50, which lets the register filter by
            // Current.InspectorateCode below.
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code, RegionCode) VALUES (1, 12, 50)");
            Current.RegionCode = 50;
            Current.Inspector = new Inspector { Id = 5 };
            var first = Statement("EPGUTechnicalEstimationSet", "P-1", new DateTime(2024, 1, 1), 503);
            Statement("EPGUTechnicalEstimationSet", "P-2", new DateTime(2024, 1, 5), 503, inspectorate: 13);
            var document = Insert("EPGUOwnershipLegalityDocumentSet", "EPGUTechnicalEstimation_Id, OwnershipDocumentType", first, 1);
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", document, "EPGUTechnicalEstimationOwnershipLegalityDocument");
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", first, "EPGUTechnicalEstimationSnils");
            var register = new EPGUTechnicalEstimationViewDAO(_unitOfWork);

            // Before an inspectorate code is set, both statements are listed, newest first.
            Assert.Equal(new[] { "P-2", "P-1" }, register.GetAll().Select(x => x.PguId).ToArray());
            Current.InspectorateCode = 12;
            Assert.Equal(new[] { "P-1" }, register.GetAll().Select(x => x.PguId).ToArray());
            // Setting the code to 0 removes the filter again, and Get with a start date after
            // P-1's date leaves only P-2.
            Current.InspectorateCode = 0;
            Assert.Equal(new[] { "P-2" }, register.Get(new DateTime(2024, 1, 2), null).Select(x => x.PguId).ToArray());
            Assert.Single(register.GetOwnershipDocuments(first));
            // The report with these arguments is expected to match P-1 only.
            Assert.Equal(new[] { "P-1" }, register.GetReport(1, null, null, "D-P-1").Select(x => x.PguId).ToArray());

            // Deleting P-1 through the register must also remove its ownership document and both
            // photocopies: the one attached to the document and the one attached to the statement.
            register.DeleteAndCommit(register.GetById(first));

            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUOwnershipLegalityDocumentSet"));
            Assert.Empty(_unitOfWork.ExecuteQuery<long>("SELECT Id FROM EPGUPhotocopySet"));
            Assert.Equal(new[] { "P-2" }, register.GetAll().Select(x => x.PguId).ToArray());
        }

        private void Owners()
        {
            // Persons 1 and 3 belong to inspectorate 1 and person 2 to inspectorate 2.
            _unitOfWork.ExecuteCommand("INSERT INTO PersonSet (Id, Number, Name, Address, Inspectorate_Id) VALUES (1, 101, 'Иванов', 'Ярославль, Мира 1', 1), (2, 102, 'Петров', 'Рыбинск', 2), (3, 103, 'Сидоров', 'Ярославль', 1)");
            const string car = "INSERT INTO CarSet (Number, RegistrationDate, Person_Id, NextCheckupDate, IsArchive) VALUES ({0}, '2020-01-01T00:00:00.000', {1}, {2}, {3})";
            // Overdue cars are К-1 and К-2 of person 1 and К-3 of person 2; К-4 is due in 30 days
            // and К-5 is archived, so neither counts.
            _unitOfWork.ExecuteCommand(car, "К-1", 1L, DateTime.Now.AddDays(-1), false);
            _unitOfWork.ExecuteCommand(car, "К-2", 1L, DateTime.Now.AddDays(-5), false);
            _unitOfWork.ExecuteCommand(car, "К-3", 2L, DateTime.Now.AddDays(-1), false);
            _unitOfWork.ExecuteCommand(car, "К-4", 3L, DateTime.Now.AddDays(30), false);
            _unitOfWork.ExecuteCommand(car, "К-5", 3L, DateTime.Now.AddDays(-1), true);
            const string attraction = "INSERT INTO AttractionSet (Number, Person_Id, NextCheckupDate) VALUES ({0}, {1}, {2})";
            // А-1 of person 3 is overdue, while А-2 of person 2 falls due tomorrow.
            _unitOfWork.ExecuteCommand(attraction, "А-1", 3L, DateTime.Now.AddDays(-1));
            _unitOfWork.ExecuteCommand(attraction, "А-2", 2L, DateTime.Now.AddDays(1));
        }

        [Fact]
        public void CarPrevention_FiltersCounterAndNoticeCars()
        {
            Owners();
            var dao = new EPGUAccountCarPreventionViewWebDAO(_unitOfWork);
            ITotalCounter count;

            // Two owners have overdue cars, so page 2 of size 1, sorted by name, holds the second
            // of them and the counter reports 2.
            var page = dao.GetAllWithPaging(2, 1, "PersonName", null, null, null, null, out count);
            Assert.Equal(2, count.Count);
            Assert.Equal("Петров", page.Single().PersonName);
            // Lowercase name and address fragments plus inspectorate 1 leave person number 101.
            Assert.Equal(new long[] { 101 }, dao.GetAllWithPaging(1, 10, "PersonName", null, "иван", "мира", 1, out count).Select(x => x.PersonNumber).ToArray());
            // The fourth argument is a condition fragment starting with AND; this one matches
            // nothing, and the counter drops to 0.
            Assert.Empty(dao.GetAllWithPaging(1, 10, "PersonName", " AND PersonNumber > 200", null, null, null, out count));
            Assert.Equal(0, count.Count);
            // The order of cars for notice is not asserted, so the numbers are sorted before
            // comparing.
            Assert.Equal(new[] { "К-1", "К-2" }, dao.GetCarsForNotice(101).Select(x => x.Number).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void AttractionPrevention_FiltersCounterAndNoticeAttractions()
        {
            Owners();
            var dao = new EPGUAccountAttractionPreventionViewWebDAO(_unitOfWork);
            ITotalCounter count;

            // Only person 103 has an overdue attraction and an address containing the city text in
            // inspectorate 1.
            Assert.Equal(new long[] { 103 }, dao.GetAllWithPaging(1, 10, "PersonName", null, null, "Ярославль", 1, out count).Select(x => x.PersonNumber).ToArray());
            Assert.Equal(1, count.Count);
            Assert.Empty(dao.GetAllWithPaging(1, 10, "PersonName", " AND 1 = 0", null, null, null, out count));
            Assert.Equal(new[] { "А-1" }, dao.GetAttractionForNotice(103).Select(x => x.Number).ToArray());
            // Person 102's only attraction is not yet due, so there is nothing to notify.
            Assert.Empty(dao.GetAttractionForNotice(102));
        }

        [Fact]
        public void PreventionNotice_AddedThenUpdated()
        {
            Owners();
            IPreventionNoticeDAO dao = new PreventionNoticeDAO(_unitOfWork);

            // The first call inserts a row for person 1, and the second, after a short sleep so
            // the clock moves on, must update that row.
            dao.AddOrUpdateLastNoticeDatetime(1);
            var first = _unitOfWork.ExecuteQuery<DateTime>("SELECT LastNoticeDatetime FROM PreventionNoticeSet WHERE Person_Id = 1").Single();
            System.Threading.Thread.Sleep(20);
            dao.AddOrUpdateLastNoticeDatetime(1);

            var dates = _unitOfWork.ExecuteQuery<DateTime>("SELECT LastNoticeDatetime FROM PreventionNoticeSet").ToList();
            // A single row with a later time shows the second call updated rather than inserted.
            Assert.True(dates.Single() > first);
        }
    }
}
