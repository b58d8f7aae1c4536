using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ любой группы услуг
    /// </summary>
    public class EPGUStatementView : DomainObject
    {
        public string PguId { get; set; }

        public long? ServiceGroup { get; set; }
    }
}
