using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ТС в залоге по заявлению
    /// </summary>
    public class EPGUMortgagedCar : DomainObject
    {
        public long? EPGUMortgageStatement_Id { get; set; }
    }
}
