/*
 * Read model of an appointment slot with its inspectorate, service type, visit time, status,
 * statement number and place name; every field may be empty.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Слот записи на приём с местом приёма
    /// </summary>
    public class EPGUSlotsScheduleView : DomainObject
    {
        public long? Inspectorate_Id { get; set; }

        public long? ServiceType_Id { get; set; }

        public DateTime? VisitTime { get; set; }

        public string Status { get; set; }

        public string PguId { get; set; }

        public string SchedulePlaceName { get; set; }
    }
}
