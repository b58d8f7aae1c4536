using System.Linq;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// DAO инспекций
    /// </summary>
    public class InspectorateDAO : AbstractDAO<Inspectorate>
    {
        public InspectorateDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Инспекция без подгрузки связанных данных
        /// </summary>
        public Inspectorate GetByIdWithoutItems(long id)
        {
            return DbSet.AsNoTracking().FirstOrDefault(x => x.Id == id);
        }
    }
}
