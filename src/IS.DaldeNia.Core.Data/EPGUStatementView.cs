using System;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ любой группы услуг с его последним состоянием
    /// </summary>
    public class EPGUStatementView : DomainObject
    {
        public string PguId { get; set; }

        public long? ServiceGroup { get; set; }

        public string ServiceCode { get; set; }

        public DateTime? StatementDate { get; set; }

        public long? StatusCode { get; set; }

        public int? Code { get; set; }

        public int? ReasonCode { get; set; }

        public string PrefixCode { get; set; }

        public string MFC { get; set; }

        public bool? NotFromPortal { get; set; }

        /// <summary>
        /// Вид портала: 1 или пусто — региональный портал
        /// </summary>
        public int? TypePGU { get; set; }

        public long? ServiceType_Id { get; set; }

        public long? ServiceTypeId { get; set; }

        public int? StatusTypeCode { get; set; }

        public int? OrderNumber { get; set; }

        /// <summary>
        /// Примечание отказа для печати реестра (не из представления)
        /// </summary>
        [NotMapped]
        public string StatusNote { get; set; }
    }
}
