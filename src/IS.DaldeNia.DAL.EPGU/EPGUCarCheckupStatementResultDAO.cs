/*
 * Reads car inspection statement results, returning the first result linked to a statement id, or
 * null when there is none.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarCheckupStatementResultDAO:AbstractDAO<EPGUCarCheckupStatementResult>
    {

        public EPGUCarCheckupStatementResultDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

         public EPGUCarCheckupStatementResult GetByStatementId(long id)
         {
             return DbSetView.Where(x => x.EPGUCarCheckupStatement_Id == id).FirstOrDefault();
         }

    }
}
