using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление в претензионную комиссию в реестре
    /// </summary>
    public class EPGUPretentionComissionView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? StatusCode { get; set; }
    }
}
