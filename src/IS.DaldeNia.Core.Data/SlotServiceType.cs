using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Вид услуги, на которую записываются
    /// </summary>
    public class SlotServiceType : DomainObject
    {
        /// <summary>
        /// Код услуги на форме записи
        /// </summary>
        public long CodeForForm { get; set; }

        /// <summary>
        /// Длительность приёма, минут
        /// </summary>
        public int? Duration { get; set; }
    }
}
