/*
 * Reads the stop documents of a mortgage statement and deletes them together with their
 * photocopies. Deletion first runs the base DAO delete, then removes the matching photocopy rows
 * and saves a second time.
 */
using System.Collections;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUMortgageStopDocumentDAO : AbstractDAO<EPGUMortgageStopDocument>
    {
        public EPGUMortgageStopDocumentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Matches rows on EPGUMortgageStatement_Id, sorts them by MortgageStopDocumentType and
        /// returns them as a non-generic IList.
        /// </summary>
        public IList GetMortgageStopDocuments(long mortgage_Id)
        {
            return _unitOfWork.ExecuteQuery<EPGUMortgageStopDocument>("SELECT * FROM EPGUMortgageStopDocumentSet WHERE EPGUMortgageStatement_Id=" + mortgage_Id + " ORDER BY MortgageStopDocumentType").ToList();
        }

        public override void DeleteAndCommit(EPGUMortgageStopDocument entity)
        {
            // The Id is copied before the base delete, so the photocopy filter uses the value the
            // entity held beforehand.
            var entityId = entity.Id; 
            base.DeleteAndCommit(entity);
            // A photocopy belongs to this document when Object_Id equals its Id and ObjectType is
            // "EPGUMortgageStatement" followed by the stop-document photocopy type constant.
            if (_unitOfWork.DbSet<EPGUPhotocopy>().Any(x => x.Object_Id == entityId && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.StopMortgageDocument))
            {
                foreach (var photocopy in _unitOfWork.DbSet<EPGUPhotocopy>().Where(x => x.Object_Id == entityId && x.ObjectType == "EPGUMortgageStatement" + EPGUPhotocopyTypeConsts.StopMortgageDocument).ToList())
                {
                    _unitOfWork.DbSet<EPGUPhotocopy>().Remove(photocopy);
                }
            }
            // Commits the photocopy removals.
            _unitOfWork.SaveChanges();
        }

        public List<EPGUMortgageStopDocument> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUMortgageStatement_Id == id).ToList();
        }

    }
}
