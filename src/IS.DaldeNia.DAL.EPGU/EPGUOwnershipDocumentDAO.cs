/*
 * Reads the ownership documents of one car registration statement, and deletes a document together
 * with the photocopies attached to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
 
using System.Data.Entity;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUOwnershipDocumentDAO : AbstractDAO<EPGUOwnershipDocument>
    {
        public EPGUOwnershipDocumentDAO(UnitOfWorkBase context)
            : base(context) { }

        public IList GetOwnershipDocuments(long registration_Id)
        {
            return _unitOfWork.ExecuteQuery<EPGUOwnershipDocument>("SELECT * FROM EPGUOwnershipDocumentSet WHERE EPGUCarRegistrationStatement_Id=" + registration_Id.ToString() + " ORDER BY OwnershipDocumentType").ToList();
        }
        /// <summary>
        /// Deletion happens in two saves: the base call handles the document, then this method
        /// removes the matching photocopies and saves them with its own SaveChanges.
        /// </summary>
        public override void DeleteAndCommit(EPGUOwnershipDocument entity)
        {
            // The id is read before the base call, so the photocopy lookup below uses the value
            // the entity had before deletion.
            var entityId = entity.Id;
            base.DeleteAndCommit(entity);

            // A photocopy belongs to this document when its Object_Id equals the document id and
            // its ObjectType is "EPGUCarRegistrationStatement" joined with the ownership document
            // suffix.
            if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == entityId && x.ObjectType == "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.OwnershipDocument))
            {
                foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entityId && x.ObjectType == "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.OwnershipDocument).ToList())
                {
                    _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
                }
            }
            // This call runs even when no photocopy matched.
            _unitOfWork.SaveChanges();
        }

        public List<EPGUOwnershipDocument> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUCarRegistrationStatement_Id == id).ToList();
        }
    }
}
