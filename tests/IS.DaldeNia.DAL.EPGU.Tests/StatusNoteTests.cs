/*
 * Tests the status note view DAO and the status note type DAO over seeded notes. The constructor
 * creates status types 1 (code 1040) and 4 and 5 (code 1060 with reasons 1 and 2). It also creates
 * three service types, of which 201 belongs to region 77, and four notes; the region 77 note is
 * absent from every region 76 result.
 */
using System.Linq;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Примечания к состояниям заявлений и типы причин отказа
    /// </summary>
    public class StatusNoteTests : DatabaseTest
    {
        private readonly EPGUStatementStatusNoteViewWebDAO _notes;

        public StatusNoteTests()
        {
            StatusType(1, "Принято", 1040);
            StatusType(4, "Отказ", 1060, 1);
            StatusType(5, "Отказ по сроку", 1060, 2);
            ServiceType(101, "CarCheckup", 76, name: "Технический осмотр");
            ServiceType(102, "CarRegistrationMain", 76, name: "Регистрация");
            ServiceType(201, "CarCheckup", 77, name: "Технический осмотр");
            const string insert = "INSERT INTO EPGUStatementStatusNoteSet (Note, EPGUStatementStatusType_Id, EPGUServiceType_Id) VALUES ({0}, {1}, {2})";
            _unitOfWork.ExecuteCommand(insert, "нет полиса", 4L, 101L);
            _unitOfWork.ExecuteCommand(insert, "истёк срок", 5L, 101L);
            _unitOfWork.ExecuteCommand(insert, "принято", 1L, 102L);
            _unitOfWork.ExecuteCommand(insert, "Москва", 4L, 201L);
            _notes = new EPGUStatementStatusNoteViewWebDAO(_unitOfWork);
        }

        [Fact]
        public void Notes_OfRegion_ByStatusAndService_ByCodeAndReason()
        {
            // Region 76 has three notes, and the expected order puts the 1040 note before the two
            // 1060 notes.
            Assert.Equal(new[] { "принято", "нет полиса", "истёк срок" }, _notes.GetAllByRegion(76).Select(x => x.Note).ToArray());
            // Status type 4 for CarCheckup has two notes, but only the one in region 76 is
            // returned.
            Assert.Equal("Технический осмотр", _notes.GetByStatusCodeAndServiceCode(4, "CarCheckup", 76).Single().EPGUServiceTypeName);
            Assert.Equal(new[] { "нет полиса", "истёк срок" }, _notes.GetByServiceCode("CarCheckup", 76).Select(x => x.Note).ToArray());
            // A null reason matches both 1060 notes, and reason 2 picks the expired-term note.
            Assert.Equal(2, _notes.GetByCodeAndReasonCode(1060, null, "CarCheckup", 76).Count);
            Assert.Equal("истёк срок", _notes.GetByCodeAndReasonCode(1060, 2, "CarCheckup", 76).Single().Note);
            // A service code containing an apostrophe returns an empty list.
            Assert.Empty(_notes.GetByServiceCode("O'Neil", 76));
        }

        [Fact]
        public void GetWithPaging_FiltersByServiceAndStatus_CountsAndPages()
        {
            int count;

            // Sorted by Note, the region's notes are "истёк срок", "нет полиса" and "принято";
            // page 1 of size 1 returns the second, so pages count from 0, and count is the total
            // of 3.
            var page = _notes.GetWithPaging(76, 1, 1, "Note", string.Empty, null, null, out count);
            Assert.Equal(3, count);
            Assert.Equal("нет полиса", page.Single().Note);

            Assert.Equal(2, _notes.GetWithPaging(76, 0, 10, "Note", string.Empty, "CarCheckup", null, out count).Count);
            // Adding status type 4 narrows CarCheckup to one note, and count follows the filter.
            Assert.Equal("нет полиса", _notes.GetWithPaging(76, 0, 10, "Note", string.Empty, "CarCheckup", 4, out count).Single().Note);
            Assert.Equal(1, count);
            // A raw SQL condition beginning with AND is added to the filter and leaves only the
            // reason 2 note.
            Assert.Equal("истёк срок", _notes.GetWithPaging(76, 0, 10, "Note", " AND ReasonCode = 2", null, null, out count).Single().Note);
        }

        [Fact]
        public void NoteById_WithTypes_AndDeleteThroughView()
        {
            // The note id comes from the view; the note entity is then loaded by id together with
            // its status type and service type.
            var id = _notes.GetByServiceCode("CarRegistrationMain", 76).Single().Id;

            var note = new EPGUStatementStatusNoteDAO(_unitOfWork).GetById(id);
            Assert.Equal("Принято", note.EPGUStatementStatusType.Name);
            Assert.Equal("CarRegistrationMain", note.EPGUServiceType.ServiceCode);

            // DeleteAndCommit takes the view row and removes the note, so the view no longer lists
            // it.
            _notes.DeleteAndCommit(_notes.GetByServiceCode("CarRegistrationMain", 76).Single());
            Assert.Empty(_notes.GetByServiceCode("CarRegistrationMain", 76));
        }

        [Fact]
        public void NoteTypes_OfServiceType()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUStatementStatusNoteTypeSet (Id, EPGUServiceType_Id) VALUES (1, 101), (2, 101), (3, 102)");

            // Only the note types of service type 101 are returned, ids 1 and 2.
            Assert.Equal(new long[] { 1, 2 }, Ids(new EPGUStatementStatusNoteTypeDAO(_unitOfWork).GetForServiceType(101)));
        }
    }
}
