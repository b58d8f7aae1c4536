using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// DAO настроек региона
    /// </summary>
    public class RegionOptionDAO : AbstractDAO<RegionOption>
    {
        public RegionOptionDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Настройка по её номеру
        /// </summary>
        public RegionOption Get(long id)
        {
            return DbSet.FirstOrDefault(x => x.Id == id);
        }
    }
}
