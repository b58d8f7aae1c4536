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
        /// <summary>
        /// Роль работы с заявлениями ПГУ
        /// </summary>
        public const string PguRoleName = "ПГУ";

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

        /// <summary>
        /// Роли ПГУ инспектора
        /// </summary>
        public List<InspectorRole> GetRolePguByInspectorId(long inspectorId)
        {
            return DbSet.Where(x => x.Inspector_Id == inspectorId && x.Role.Name == PguRoleName).ToList();
        }
    }
}
