using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// DAO ролей инспекторов
    /// </summary>
    public class InspectorRoleDAO : AbstractDAO<InspectorRole>
    {
        public InspectorRoleDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Роли инспектора с ролями, переданными ему другими инспекторами
        /// </summary>
        public List<InspectorRole> GetRoleWithDelegated(long inspectorId)
        {
            return DbSet.Include(x => x.Role).Where(x => x.Inspector_Id == inspectorId).ToList();
        }
    }
}
