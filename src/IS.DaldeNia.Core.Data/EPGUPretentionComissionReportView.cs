using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям в претензионную комиссию
    /// </summary>
    public class EPGUPretentionComissionReportView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
