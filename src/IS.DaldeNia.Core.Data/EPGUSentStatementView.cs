using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Отправка заявления на портал в реестре
    /// </summary>
    public class EPGUSentStatementView : DomainObject
    {
        public string PguId { get; set; }

        public string SendStatus { get; set; }

        /// <summary>
        /// Nullable: a send record can come without a creation time.
        /// </summary>
        public DateTime? CreateDate { get; set; }
    }
}
