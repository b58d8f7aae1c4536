using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям на технический осмотр
    /// </summary>
    public class EPGUCarCheckupStatementReportView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
