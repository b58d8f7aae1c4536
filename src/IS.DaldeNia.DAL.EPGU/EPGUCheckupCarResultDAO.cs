/*
 * Reads per-car inspection results, returning the first result linked to a statement car id, or
 * null when there is none.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCheckupCarResultDAO:AbstractDAO<EPGUCheckupCarResult>
    {
         public EPGUCheckupCarResultDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public EPGUCheckupCarResult GetByStatementCarId(long id)
         {
             return DbSetView.Where(x => x.EPGUCheckupCar_Id == id).FirstOrDefault();
         }
    }
}
