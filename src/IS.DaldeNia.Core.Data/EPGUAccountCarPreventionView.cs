using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Владелец ТС, которому пора на технический осмотр
    /// </summary>
    public class EPGUAccountCarPreventionView : DomainObject
    {
        public long PersonNumber { get; set; }

        public string PersonName { get; set; }

        public string Address { get; set; }

        public long? Inspectorate_Id { get; set; }
    }
}
