/*
 * Reads the ownership-legality documents of a technical estimation and deletes each one together
 * with the photocopies filed under it. After the base delete, photocopies whose ObjectType is
 * "EPGUTechnicalEstimation" plus the legality type constant and whose Object_Id is the document's
 * Id are removed, then changes are saved.
 */
using System.Collections;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUOwnershipLegalityDocumentDAO : AbstractDAO<EPGUOwnershipLegalityDocument>
    {
        public EPGUOwnershipLegalityDocumentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Filters on EPGUTechnicalEstimation_Id, despite the parameter name, and orders by
        /// OwnershipDocumentType.
        /// </summary>
        public IList GetOwnershipDocuments(long registration_Id)
        {
            return _unitOfWork.ExecuteQuery<EPGUOwnershipLegalityDocument>("SELECT * FROM EPGUOwnershipLegalityDocumentSet WHERE EPGUTechnicalEstimation_Id=" + registration_Id + " ORDER BY OwnershipDocumentType").ToList();
        }

        public override void DeleteAndCommit(EPGUOwnershipLegalityDocument entity)
        {
            // Read before the base delete so the later filter uses the Id the document held.
            var entityId = entity.Id; 
            base.DeleteAndCommit(entity);
            if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == entityId && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.OwnershipLegalityDocument))
            {
                foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entityId && x.ObjectType == "EPGUTechnicalEstimation" + EPGUPhotocopyTypeConsts.OwnershipLegalityDocument).ToList())
                {
                    _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
                }
            }
            // Saves the photocopy removals as a separate step after the base delete.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Same filter as GetOwnershipDocuments but unordered and typed.
        /// </summary>
        public List<EPGUOwnershipLegalityDocument> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUTechnicalEstimation_Id == id).ToList();
        }

    }
}
