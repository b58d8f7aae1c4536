/*
 * Builds the main query for the sent-statement view, keeping only rows whose CreateDate falls
 * within the period given in the register query parameters.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common.DAL.Abstract;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSentStatementWebDAO : AbstractViewDAO<EPGUSentStatementView>
    {
        public EPGUSentStatementWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork)
        {
        }

        protected override string GetMainQueryString(BaseQueryParam param)
        {
            var parameter = param as RegisterQueryParam;

            // A missing start or end date widens the range: the start falls back to
            // DateHelper.TaltatorBeginDate and the end to the current moment.
            var startDate = DateHelper.StartOfDay(parameter.StartDate) ?? DateHelper.TaltatorBeginDate;
            var endDate = DateHelper.EndOfDay(parameter.EndDate) ?? DateTime.Now;

            return _unitOfWork.BuildQueryString(
                "SELECT * FROM vwEPGUSentStatement WHERE CreateDate BETWEEN {0} AND {1}",
                startDate, endDate
            );
        }

    }
}
