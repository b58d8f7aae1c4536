/*
 * Returns one page of a region's EPGU service types, filtered and sorted by dynamic grid settings,
 * together with the total number of matches.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUServiceTypeWebDAO : EPGUServiceTypeDAO
    {
        public EPGUServiceTypeWebDAO(UnitOfWorkBase context) : base(context)
        {
        }

        /// <summary>
        /// Данные для таблицы
        /// </summary>
        public List<EPGUServiceType> GetWithPaging(long regionCode, int start, int limit,
            IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType, string sortBy, string defaultSortBy, out int count)
        {
            // The total is counted before paging, so it covers every matching row in the region.
            count = _unitOfWork.DbSet<EPGUServiceType>().WhereDynamic(searchBy, searchByType).Where(x => x.RegionCode == regionCode).ToList().Count;

            // Skip and Take run in memory after the rows are loaded; with start 20 and limit 10
            // the page holds matches 21 to 30.
            return _unitOfWork.DbSet<EPGUServiceType>().WhereDynamic(searchBy, searchByType).OrderDynamic(sortBy, defaultSortBy).Where(x => x.RegionCode == regionCode).Include(x => x.PaidActionType).ToList()
                .Skip(start).Take(limit)
                .ToList();
        }

    }
}
