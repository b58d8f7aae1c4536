/*
 * Maps a CodeForForm value to the matching SlotServiceType's database id or slot duration.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSlotServiceTypeDAO : AbstractDAO<SlotServiceType>
    {
        #region Public constructor

        public EPGUSlotServiceTypeDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Получение БД id услуги по ее id в экспорте
        /// </summary>
        /// <returns></returns>
        public long? GetByIdCodeForForm(long code)
        {
            // Returns null when no row has this code. With several matches, no order is given, so
            // the row taken is whichever the database returns first.
            return DbSet
                    .Where(x => x.CodeForForm == code)
                    .FirstOrDefault()?.Id;
        }

        public int GetByDurationCodeForForm(long code)
        {
            // A missing code gives a duration of 0 rather than null.
            return DbSet
                   .Where(x => x.CodeForForm == code)
                   .FirstOrDefault()?.Duration ?? 0;
        }

        #endregion
    }
}
