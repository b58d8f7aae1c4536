using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// dao, позволяюзих получить данные по типам причин отказа для заявления согласно спецификации
    /// </summary>
    public class EPGUStatementStatusNoteTypeDAO : AbstractDAO<EPGUStatementStatusNoteType>
    {
        public EPGUStatementStatusNoteTypeDAO(UnitOfWorkBase context) : base(context)
        {
        }

        /// <summary>
        /// Returns the refusal-reason types linked to one service type. The list is empty when
        /// there are none.
        /// </summary>
        public List<EPGUStatementStatusNoteType> GetForServiceType(long serviceTypeId)
        {
            return this.DbSet.Where(x => x.EPGUServiceType_Id == serviceTypeId).ToList();
        }
    }
}
