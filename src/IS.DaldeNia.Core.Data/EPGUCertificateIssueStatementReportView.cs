using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям на выдачу удостоверений
    /// </summary>
    public class EPGUCertificateIssueStatementReportView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
