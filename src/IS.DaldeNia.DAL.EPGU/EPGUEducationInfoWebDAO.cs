/*
 * Returns the education-info rows linked to one education-license statement, narrowed by the
 * caller's dynamic filters and ordered by the given sort or the default one.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Builder;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;
namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUEducationInfoWebDAO : EPGUEducationInfoDAO
    {
        #region Constructors

        public EPGUEducationInfoWebDAO(UnitOfWorkBase context) : base(context) { }

        #endregion

        #region Methods

        /// <summary>
        /// Rows are matched on EPGUEducationLicenseStatement_Id, and the default sort string names
        /// the Code column. The query runs once, at ToList.
        /// </summary>
        public List<EPGUEducationInfo> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy,
            IDictionary<string, string> searchByType, string sort, string defaultSortString = "Code: true")
        {
            return DbSetView
                .Where(x => x.EPGUEducationLicenseStatement_Id == id)
                .WhereDynamic(searchBy, searchByType)
                .OrderDynamic(sort, defaultSortString)
                .ToList();
        }

        #endregion
    }
}
