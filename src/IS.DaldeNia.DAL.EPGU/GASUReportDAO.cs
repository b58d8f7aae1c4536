/*
 * Finds a GASU report record by its message id, returning the first match or null when there is
 * none.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class GASUReportDAO : AbstractDAO<GASUReport>
    {
        public GASUReportDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public GASUReport GetByMessageId(string messageId)
        {
            return this.DbSet.Where(x=>x.MessageId==messageId).FirstOrDefault();
        }
    }
}
