/*
 * Note text bound to one status type and one service type, each through a non-nullable key and its
 * navigation property.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Примечание к состоянию заявления для типа услуги
    /// </summary>
    public class EPGUStatementStatusNote : DomainObject
    {
        public string Note { get; set; }

        /// <summary>
        /// Not nullable, so every note names a status type.
        /// </summary>
        public long EPGUStatementStatusType_Id { get; set; }

        [ForeignKey("EPGUStatementStatusType_Id")]
        public EPGUStatementStatusType EPGUStatementStatusType { get; set; }

        public long EPGUServiceType_Id { get; set; }

        [ForeignKey("EPGUServiceType_Id")]
        public EPGUServiceType EPGUServiceType { get; set; }
    }
}
