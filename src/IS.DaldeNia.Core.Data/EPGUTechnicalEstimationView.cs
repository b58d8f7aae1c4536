using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление на техническую экспертизу в реестре
    /// </summary>
    public class EPGUTechnicalEstimationView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? StatusCode { get; set; }
    }
}
