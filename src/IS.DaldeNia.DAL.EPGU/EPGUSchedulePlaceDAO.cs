/*
 * Lists active schedule places ordered by Name, optionally narrowed to one inspectorate.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSchedulePlaceDAO : AbstractDAO<SchedulePlace>
    {
        #region Constructor
        public EPGUSchedulePlaceDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork)
        {
        }
        #endregion

        public List<SchedulePlace> Get(long? inspectorateId)
        {
            // A null inspectorateId drops the inspectorate test, so Get(null) returns the same
            // rows as GetActive.
            return this.DbSet.Where(x => (inspectorateId == null || x.Inspectorate_Id == inspectorateId) && x.IsActive).
                             OrderBy(x => x.Name).ToList();
        }

        public List<SchedulePlace> GetActive()
        {
            return this.DbSet.Where(x => x.IsActive).
                              OrderBy(x => x.Name).ToList();
        }
    }
}
