using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям на выдачу бланков изготовителям
    /// </summary>
    public class EPGUIssueBlankToManufacturerReportView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
