using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу бланков изготовителю
    /// </summary>
    public class EPGUIssueBlankToManufacturer : DomainObject
    {
        public string PguId { get; set; }
    }
}
