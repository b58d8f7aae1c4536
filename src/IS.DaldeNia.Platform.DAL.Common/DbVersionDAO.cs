/*
 * Reads the database info row, which holds the region the database serves.
 */
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// DAO сведений о базе
    /// </summary>
    public class DbVersionDAO : AbstractDAO<DbVersion>
    {
        public DbVersionDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        public DbVersion Get()
        {
            // Returns null when the table is empty.
            return DbSet.FirstOrDefault();
        }
    }
}
