/*
 * Reads status history rows from the vwEPGUStatementAllStatus view, newest first by
 * StatusChangeDate. It also supplies the register name, view name and sort column that the
 * AbstractRegisterDAO base works with.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using System.Data.Entity;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusViewDAO : AbstractRegisterDAO<EPGUStatementStatusView>
    {
        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context"></param>
        public EPGUStatementStatusViewDAO(UnitOfWorkBase context)
            : base(context)
        { }

        #endregion

        #region Свойства

        protected override string registerName => LogReportConsts.RegisterEPGUStatementStatusHistory;
        protected override string viewName => "vwEPGUStatementAllStatus";
        protected override string orderBy => "StatusChangeDate";

        public override List<EPGUStatementStatusView> GetAll()
        {
            // Overrides the base GetAll to return the whole view sorted in descending order by
            // StatusChangeDate.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusView>("SELECT * FROM " + viewName + " ORDER BY " + orderBy + " DESC").ToList();
        }

        public List<EPGUStatementStatusView> GetHistory(string object_Id)
        {
            // A null object_Id is sent as an empty string, so the parameter is never null, and
            // only rows whose Object_Id is empty come back.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusView>("SELECT * FROM " + viewName + " WHERE Object_Id={0} ORDER BY " + orderBy + " DESC", object_Id ?? string.Empty).ToList();
        }

        /// <summary>
        /// Последний статус
        /// </summary>
        /// <param name="object_Id"></param>
        /// <returns></returns>
        public EPGUStatementStatusView GetLast(string object_Id)
        {
            // Runs the same query as GetHistory but keeps only the first row, which is the latest
            // status change. It returns null when the object has no history, and when two rows
            // share the same date, which one is picked is not fixed.
            return _unitOfWork.ExecuteQuery<EPGUStatementStatusView>("SELECT * FROM " + viewName + " WHERE Object_Id={0} ORDER BY " + orderBy + " DESC", object_Id ?? string.Empty).FirstOrDefault();
        }

        #endregion
    }
}
