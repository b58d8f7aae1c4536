/*
 * Declares the register of sent statements over the vwEPGUSentStatement view. It supplies the
 * AbstractRegisterDAO base with the view name, the register name from LogReportConsts, and
 * CreateDate as both the date column and the sort column.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Consts;


namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSentStatementViewDAO : AbstractRegisterDAO<EPGUSentStatementView>
    {
        public EPGUSentStatementViewDAO(UnitOfWork context) : base(context)
        {
        }

        protected override string dateType
        {
            get { return "CreateDate"; }
        }

        protected override string registerName
        {
            get { return LogReportConsts.RegisterSentStatement; }
        }

        protected override string viewName
        {
            get { return "vwEPGUSentStatement"; }
        }

        protected override string orderBy
        {
            get { return "CreateDate"; }
        }
    }
}
