/*
 * Lists the state-fee payment rows of one statement, with filtering and sorting supplied by the
 * caller.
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
    public class EPGUPaymentGosTaxWebDAO : EPGUPaymentGosTaxDAO
    {
        #region Constructors

        public EPGUPaymentGosTaxWebDAO(UnitOfWorkBase context) : base(context) { }

        #endregion

        #region Methods

        /// <summary>
        /// The statement restriction comes from the inherited GetByObject(id) rather than an
        /// explicit Where. Dynamic filters and order are layered on its result, and the default
        /// order uses the Date column.
        /// </summary>
        public List<EPGUPaymentGosTax> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy,
            IDictionary<string, string> searchByType, string sort, string defaultSortString = "Date: true")
        {
            return GetByObject(id)
                .WhereDynamic(searchBy, searchByType)
                .OrderDynamic(sort, defaultSortString)
                .ToList();
        }

        #endregion
    }
}
