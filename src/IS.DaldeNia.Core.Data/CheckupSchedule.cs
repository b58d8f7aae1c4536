using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Запись в графике технических осмотров
    /// </summary>
    public class CheckupSchedule : DomainObject
    {
        public long? Inspectorate_Id { get; set; }

        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Длительность, минут
        /// </summary>
        public int? Duration { get; set; }

        public string PguId { get; set; }
    }
}
