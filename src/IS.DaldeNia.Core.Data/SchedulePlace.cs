/*
 * Reception place of an inspectorate with a name and an active flag.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Место приёма инспекции
    /// </summary>
    public class SchedulePlace : DomainObject
    {
        public long? Inspectorate_Id { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }
    }
}
