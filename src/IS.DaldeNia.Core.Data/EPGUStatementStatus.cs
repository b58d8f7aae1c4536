using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Состояние заявления ЕПГУ
    /// </summary>
    public class EPGUStatementStatus : DomainObject
    {
        /// <summary>
        /// Номер заявления на портале
        /// </summary>
        public string Object_Id { get; set; }

        public long StatusCode { get; set; }

        public DateTime StatusChangeDate { get; set; }

        public string Note { get; set; }

        public string PackageId { get; set; }

        /// <summary>
        /// Состояние отправлено на портал
        /// </summary>
        public bool IsSended { get; set; }

        /// <summary>
        /// Инспектор, установивший состояние
        /// </summary>
        public long? Inspector { get; set; }
    }
}
