using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление на регистрацию аттракциона в реестре
    /// </summary>
    public class EPGUAttractionStatementView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? StatusCode { get; set; }
    }
}
