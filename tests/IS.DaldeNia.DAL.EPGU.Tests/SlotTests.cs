/*
 * Exercises the slot, prebooking, schedule place, service type and checkup schedule data access
 * against a seeded database. The constructor inserts two inspectorates, four schedule places
 * (place 3 inactive, place 4 in inspectorate 2) and two service types, sets the current
 * inspectorate to 1 and builds the web slot DAO on the shared unit of work. Each test adds slots
 * through the Slot helper, which saves a slot in a separate unit of work and then patches its
 * place, status and ids with SQL. The tests then read rows back through Read or direct queries to
 * check finders, per-day and per-interval summaries, deletions and status changes.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Слоты записи на приём, предварительная запись, места приёма и график технических осмотров
    /// </summary>
    public class SlotTests : DatabaseTest
    {
        /// <summary>
        /// A fixed date keeps hour offsets stable; tests whose expectations are measured from the
        /// present use DateTime.Now instead.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 5, 6);
        private readonly EPGUSlotsWebDAO _slots;

        public SlotTests()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code) VALUES (1, 12), (2, 13)");
            // Place 1 is named 'Окно 2' and place 2 'Окно 1', so a result sorted by name lists
            // place 2 first, as the places.Get(1) check expects.
            _unitOfWork.ExecuteCommand("INSERT INTO SchedulePlaceSet (Id, Inspectorate_Id, Name, IsActive) VALUES (1, 1, 'Окно 2', 1), (2, 1, 'Окно 1', 1), (3, 1, 'Закрыто', 0), (4, 2, 'Окно', 1)");
            // Service type 1 has form code 1 and duration 15, and type 2 has form code 2 and
            // duration 30; the service type lookups in ShownSlots_PlacesAndServiceTypes read these
            // values back.
            _unitOfWork.ExecuteCommand("INSERT INTO SlotServiceTypeSet (Id, CodeForForm, Duration) VALUES (1, 1, 15), (2, 2, 30)");
            // Slots created by AddSlot are expected to carry Inspectorate_Id 1, the value set
            // here.
            Current.Inspectorate_Id = 1;
            _slots = new EPGUSlotsWebDAO(_unitOfWork);
        }

        /// <summary>
        /// Слот, добавленный библиотекой (AddSlot, в своей единице работы), с местом, состоянием и номером заявления
        /// </summary>
        private long Slot(DateTime time, long serviceType = 2, long? place = 1, string status = "Free", string pguId = null, string bookId = null, string esiaId = null)
        {
            using (var unitOfWork = new UnitOfWork())
                new EPGUSlotsScheduleDAO(unitOfWork).AddSlot(time, serviceType, 30);
            // The new slot's id is read as MAX(Id), which holds only while no other slot is
            // inserted between AddSlot and this query.
            var id = _unitOfWork.ExecuteQuery<long>("SELECT MAX(Id) FROM SlotsScheduleSet").Single();
            // Placeholder {0} is the slot id and {1} to {5} are the patched columns; every call
            // overwrites all five, so the defaults leave the slot at place 1 with status "Free"
            // and null PguId, BookId and EsiaId.
            _unitOfWork.ExecuteCommand("UPDATE SlotsScheduleSet SET SchedulePlace_Id = {1}, Status = {2}, PguId = {3}, BookId = {4}, EsiaId = {5} WHERE Id = {0}", id, place, status, pguId, bookId, esiaId);
            return id;
        }

        /// <summary>
        /// Loads one slot by id through its own unit of work, separate from _unitOfWork; the
        /// prebooking test calls SaveChanges before each Read.
        /// </summary>
        private SlotsSchedule Read(long id)
        {
            using (var unitOfWork = new UnitOfWork())
                return new EPGUSlotsScheduleDAO(unitOfWork).GetById(id);
        }

        [Fact]
        public void AddSlot_AndSlotsOfIntervalAndDay()
        {
            // Five slots: A at 9:00 (type 2, place 1, free), B the same but booked, C at 10:00 at
            // place 2, D at 9:00 on the next day, and E at 9:00 with service type 1; later
            // comments refer to them by letter.
            var nine = Slot(Day.AddHours(9));
            Slot(Day.AddHours(9), status: "Booked");
            Slot(Day.AddHours(10), place: 2);
            Slot(Day.AddDays(1).AddHours(9));
            Slot(Day.AddHours(9), serviceType: 1);

            var added = Read(nine);
            // Duration 30 is the value Slot passes to AddSlot.
            Assert.Equal(30, added.Duration);
            Assert.Equal(1, added.Inspectorate_Id);
            // AddSlot is expected to assign a non-empty SlotsId, which GetSlotBySlotId looks up in
            // the next test.
            Assert.NotEqual(Guid.Empty, added.SlotsId);
            // The count of 3 is A, B and C: the 10:00 end bound includes C, booked B is counted, D
            // falls on the next day and E has service type 1.
            Assert.Equal(3, _slots.GetByInterval(Day, Day.AddHours(10), 2).Count);
            Assert.Equal(2, _slots.GetByInterval(Day.AddHours(9).AddMinutes(20), Day.AddHours(10), 2, 30).Count);
            var info = _slots.GetByDay(Day, 2);
            // One entry per visit time, ordered 9:00 then 10:00; D and E are not part of them.
            Assert.Equal(new[] { 9, 10 }, info.Select(x => x.VisitTime.Hour).ToArray());
            // The 9:00 entry reports FreeSlots 2 and BusySlots 1 for free A and booked B; the
            // 10:00 entry reports 1 and 0 for C.
            Assert.Equal(new[] { 2, 1 }, info.Select(x => x.FreeSlots).ToArray());
            Assert.Equal(new[] { 1, 0 }, info.Select(x => x.BusySlots).ToArray());
            // Passing place 2 keeps only the 10:00 entry for C.
            Assert.Single(_slots.GetByDay(Day, 2, 2));
            // With place 1 over two days the entries are today at 9:00 (A and B, FreeSlots 2) and
            // tomorrow at 9:00 (D, FreeSlots 1); C at place 2 drops out.
            var interval = _slots.GetInformationAboutSlotsByInterval(Day, Day.AddDays(2), 2, 1, 1);
            Assert.Equal(new[] { 2, 1 }, interval.Select(x => x.FreeSlots).ToArray());
            // A null place keeps all places, so C's 10:00 entry appears between the two 9:00
            // entries, giving FreeSlots 2, 1, 1 and BusySlots 1, 0, 0, with B the only booked
            // slot.
            var allPlaces = _slots.GetInformationAboutSlotsByInterval(Day, Day.AddDays(2), 2, 1, null);
            Assert.Equal(new[] { 2, 1, 1 }, allPlaces.Select(x => x.FreeSlots).ToArray());
            Assert.Equal(new[] { 1, 0, 0 }, allPlaces.Select(x => x.BusySlots).ToArray());
            Assert.Equal(2, _slots.GetByInterval(Day, Day.AddHours(12), 1, 2, 1).Count);

            // A free 9:00 slot at place 2 adds a 9:00 entry for that place, and its BusySlots
            // stays 0 because booked B is at place 1.
            Slot(Day.AddHours(9), place: 2);
            Assert.Equal(new[] { 0, 0 }, _slots.GetByDay(Day, 2, 2).Select(x => x.BusySlots).ToArray());
        }

        [Fact]
        public void SlotFinders_ByTimePlaceIdsAndStatus()
        {
            // booked and free share 9:00 and BookId B-1 but differ in place and status; eleven is
            // a free 11:00 slot at place 1.
            var booked = Slot(Day.AddHours(9), status: "Booked", pguId: "P-1", bookId: "B-1");
            var free = Slot(Day.AddHours(9), place: 2, bookId: "B-1", esiaId: "E-1");
            var eleven = Slot(Day.AddHours(11), esiaId: "E-2", pguId: "P-2");

            // Only free is Free at 9:00, so it is returned even though booked was added first.
            Assert.Equal(free, _slots.GetFreeSlotByTime(Day.AddHours(9), 2, 1).Id);
            Assert.Null(_slots.GetFreeSlotByTime(Day.AddHours(9), 2, 2));
            // Of the two 9:00 slots in inspectorate 1, the booked one is returned; for
            // inspectorate 2, which has no slots, the next call throws Exception rather than
            // returning null.
            Assert.Equal(booked, _slots.GetSlotByTimeAndInspectorate(Day.AddHours(9), 1).Id);
            Assert.Throws<Exception>(() => _slots.GetSlotByTimeAndInspectorate(Day.AddHours(9), 2));
            Assert.Equal(booked, _slots.GetSlotByTimeAndSchedulePlace(Day.AddHours(9), 1).Id);
            Assert.Equal(booked, _slots.GetSlotBySlotId(Read(booked).SlotsId).Id);
            // Both slots carry B-1, and the SlotsId given as the second argument removes booked
            // from the list, leaving free.
            Assert.Equal(free, _slots.GetListSlotByBookId("B-1", Read(booked).SlotsId).Single().Id);
            // The single-slot lookup throws InvalidOperationException because two slots carry B-1.
            Assert.Throws<InvalidOperationException>(() => _slots.GetSlotByBookId("B-1"));
            Assert.Equal(booked, _slots.GetSlotByPguId("P-1").Id);
            Assert.Equal(free, _slots.GetSlotByEsiaId("E-1").Id);
            Assert.Null(_slots.GetSlotByEsiaId("E-2"));
            Assert.Equal("P-1", _slots.GetPguIdByTime(Day.AddHours(9), 2));
            // The last argument filters by place: with 2 only free matches, and with null both
            // free slots, free and eleven, are counted.
            Assert.Equal(new[] { free }, Ids(_slots.GetByDayAndStatus(Day, "Free", 1, 2, 2)));
            Assert.Equal(2, _slots.GetByDayAndStatus(Day, "Free", 1, 2, null).Count);
            Assert.Equal(new[] { booked }, Ids(_slots.GetByTimeAndStatus(Day.AddHours(9), "Booked", 1, 2, null)));

            // No SaveChanges follows this call, yet Read, working through a separate unit of work,
            // sees P-3.
            _slots.SetSlotPguIdById(free, "P-3");
            Assert.Equal("P-3", Read(free).PguId);
            Assert.Equal(new[] { eleven }, Ids(_slots.GetForCheckExists(Day.AddHours(10), 15)));
            Assert.Empty(_slots.GetForCheckExists(Day, 30));
        }

        [Fact]
        public void SchedulesForInspectorate_WithinPreregistrationTerm()
        {
            // Times are relative to now: soon is 2 hours ahead, the others 2, 3 and 40 days ahead,
            // plus a booked slot and a service type 1 slot, both at 2 days.
            var soon = Slot(DateTime.Now.AddHours(2));
            var inTwoDays = Slot(DateTime.Now.AddDays(2));
            Slot(DateTime.Now.AddDays(2), status: "Booked");
            var otherPlace = Slot(DateTime.Now.AddDays(3), place: 2);
            Slot(DateTime.Now.AddDays(40));
            var single = Slot(DateTime.Now.AddDays(2), serviceType: 1);

            // With default options only inTwoDays and otherPlace are returned; soon, the 40-day
            // slot, the booked slot and the type 1 slot are left out.
            Assert.Equal(new[] { inTwoDays, otherPlace }, Ids(_slots.GetSlotsSheduleForInspectorate(1, 2, false)));
            // A trailing 1 drops otherPlace, the slot at place 2.
            Assert.Equal(new[] { inTwoDays }, Ids(_slots.GetSlotsSheduleForInspectorate(1, 2, false, 1)));
            // With true the type 1 slot single is returned instead of the type 2 slots.
            Assert.Equal(new[] { single }, Ids(_slots.GetSlotsSheduleForInspectorate(1, 2, true)));

            // After options 150 and 151 are set to "1", a DAO built on a new unit of work returns
            // only soon, so which slots fall within the term depends on these options.
            Option(150, "1");
            Option(151, "1");
            Assert.Equal(new[] { soon }, Ids(new EPGUSlotsScheduleDAO(new UnitOfWork()).GetSlotsSheduleForInspectorate(1, 2, false)));
        }

        [Fact]
        public void DeleteSlots_ByTimeDayAndInterval_OnlyFree()
        {
            // Seven slots: two free and one booked at 9:00, free ones at 10:00, at 11:00 (place 2)
            // and at 12:00, and a free 9:00 slot on the next day.
            Slot(Day.AddHours(9));
            Slot(Day.AddHours(9));
            Slot(Day.AddHours(9), status: "Booked");
            Slot(Day.AddHours(10));
            Slot(Day.AddHours(11), place: 2);
            Slot(Day.AddHours(12));
            Slot(Day.AddDays(1).AddHours(9));
            Func<long> count = () => _unitOfWork.ExecuteQuery<long>("SELECT COUNT(*) FROM SlotsScheduleSet").Single();

            // The first call removes one of the two free 9:00 slots (7 to 6), and the call with
            // true removes the other (6 to 5); the booked 9:00 slot survives.
            _slots.DeleteByTime(Day.AddHours(9), 2, 1);
            Assert.Equal(6, count());
            _slots.DeleteByTime(Day.AddHours(9), 2, 1, true);
            Assert.Equal(5, count());
            // The bounds carry only a time of day, in year 1, and the date comes from Day: 9:30 to
            // 11:00 at place 1 removes the 10:00 slot, while the 11:00 slot is at place 2 (5 to
            // 4).
            _slots.DeleteByInterval(Day, new DateTime(1, 1, 1, 9, 30, 0), new DateTime(1, 1, 1, 11, 0, 0), 2, 1, 1);
            Assert.Equal(4, count());
            // With a null place the day's remaining free slots at 11:00 and 12:00 go (4 to 2),
            // leaving the booked 9:00 slot and the next-day slot.
            _slots.DeleteByDay(Day, 2, 1, null);
            Assert.Equal(2, count());
        }

        [Fact]
        public void Prebooking_MarkUnmarkOverdueAndFree()
        {
            // Runs on the shared unit of work, so each mark is followed by SaveChanges before Read
            // checks it through a separate one.
            IEPGUSlotsPrebookDAO dao = new EPGUSlotsPrebookDAO(_unitOfWork);
            var first = Slot(Day.AddHours(9));
            var second = Slot(Day.AddHours(9));
            Slot(Day.AddHours(9), place: 2);

            // The first of the two free 9:00 slots is returned; after it is marked, the same query
            // yields second.
            var slot = dao.getFreeSlot(Day.AddHours(9), 1);
            dao.markPrebooked(slot, "P-1");
            _unitOfWork.SaveChanges();
            Assert.Equal(first, slot.Id);
            Assert.Equal("Booked", Read(first).Status);
            Assert.Equal(second, dao.getFreeSlot(Day.AddHours(9), 1).Id);
            Assert.Equal(new[] { first }, Ids(dao.getPrebookedSlotsForStatement("P-1")));
            // A cutoff one minute ahead catches the slot prebooked a moment ago, while a cutoff
            // one hour back does not.
            Assert.Single(dao.getOverduePrebookedSlots(DateTime.Now.AddMinutes(1)));
            Assert.Empty(dao.getOverduePrebookedSlots(DateTime.Now.AddHours(-1)));

            // Unmarking restores status "Free" and clears PguId, so the statement's prebooked list
            // becomes empty.
            dao.markUnprebooked(slot);
            _unitOfWork.SaveChanges();
            Assert.Equal("Free", Read(first).Status);
            Assert.Null(Read(first).PguId);
            Assert.Empty(dao.getPrebookedSlotsForStatement("P-1"));
        }

        [Fact]
        public void ShownSlots_PlacesAndServiceTypes()
        {
            // The place 2 slot carries P-1 and is added first; the place 1 slot has no PguId.
            Slot(Day.AddHours(9), place: 2, pguId: "P-1");
            Slot(Day.AddHours(9), place: 1);
            var shown = new EPGUSlotsScheduleShowViewDAO(_unitOfWork);
            var places = new EPGUSchedulePlaceDAO(_unitOfWork);
            var serviceTypes = new EPGUSlotServiceTypeDAO(_unitOfWork);

            // Both 9:00 slots are listed with their place names; the names are sorted here, so the
            // order of GetAll itself is not checked.
            Assert.Equal(new[] { "Окно 1", "Окно 2" }, shown.GetAll(Day.AddHours(9), 1, 2).Select(x => x.SchedulePlaceName).OrderBy(x => x).ToArray());
            Assert.Equal("P-1", shown.First(Day.AddHours(9), 1, 2).PguId);
            // There is no slot at 10:00, so First returns null.
            Assert.Null(shown.First(Day.AddHours(10), 1, 2));
            // Places 1 and 2 come back in name order, and the inactive place 3 of the same
            // inspectorate is absent.
            Assert.Equal(new[] { "Окно 1", "Окно 2" }, places.Get(1).Select(x => x.Name).ToArray());
            Assert.Equal(3, places.Get(null).Count);
            // Active places of both inspectorates are listed in name order; the inactive one is
            // left out.
            Assert.Equal(new[] { "Окно", "Окно 1", "Окно 2" }, places.GetActive().Select(x => x.Name).ToArray());
            Assert.Equal(2, serviceTypes.GetByIdCodeForForm(2));
            Assert.Equal(15, serviceTypes.GetByDurationCodeForForm(1));
            // An unknown form code gives null for the id but 0 for the duration.
            Assert.Null(serviceTypes.GetByIdCodeForForm(9));
            Assert.Equal(0, serviceTypes.GetByDurationCodeForForm(9));
        }

        [Fact]
        public void CheckupSchedule_DayIntervalPguIdAndDelete()
        {
            // Rows are inserted out of time order (C-2 before C-1) across two inspectorates, and
            // C-5, on the previous day, has a null duration.
            const string insert = "INSERT INTO CheckupScheduleSet (Inspectorate_Id, StartDate, Duration, PguId) VALUES ({0}, {1}, {2}, {3})";
            _unitOfWork.ExecuteCommand(insert, 1L, Day.AddHours(10), 60, "C-2");
            _unitOfWork.ExecuteCommand(insert, 1L, Day.AddHours(9), 30, "C-1");
            _unitOfWork.ExecuteCommand(insert, 2L, Day.AddHours(9), 30, "C-3");
            _unitOfWork.ExecuteCommand(insert, 1L, Day.AddDays(1), 30, "C-4");
            _unitOfWork.ExecuteCommand(insert, 1L, Day.AddDays(-1), null, "C-5");
            var dao = new CheckupScheduleDAO(_unitOfWork);

            // The rows come ordered by start time despite the insert order; C-3 of inspectorate 2
            // and the rows on other days are excluded.
            Assert.Equal(new[] { "C-1", "C-2" }, dao.GetByDay(Day).Select(x => x.PguId).ToArray());
            // A window from 9:30 misses C-1 (9:00 for 30 minutes, ending at 9:30), while one from
            // 9:29 includes it, so a checkup that ends exactly at the window start is not counted.
            Assert.Equal(new[] { "C-2" }, dao.GetByInterval(Day.AddHours(9).AddMinutes(30), Day.AddHours(12)).Select(x => x.PguId).ToArray());
            Assert.Equal(new[] { "C-1", "C-2" }, dao.GetByInterval(Day.AddHours(9).AddMinutes(29), Day.AddHours(12)).Select(x => x.PguId).OrderBy(x => x).ToArray());
            Assert.Equal("C-2", dao.GetPguIdByTime(Day.AddHours(10)));
            // The lookup follows Current.Inspectorate_Id, so 9:00 yields C-3 for inspectorate 2;
            // the value is set back to 1 for the remaining checks.
            Current.Inspectorate_Id = 2;
            Assert.Equal("C-3", dao.GetPguIdByTime(Day.AddHours(9)));
            Current.Inspectorate_Id = 1;
            Assert.Equal(Day.AddDays(1), dao.GetByPguId("C-4").StartDate);
            Assert.Equal(new[] { "C-2" }, dao.GetForCheckExists(Day.AddHours(10), 30).Select(x => x.PguId).ToArray());

            // Only C-1 is deleted; C-3, at the same time, belongs to inspectorate 2.
            dao.DeleteByTime(Day.AddHours(9));
            Assert.Equal(new[] { "C-2", "C-3", "C-4", "C-5" }, _unitOfWork.ExecuteQuery<string>("SELECT PguId FROM CheckupScheduleSet ORDER BY PguId").ToArray());
        }
    }
}
