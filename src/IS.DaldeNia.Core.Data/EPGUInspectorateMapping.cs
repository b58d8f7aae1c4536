using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Соответствие инспекции коду инспекции в заявлениях ЕПГУ: инспекция видит заявления с этим кодом
    /// </summary>
    public class EPGUInspectorateMapping : DomainObject
    {
        public long? Inspectorate_Id { get; set; }

        public int? InspectorateCode { get; set; }
    }
}
