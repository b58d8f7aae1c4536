/*
 * Reads the vwEPGUStatementExport view for the current region, either in full or only the rows
 * changed after a given timestamp, ordered by UpdateTimestamp. GetCountCurrent counts the same
 * incremental slice that GetCurrent returns.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementExportViewDAO : AbstractRegisterDAO<EPGUStatementExportView>
    {
        protected override string registerName
        {
            get { return LogReportConsts.RegisterEPGUCarCheckupStatement; }
        }
        protected override string viewName
        {
            get { return "vwEPGUStatementExport"; }
        }
        protected override string orderBy
        {
            get { return "UpdateTimestamp"; }
        }

        public EPGUStatementExportViewDAO(UnitOfWorkBase context) : base(context)
        {

        }

        public override List<EPGUStatementExportView> GetAll()
        {
            // Overrides the base GetAll to restrict rows to Current.RegionCode.
            return this._unitOfWork.ExecuteQuery<EPGUStatementExportView>(@"SELECT * FROM " + viewName + @" WHERE ServiceTypeRegionCode =" + Current.RegionCode + @" ORDER BY " + orderBy).ToList();
        }

        public List<EPGUStatementExportView> GetCurrent(long minTimestamp)
        {
            // The comparison is strict, so passing the largest UpdateTimestamp already handled
            // returns only newer rows. For example, a minTimestamp of 500 excludes a row at 500
            // and includes one at 501.
            return _unitOfWork.ExecuteQuery<EPGUStatementExportView>(@"SELECT * FROM " + viewName + @" WHERE ServiceTypeRegionCode =" + Current.RegionCode + @" And UpdateTimestamp>" + minTimestamp + @" ORDER BY " + orderBy).ToList();
        }

        public int GetCountCurrent(long minTimestamp)
        {
            // COUNT(PguId) skips rows whose PguId is NULL. An aggregate always yields one row, so
            // First() has a value to return.
            return _unitOfWork.ExecuteQuery<int>(@"SELECT Count(PguId) FROM " + viewName + @" WHERE ServiceTypeRegionCode =" + Current.RegionCode + @" And UpdateTimestamp>" + minTimestamp).First();
        }
    }
}
