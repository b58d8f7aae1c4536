using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Слот записи на приём в инспекцию
    /// </summary>
    public class SlotsSchedule : DomainObject
    {
        /// <summary>
        /// Идентификатор слота для ЕПГУ
        /// </summary>
        public Guid SlotsId { get; set; }

        public long? Inspectorate_Id { get; set; }

        public long? SchedulePlace_Id { get; set; }

        public long? ServiceType_Id { get; set; }

        public DateTime? VisitTime { get; set; }

        public int? Duration { get; set; }

        /// <summary>
        /// Состояние слота (EPGUSlotsSheduleStatusConst)
        /// </summary>
        public string Status { get; set; }

        public string PguId { get; set; }

        public DateTime? PrebookDate { get; set; }

        public string BookId { get; set; }

        public string EsiaId { get; set; }
    }
}
