using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Примечание к состоянию заявления с кодами состояния и услуги
    /// </summary>
    public class EPGUStatementStatusNoteView : DomainObject
    {
        public string Note { get; set; }

        public long StatusCode { get; set; }

        public int? Code { get; set; }

        public int? ReasonCode { get; set; }

        public string ServiceCode { get; set; }

        public int RegionCode { get; set; }

        public string EPGUServiceTypeName { get; set; }
    }
}
