using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO сообщений обмена с УСМТ
    /// </summary>
    public class USMTInformationMessageDAO : AbstractDAO<USMTInformationMessage>
    {
        public USMTInformationMessageDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Последнее сообщение по заявлению
        /// </summary>
        public USMTInformationMessage GetByPguId(string pguId)
        {
            return DbSet.Where(x => x.PguId == pguId).OrderByDescending(x => x.Id).FirstOrDefault();
        }
    }
}
