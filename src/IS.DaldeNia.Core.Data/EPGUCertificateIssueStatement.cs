using System;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу удостоверения тракториста-машиниста
    /// </summary>
    public class EPGUCertificateIssueStatement : DomainObject, IEPGUStatementWithPerson, IEPGUResponsibleInspector
    {
        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }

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
