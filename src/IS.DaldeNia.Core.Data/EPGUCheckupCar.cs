using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ТС заявления на технический осмотр
    /// </summary>
    public class EPGUCheckupCar : DomainObject
    {
        public long? EPGUCarCheckupStatement_Id { get; set; }

        public string Code { get; set; }
    }
}
