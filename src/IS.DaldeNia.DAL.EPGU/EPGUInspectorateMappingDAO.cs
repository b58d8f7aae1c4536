using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO соответствия инспекций кодам инспекций ЕПГУ: реестры находят по нему инспекции пользователя
    /// </summary>
    public class EPGUInspectorateMappingDAO : AbstractDAO<EPGUInspectorateMapping>
    {
        public EPGUInspectorateMappingDAO(UnitOfWorkBase context)
            : base(context)
        {
        }
    }
}
