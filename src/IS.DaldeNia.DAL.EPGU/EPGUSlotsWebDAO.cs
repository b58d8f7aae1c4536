/*
 * Reads and deletes appointment slot rows in SlotsScheduleSet. Every query is scoped by
 * inspectorate and service type, with an optional place filter. Reads go through either raw
 * parameterised SQL or LINQ over the DbSet. The two delete methods load only Free slots for a day
 * or a time window, remove them, and save once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSlotsWebDAO : EPGUSlotsScheduleDAO
    {
        public EPGUSlotsWebDAO(IS.DaldeNia.Platform.DAL.Common.UnitOfWorkBase context) : base(context)
        {
        }

        public List<EPGUInformationAboutSlots> GetInformationAboutSlotsByInterval(DateTime date1, DateTime date2, long serviceTypeId, long inspectorateId, long? placeId)
        {
            // Arguments {0} to {5} match the trailing values in order. When placeId is null, the
            // {5} fragment is left out of both the subquery and the outer query. FreeSlots counts
            // every row at each VisitTime that passes the outer filters. BusySlots counts Bokked
            // rows at that VisitTime for the same inspectorate and place, with no service type
            // filter.
            return _unitOfWork.ExecuteQuery<EPGUInformationAboutSlots>("SELECT VisitTime, COUNT(VisitTime) AS FreeSlots, (SELECT COUNT(Status) FROM SlotsScheduleSet WHERE VisitTime = s.VisitTime  AND Status = {0} AND Inspectorate_Id={3}" + (placeId.HasValue ? " AND SchedulePlace_Id = {5} " : string.Empty) + ")  AS BusySlots FROM SlotsScheduleSet s WHERE VisitTime BETWEEN {1} AND {2} AND Inspectorate_Id={3} AND ServiceType_Id={4}" + (placeId.HasValue ? " AND SchedulePlace_Id = {5} " : string.Empty) + " GROUP BY VisitTime ORDER BY VisitTime", Core.Data.Domain.EPGU.EPGUSlotsSheduleStatusConst.Bokked, date1, date2, inspectorateId, serviceTypeId, placeId).ToList();
        }

        /// <summary>
        /// Removes only Free slots between the start and end of dt's day. Booked slots stay in
        /// place.
        /// </summary>
        public void DeleteByDay(DateTime dt, long serviceType_id, long inspectorate_id, long? placeId)
        {
            var startTime = DateHelper.StartOfDay(dt);
            var endTime = DateHelper.EndOfDay(dt);
            var queryResult =
                _unitOfWork.DbSet<SlotsSchedule>().Where(
                    x => x.VisitTime >= startTime && x.VisitTime <= endTime && x.ServiceType_Id == serviceType_id && x.Status == Core.Data.Domain.EPGU.EPGUSlotsSheduleStatusConst.Free && x.Inspectorate_Id == inspectorate_id);
            // A null placeId removes the place filter, so slots at every place of the inspectorate
            // are deleted.
            if (placeId.HasValue)
            {
                queryResult = queryResult.Where(x => x.SchedulePlace_Id == placeId);
            }
            // The rows are loaded into a list first, so Remove never changes the set while the
            // query is still being enumerated.
            var listForDelete = queryResult.ToList();

            foreach (var item in listForDelete)
            {
                _unitOfWork.DbSet<SlotsSchedule>().Remove(item);
            }
            // One SaveChanges call commits all removals together. It still runs when nothing
            // matched.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Only the time of day is taken from startTime and endTime; the date comes from dt.
        /// </summary>
        public void DeleteByInterval(DateTime dt, DateTime startTime, DateTime endTime, long serviceType_id, long inspectorate_id, long? placeId)
        {
            // Seconds and milliseconds are dropped. A startTime of 09:30:45 becomes dt's date at
            // 09:30:00, and the range includes both ends.
            startTime = new DateTime(dt.Year, dt.Month, dt.Day, startTime.Hour, startTime.Minute, 0, 0);
            endTime = new DateTime(dt.Year, dt.Month, dt.Day, endTime.Hour, endTime.Minute, 0, 0);
            var queryResult =
                _unitOfWork.DbSet<SlotsSchedule>().Where(x => x.VisitTime >= startTime && x.VisitTime <= endTime && x.ServiceType_Id == serviceType_id && x.Status == Core.Data.Domain.EPGU.EPGUSlotsSheduleStatusConst.Free && x.Inspectorate_Id == inspectorate_id);
            if (placeId.HasValue)
            {
                queryResult = queryResult.Where(x => x.SchedulePlace_Id == placeId);
            }
            var listForDelete = queryResult.ToList();

            foreach (var item in listForDelete)
            {
                _unitOfWork.DbSet<SlotsSchedule>().Remove(item);
            }
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Returns the slots of one day that have the given status, ordered by VisitTime, with the
        /// place filter only when placeId is set.
        /// </summary>
        public List<SlotsSchedule> GetByDayAndStatus(DateTime day, string status, long inspectorateId, long serviceTypeId, long? placeId)
        {
            var startOfTheDay = DateHelper.StartOfDay(day);
            var endOfTheDay = DateHelper.EndOfDay(day);
            var queryResult = DbSet.Where(x => x.VisitTime >= startOfTheDay && x.VisitTime <= endOfTheDay && x.Inspectorate_Id == inspectorateId && x.ServiceType_Id == serviceTypeId && x.Status == status);
            if (placeId.HasValue)
            {
                queryResult = queryResult.Where(x => x.SchedulePlace_Id == placeId);
            }
            return queryResult.OrderBy(x => x.VisitTime).ToList();
        }

        /// <summary>
        /// Matches VisitTime exactly, so time must equal the stored value to the last tick.
        /// </summary>
        public List<SlotsSchedule> GetByTimeAndStatus(DateTime time, string status, long inspectorateId, long serviceTypeId, long? placeId)
        {
            var queryResult = DbSet.Where(x => x.VisitTime == time && x.Inspectorate_Id == inspectorateId && x.ServiceType_Id == serviceTypeId && x.Status == status);
            if (placeId.HasValue)
            {
                queryResult = queryResult.Where(x => x.SchedulePlace_Id == placeId);
            }
            return queryResult.OrderBy(x => x.VisitTime).ToList();
        }

        /// <summary>
        /// BETWEEN includes both ends. The {4} placeholder is added only when placeId has a value.
        /// </summary>
        public List<SlotsSchedule> GetByInterval(DateTime startOfInterval, DateTime endOfInterval, long inspectorate, long serviceType_id, long? placeId)
        {
            return _unitOfWork.ExecuteQuery<SlotsSchedule>("SELECT * FROM SlotsScheduleSet WHERE VisitTime BETWEEN {0} AND {1} AND ServiceType_Id = {2} AND Inspectorate_Id={3}" + (placeId.HasValue ? " AND SchedulePlace_Id = {4} " : string.Empty), startOfInterval, endOfInterval, serviceType_id, inspectorate, placeId).ToList();
        }
    }

}
