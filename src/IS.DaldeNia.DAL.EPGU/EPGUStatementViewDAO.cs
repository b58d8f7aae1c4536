using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO сводного представления заявлений ЕПГУ всех групп услуг
    /// </summary>
    public class EPGUStatementViewDAO : AbstractDAO<EPGUStatementView>
    {
        public EPGUStatementViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Группа услуг заявления
        /// </summary>
        public long? GetServiceGroupByPguId(string pguId)
        {
            return _unitOfWork.ExecuteQuery<long?>("SELECT ServiceGroup FROM vwEPGUStatement WHERE PguId = {0}", pguId).FirstOrDefault();
        }
    }
}
