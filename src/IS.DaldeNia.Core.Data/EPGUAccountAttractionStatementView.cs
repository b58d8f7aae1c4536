using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление на регистрацию аттракциона в личном кабинете
    /// </summary>
    public class EPGUAccountAttractionStatementView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? ResponsibleInspector_Id { get; set; }

        public int? Code { get; set; }
    }
}
