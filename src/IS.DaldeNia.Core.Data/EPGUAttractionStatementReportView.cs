using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям на регистрацию аттракционов
    /// </summary>
    public class EPGUAttractionStatementReportView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
