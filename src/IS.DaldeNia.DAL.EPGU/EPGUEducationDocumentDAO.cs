/*
 * Reads the education documents of one certificate issue statement in two ways: by raw SQL sorted
 * by document type into a non-generic IList, or as a typed list filtered through DbSetView with no
 * ordering applied.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Data;
using System.Data.Entity;
namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUEducationDocumentDAO : AbstractDAO<EPGUEducationDocument>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUEducationDocumentDAO(UnitOfWorkBase context)
            : base(context)
        { 
        }

        public IList GetEducationDocuments(long operation_Id)
        {
            // The statement id is the only filter, and rows come back ordered by
            // EducationDocumentType; an id with no matching rows yields an empty list.
            return _unitOfWork.ExecuteQuery<EPGUEducationDocument>("SELECT * FROM EPGUEducationDocumentSet mcs WHERE mcs.EPGUCertificateIssueStatement_Id=" + operation_Id.ToString() + " ORDER BY mcs.EducationDocumentType").ToList();
        }

        public List<EPGUEducationDocument> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUCertificateIssueStatement_Id == id).ToList();
        }
    }
}
