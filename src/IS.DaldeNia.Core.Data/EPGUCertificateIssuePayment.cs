/*
 * Links a payment on a certificate-issue statement to its GISGMPPayment row by id.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Платёж по заявлению на выдачу удостоверения
    /// </summary>
    public class EPGUCertificateIssuePayment : DomainObject
    {
        public long? EPGUCertificateIssueStatement_Id { get; set; }

        public string Code { get; set; }

        public long? GISGMPPayment_Id { get; set; }

        /// <summary>
        /// The ForeignKey attribute binds this navigation to the GISGMPPayment_Id column above.
        /// </summary>
        [ForeignKey("GISGMPPayment_Id")]
        public GISGMPPayment GISGMPPayment { get; set; }
    }
}
