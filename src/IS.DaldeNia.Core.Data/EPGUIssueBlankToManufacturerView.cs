using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление на выдачу бланков изготовителю в реестре
    /// </summary>
    public class EPGUIssueBlankToManufacturerView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? StatusCode { get; set; }
    }
}
