using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// ТС заявления на технический осмотр с номером заявления
    /// </summary>
    public class EPGUCheckupCarView : DomainObject
    {
        public long? EPGUCarCheckupStatement_Id { get; set; }

        public string PguId { get; set; }

        public string CarName { get; set; }

        public string GrzFromOperation { get; set; }
    }
}
