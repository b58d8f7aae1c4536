using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Платёж по заявлению любой группы услуг
    /// </summary>
    public class EPGUPaymentView : DomainObject
    {
        public string PguId { get; set; }

        public string Code { get; set; }

        public long? GISGMPPayment_Id { get; set; }
    }
}
