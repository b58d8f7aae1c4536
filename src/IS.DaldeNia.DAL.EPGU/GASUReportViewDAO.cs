/*
 * Returns one page of vwGASUReport rows created within a date range, together with the total
 * number of matching rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class GASUReportViewDAO : AbstractDAO<GASUReportView>
    {
        #region Public constructors

        public GASUReportViewDAO(UnitOfWork unitOfWork) : base(unitOfWork)
        { }

        #endregion

        #region Public methods

        public List<GASUReportView> Get(DateTime? beginDate, DateTime? endDate, int start, int limit, string sort, string search, out int count)
        {
            // Both bounds are adjusted with StartOfDay and EndOfDay before they are bound to {0}
            // and {1}.
            beginDate = beginDate.StartOfDay();
            endDate = endDate.EndOfDay();

            string query = @"SELECT * FROM vwGASUReport WHERE CreateDate BETWEEN {0} AND {1}";
            // The search fragment is appended as given, so it must begin with its own connector
            // such as AND.
            if (!String.IsNullOrWhiteSpace(search))
                query += search;

            // The count query and the page query both keep the {0} and {1} markers, so the same
            // two dates are passed to each. A zero total returns an empty list without running the
            // page query.
            count = _unitOfWork.ExecuteQuery<int>(@"SELECT COUNT(*) FROM (" + query + ") t", beginDate, endDate).First();
            if (count <= 0)
                return new List<GASUReportView>();

            return _unitOfWork.ExecuteQuery<GASUReportView>(GetPagingWithIndex(query, start, limit, sort), beginDate, endDate).ToList();
        }

        #endregion
    }
}
