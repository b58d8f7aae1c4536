/*
 * Extends the base data access object with a lookup that returns the rows belonging to one
 * statement, narrowed and ordered by dynamic search and sort settings.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUIssueBlankToManufacturerPSMWebDAO : EPGUIssueBlankToManufacturerPSMDAO
    {
        public EPGUIssueBlankToManufacturerPSMWebDAO(UnitOfWorkBase context) : base(context)
        {
        }
        /// <summary>
        /// Filters by EPGUIssueBlankToManufacturerId, then applies searchBy and searchByType; when
        /// sort gives no order, defaultSortString is used.
        /// </summary>
        public List<EPGUIssueBlankToManufacturerPSM> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType, string sort, string defaultSortString = "Code: true")
        {
            return DbSetView.Where(p => p.EPGUIssueBlankToManufacturerId == id).WhereDynamic(searchBy, searchByType).OrderDynamic(sort, defaultSortString).ToList();
        }
    }
}
