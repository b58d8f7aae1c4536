/*
 * Reads the education documents of a temporary certificate issue statement, either through raw SQL
 * sorted by document type or through LINQ.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTempEducationDocumentDAO : AbstractDAO<EPGUTempEducationDocument>
    {
        public EPGUTempEducationDocumentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// operation_Id is compared with EPGUTempCertificateIssueStatement_Id. The result is a
        /// non-generic IList sorted by EducationDocumentType.
        /// </summary>
        public IList GetTempEducationDocuments(long operation_Id)
        {
            return
                _unitOfWork.ExecuteQuery<EPGUTempEducationDocument>(
                "SELECT * FROM EPGUTempEducationDocumentSet mcs WHERE mcs.EPGUTempCertificateIssueStatement_Id=" + operation_Id + " ORDER BY mcs.EducationDocumentType").ToList();
        }

        /// <summary>
        /// Same filter as above, but unsorted and typed; when nothing matches, the result is an
        /// empty list.
        /// </summary>
        public List<EPGUTempEducationDocument> Get(long id)
        {
            return
                DbSetView.Where(x => x.EPGUTempCertificateIssueStatement_Id == id).ToList();
        }
    }
}
