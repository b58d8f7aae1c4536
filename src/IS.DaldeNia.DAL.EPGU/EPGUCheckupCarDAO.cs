/*
 * Reads the checkup car rows linked to one car checkup statement, and writes one column on a
 * single row by raw SQL.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCheckupCarDAO : AbstractDAO<EPGUCheckupCar>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUCheckupCarDAO(UnitOfWorkBase context)
            : base(context) {}

        public List<EPGUCheckupCar> Get(long id)
        {
            return DbSetView.Where(x => x.EPGUCarCheckupStatement_Id == id).ToList();
        }

        public void SetGrz(long id, string grz)
        {
            // The id fills placeholder {0} and grz fills {1}, so only the GrzFromOperation column
            // of the row with that Id changes.
            _unitOfWork.ExecuteCommand("Update EPGUCheckupCarSet SET GrzFromOperation={1} WHERE Id = {0}", id, grz);
        }
    }
}
