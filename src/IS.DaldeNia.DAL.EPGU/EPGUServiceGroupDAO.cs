/*
 * Looks up EPGU service groups in three ways: by a list of ids, by a single id for its name, and
 * as the set of groups that some service type refers to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUServiceGroupDAO : AbstractDAO<EPGUServiceGroup>
    {
        #region Public constructors

        public EPGUServiceGroupDAO(UnitOfWorkBase context) : base(context)
        { }

        #endregion

        #region Public methods

        public List<EPGUServiceGroup> GetByServiceNumbers(long[] serviceNumbers)
        {
            // Each value in serviceNumbers is matched against the group's Id. Values with no
            // matching group are simply absent from the result.
            return this.DbSet.Where(x => serviceNumbers.Contains(x.Id)).ToList();
        }

        public string GetGroupNameById(long id)
        {
            // Returns null when no group has this id.
            return this.DbSet.FirstOrDefault(x => x.Id == id)?.Name;
        }

        public List<EPGUServiceGroup> GetByActiveForRegion()
        {
            // The LEFT JOIN combined with IS NOT NULL keeps only groups whose Id appears as
            // ServiceGroup in EPGUServiceTypeSet. DISTINCT in the subquery keeps each such group
            // to one row.
            return this._unitOfWork.ExecuteQuery<EPGUServiceGroup>(@"SELECT sg.* FROM EPGUServiceGroupSet sg
                                                                LEFT JOIN (SELECT distinct ServiceGroup FROM EPGUServiceTypeSet) st on st.ServiceGroup = sg.Id
                                                                WHERE st.ServiceGroup IS NOT NULL").ToList();
        }

        #endregion
    }
}
