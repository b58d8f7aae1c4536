/*
 * Reads EPGUCertificateIssuePayment records through AbstractDAO and adds one lookup that returns
 * all payments attached to a certificate issue statement.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCertificateIssuePaymentDAO : AbstractDAO<EPGUCertificateIssuePayment>
    {
        public EPGUCertificateIssuePaymentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// The id is matched against EPGUCertificateIssueStatement_Id; when nothing matches, the
        /// result is an empty list.
        /// </summary>
        public List<EPGUCertificateIssuePayment> Get(long id)
        {
            return
                DbSetView.Where(x => x.EPGUCertificateIssueStatement_Id == id).ToList();
        }
    }
}
