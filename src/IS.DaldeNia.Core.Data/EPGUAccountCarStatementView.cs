using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление на регистрацию ТС или технический осмотр в личном кабинете
    /// </summary>
    public class EPGUAccountCarStatementView : DomainObject
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? ResponsibleInspector_Id { get; set; }

        public int? Code { get; set; }
    }
}
