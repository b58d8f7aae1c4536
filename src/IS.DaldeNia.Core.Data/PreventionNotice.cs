using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Последнее уведомление владельца о техническом осмотре
    /// </summary>
    public class PreventionNotice : DomainObject
    {
        public long Person_Id { get; set; }

        public DateTime? LastNoticeDatetime { get; set; }
    }
}
