using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ заявления на регистрацию аттракциона
    /// </summary>
    public class EPGUAttractionDocument : DomainObject
    {
        public long? EPGUAttractionStatement_Id { get; set; }

        public string Code { get; set; }
    }
}
