using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.EPGU.Views
{
    /// <summary>
    /// Соответствие инспекции коду инспекции в заявлениях ЕПГУ
    /// </summary>
    public class EPGUInspectorateMappingView : DomainObject
    {
        public long? Inspectorate_Id { get; set; }

        public int? InspectorateCode { get; set; }
    }
}
