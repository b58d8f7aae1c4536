using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Отчёт ГАСУ в реестре
    /// </summary>
    public class GASUReportView : DomainObject
    {
        public string MessageId { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
