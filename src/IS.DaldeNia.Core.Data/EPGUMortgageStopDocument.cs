using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ о прекращении залога
    /// </summary>
    public class EPGUMortgageStopDocument : DomainObject
    {
        public long? EPGUMortgageStatement_Id { get; set; }
    }
}
