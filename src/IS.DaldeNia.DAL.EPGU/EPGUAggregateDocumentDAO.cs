/*
 * Reads and deletes aggregate documents that belong to a car registration statement. A single
 * document is loaded with its aggregate type. A statement's documents are listed either through
 * raw SQL, ordered by document type, or through the view set filtered by statement id, unordered.
 * Deleting a document also removes its attached photocopies and saves those removals in a second
 * commit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAggregateDocumentDAO : AbstractDAO<EPGUAggregateDocument>
    {
        public EPGUAggregateDocumentDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public override EPGUAggregateDocument GetById(long id)
        {
            // Eager-loads AggregateType. Single throws when no row, or more than one row, has the
            // id.
            return this.DbSet.Include(x => x.AggregateType).Single(x => x.Id == id);
        }

        public IList GetAggregateDocuments(long registration_Id)
        {
            string sqlQuery = string.Format(
                "SELECT * FROM EPGUAggregateDocumentSet WHERE EPGUCarRegistrationStatement_Id={0}"
                + " ORDER BY AggregateDocumentType",
                registration_Id.ToString());
            return this._unitOfWork.ExecuteQuery<EPGUAggregateDocument>(sqlQuery).ToList();
        }

        /// <summary>
        /// The id is copied before the base delete and commit runs. Photocopies are matched on that
        /// id plus an object type built from the statement prefix and the aggregate-document
        /// constant.
        /// </summary>
        public override void DeleteAndCommit(EPGUAggregateDocument entity)
        {
            long entityId = entity.Id;
            base.DeleteAndCommit(entity);
            if (this._unitOfWork.DbSet<EPGUPhotocopy>()
                    .Any(x => x.Object_Id == entityId
                            && x.ObjectType == ("EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.AggregateDocument)))
            {
                foreach (var p in this._unitOfWork.DbSet<EPGUPhotocopy>().Where(x => 
                    x.Object_Id == entityId && x.ObjectType == ("EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.AggregateDocument)).ToList())
                {
                    this._unitOfWork.DbSet<EPGUPhotocopy>().Remove(p);
                }
            }
            this._unitOfWork.SaveChanges();
        }

        public List<EPGUAggregateDocument> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUCarRegistrationStatement_Id == id).ToList();
        }
    }
}
