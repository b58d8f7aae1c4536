using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ любой группы услуг с его последним состоянием
    /// </summary>
    public class EPGUStatementView : DomainObject
    {
        public string PguId { get; set; }

        public long? ServiceGroup { get; set; }

        public string ServiceCode { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? StatusCode { get; set; }

        public int? Code { get; set; }

        public int? ReasonCode { get; set; }

        public string PrefixCode { get; set; }

        public string MFC { get; set; }
    }
}
