using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ в претензионную комиссию
    /// </summary>
    public class EPGUPretentionComission : DomainObject
    {
        public string PguId { get; set; }
    }
}
