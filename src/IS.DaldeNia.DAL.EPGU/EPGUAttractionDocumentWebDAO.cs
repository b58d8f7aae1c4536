/*
 * Loads the attraction documents of one statement, narrows them with the caller's dynamic filters,
 * and sorts them by the caller's sort string, passing Code as the default sort string to
 * OrderDynamic.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAttractionDocumentWebDAO : EPGUAttractionDocumentDAO
    {
        public EPGUAttractionDocumentWebDAO(UnitOfWorkBase context) : base(context) { }

        public List<EPGUAttractionDocument> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType, string sort, string defaultSortString = "Code: true")
        {
            // The statement filter runs first, so the dynamic filters can only narrow that
            // statement's documents; ToList runs the query at once.
            return DbSetView.Where(x => x.EPGUAttractionStatement_Id == id).WhereDynamic(searchBy, searchByType).OrderDynamic(sort, defaultSortString).ToList();
        }
    }
}
