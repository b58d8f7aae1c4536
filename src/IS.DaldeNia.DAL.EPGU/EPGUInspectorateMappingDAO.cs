using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO соответствия инспекций подразделениям ЕПГУ: реестры находят по нему инспекции пользователя
    /// </summary>
    public class EPGUInspectorateMappingDAO : EPGUInspectorateMappingViewNewDAO
    {
        public EPGUInspectorateMappingDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }
    }
}
