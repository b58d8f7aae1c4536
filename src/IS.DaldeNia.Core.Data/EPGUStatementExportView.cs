/*
 * Read model of a statement for export: portal number, region code of its service type and an
 * update timestamp.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ для выгрузки
    /// </summary>
    public class EPGUStatementExportView : DomainObject
    {
        public string PguId { get; set; }

        public int? ServiceTypeRegionCode { get; set; }

        public long? UpdateTimestamp { get; set; }
    }
}
