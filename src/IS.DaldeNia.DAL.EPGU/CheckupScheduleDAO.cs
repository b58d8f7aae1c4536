/*
 * Reads and deletes inspection schedule slots. Day, interval, delete and PguId-by-time calls are
 * limited to Current.Inspectorate_Id, while lookup by PguId and the after-date query search every
 * inspectorate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class CheckupScheduleDAO : AbstractDAO<CheckupSchedule>
    {
        public CheckupScheduleDAO(UnitOfWorkBase context) : base(context)
        {
        }

        public List<CheckupSchedule> GetByDay(DateTime date)
        {
            // Matches on the calendar date only, so slots at 09:30 and at 17:00 on that date are
            // both returned, whatever time of day is passed in.
            return DbSetView.Where(x => x.StartDate.Value.Day == date.Day
                                        && x.StartDate.Value.Month == date.Month
                                        && x.StartDate.Value.Year== date.Year
                                        && Current.Inspectorate_Id == x.Inspectorate_Id).OrderBy(x=>x.StartDate).ToList();
        }

        public List<CheckupSchedule> GetByInterval(DateTime date1, DateTime date2)
        {
            // Overlap test where a slot ends at StartDate plus Duration minutes. A 10:00 slot of
            // 30 minutes is returned for 10:15–11:00 but not for 10:30–11:00.
            using (new UnitOfWork(false))
            return _unitOfWork.ExecuteQuery<CheckupSchedule>(@"SELECT css.* FROM CheckupScheduleSet css WHERE DATEADD(minute, css.Duration, css.StartDate)>{0} AND css.StartDate<{1} AND Inspectorate_Id={2}",date1,date2,Current.Inspectorate_Id).ToList();
        }

        public void DeleteByTime(DateTime dt)
        {
            // Matches are copied to a list before removal so the set is not changed while the
            // query is read. Every slot at that exact start is removed in one save.
            foreach(var v in _unitOfWork.DbSet<CheckupSchedule>().Where(x=>x.StartDate==dt && x.Inspectorate_Id == Current.Inspectorate_Id).ToList())
                _unitOfWork.DbSet<CheckupSchedule>().Remove(v);

            _unitOfWork.SaveChanges();
        }

        public string GetPguIdByTime(DateTime dt)
        {
            // First throws when no slot of this inspectorate starts exactly at dt.
            var res = _unitOfWork.DbSet<CheckupSchedule>().Where(x => x.StartDate == dt && x.Inspectorate_Id == Current.Inspectorate_Id).First();
            return res.PguId;
        }

        public CheckupSchedule GetByPguId(string pguId)
        {
            return DbSetView.Where(x => x.PguId == pguId).FirstOrDefault();
        }

        public List<CheckupSchedule> GetForCheckExists(DateTime date, int? period)
        {
            return DbSetView.Where(x => x.StartDate >= date && x.Duration!=period).OrderBy(x=>x.StartDate).ToList();
        }
    }
}
