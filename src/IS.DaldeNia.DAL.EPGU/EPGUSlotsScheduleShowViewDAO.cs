/*
 * Reads cells of the vwEPGUSlotsSchedule view for a given visit time, inspectorate and service
 * type. Both methods run the same parameterized SQL through the unit of work; GetAll returns every
 * matching cell and First returns only one.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO, реализующий функционал представления "График работы"
    /// </summary>
    public class EPGUSlotsScheduleShowViewDAO : AbstractRegisterDAO<EPGUSlotsScheduleView>
    {
        protected override string orderBy
        {
            get { return "VisitTime"; }
        }
        /// <summary>
        /// No register name is defined for this view, so the base class receives null.
        /// </summary>
        protected override string registerName
        {
            get { return null; }
        }
        protected override string viewName
        {
            get { return "vwEPGUSlotsSchedule"; }
        }


        #region Public constructor

        /// <summary>
        /// Инициализирует класс DAO
        /// </summary>
        /// <param name="context">Unit of work</param>
        public EPGUSlotsScheduleShowViewDAO(UnitOfWorkBase context) : base(context)
        { }

        #endregion

        /// <summary>
        /// Отдает все ячейки расписвния работы отд. по времени
        /// </summary>
        /// <returns></returns>
        public List<EPGUSlotsScheduleView> GetAll(DateTime visitTime, long? inspectorate_id, long? serviceType)
        {
            // The {0}, {1} and {2} markers are filled from visitTime, inspectorate_id and
            // serviceType in that order, so the argument order must match the markers. All three
            // conditions are equality tests on the view columns.
            return _unitOfWork.ExecuteQuery<EPGUSlotsScheduleView>(@"select * from " + this.viewName + " WHERE VisitTime = {0} AND Inspectorate_Id ={1} AND ServiceType_Id = {2}", visitTime, inspectorate_id, serviceType).ToList();
        }
        /// <summary>
        /// Отдает первую доступную ячейку
        /// </summary>
        /// <returns></returns>
        public EPGUSlotsScheduleView First(DateTime visitTime, long? inspectorate_id, long? serviceType)
        {
            // Runs the same query as GetAll and returns null when no cell matches. The query has
            // no ORDER BY, so which cell comes back among several is not fixed.
            return _unitOfWork.ExecuteQuery<EPGUSlotsScheduleView>(@"select * from " + this.viewName + " WHERE VisitTime = {0} AND Inspectorate_Id ={1} AND ServiceType_Id = {2}", visitTime, inspectorate_id, serviceType).FirstOrDefault();
        }
    }
}
