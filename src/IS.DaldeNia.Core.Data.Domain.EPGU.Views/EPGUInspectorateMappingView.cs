using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.EPGU.Views
{
    /// <summary>
    /// Соответствие номера подразделения ЕПГУ инспекции
    /// </summary>
    public class EPGUInspectorateMappingView : DomainObject
    {
        public long Inspectorate_Id { get; set; }

        public int? InspectorateCode { get; set; }

        public string UnitNumber { get; set; }
    }
}
