using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ о залоге
    /// </summary>
    public class EPGUMortgageStatement : DomainObject
    {
        public string PguId { get; set; }
    }
}
