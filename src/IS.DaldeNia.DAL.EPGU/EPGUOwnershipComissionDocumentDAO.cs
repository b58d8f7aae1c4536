/*
 * Reads the ownership documents of a pretention commission and deletes them along with their
 * photocopies. Raw SQL gives a sorted IList and a LINQ view gives an unsorted typed list. Deletion
 * first runs the base delete, then removes matching photocopies and saves again.
 */
using System.Collections;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUOwnershipComissionDocumentDAO : AbstractDAO<EPGUOwnershipComissionDocument>
    {
        public EPGUOwnershipComissionDocumentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// The parameter is compared with EPGUPretentionComission_Id, and rows are sorted by
        /// OwnershipDocumentType.
        /// </summary>
        public IList GetOwnershipDocuments(long registration_Id)
        {
            return _unitOfWork.ExecuteQuery<EPGUOwnershipComissionDocument>("SELECT * FROM EPGUOwnershipComissionDocumentSet WHERE EPGUPretentionComission_Id=" + registration_Id + " ORDER BY OwnershipDocumentType").ToList();
        }

        public override void DeleteAndCommit(EPGUOwnershipComissionDocument entity)
        {
            // The Id is captured before the base delete so the photocopy match below keeps the
            // original value.
            var entityId = entity.Id; 
            base.DeleteAndCommit(entity);
            // Photocopies are matched by Object_Id and by ObjectType "EPGUPretentionComission"
            // joined with the ownership-commission type constant; nothing is loaded when none
            // match.
            if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == entityId && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.OwnershipComissionDocument))
            {
                // ToList loads the matches before removal, so the enumerated query is not changed
                // inside the loop.
                foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entityId && x.ObjectType == "EPGUPretentionComission" + EPGUPhotocopyTypeConsts.OwnershipComissionDocument).ToList())
                {
                    _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
                }
            }
            _unitOfWork.SaveChanges();
        }

        public List<EPGUOwnershipComissionDocument> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUPretentionComission_Id == id).ToList();
        }

    }
}
