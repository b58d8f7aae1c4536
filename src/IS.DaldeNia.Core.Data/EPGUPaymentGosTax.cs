using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Оплата государственной пошлины по заявлению
    /// </summary>
    public class EPGUPaymentGosTax : DomainObject
    {
        /// <summary>
        /// Заявление
        /// </summary>
        public long Object_Id { get; set; }

        public DateTime? Date { get; set; }
    }
}
