/*
 * Returns the personal-data change documents of one statement, with IssueDate as the default sort
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUDocumentChangePersonalDataWebDAO:EPGUDocumentChangePersonalDataDAO
    {
        public EPGUDocumentChangePersonalDataWebDAO(UnitOfWorkBase context) : base(context)
        {
        }

        public List<EPGUDocumentChangePersonalData> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType, string sort, string defaultSortString = "IssueDate: true")
        {
            // The base set comes from the inherited GetByObject(id), so which records match the id
            // depends on that method; the dynamic filters and sort are applied on top of it.
            return GetByObject(id).WhereDynamic(searchBy, searchByType).OrderDynamic(sort, defaultSortString).ToList();
        }
    }
}
