using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на технический осмотр
    /// </summary>
    public class EPGUCarCheckupStatement : DomainObject, IEPGUStatementWithPerson, IEPGUResponsibleInspector
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

        public string CustomClaimNumber { get; set; }

        public long? PositiveDecision_Id { get; set; }

        public long? NegativeDecision_Id { get; set; }

        [ForeignKey("EPGUCarCheckupStatement_Id")]
        public ICollection<EPGUCarCheckupPayment> EPGUCarCheckupPayment { get; set; }

        /// <summary>
        /// Внесено вручную, а не поступило с портала
        /// </summary>
        public bool? NotFromPortal { get; set; }

        public long? LastEPGUStatementStatus_Id { get; set; }

        public long? ResponsibleInspector_Id { get; set; }

        [ForeignKey("ResponsibleInspector_Id")]
        public Inspector ResponsibleInspector { get; set; }
    }
}
