using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Самоходная машина заявления на технический осмотр
    /// </summary>
    public class EPGUCheckupTrakMash : DomainObject
    {
        public long? EPGUCarCheckupStatement_Id { get; set; }

        public string Code { get; set; }
    }
}
