/*
 * Reads and changes appointment slots in SlotsScheduleSet, mixing SQL run through the unit of work
 * with LINQ over DbSet and DbSetView. Several queries scope rows to Current.Inspectorate_Id, while
 * others take the inspectorate or place as a parameter. Most lookups treat a slot as bookable when
 * its status is not Bokked, but DeleteByTime only removes rows in the Free status. DeleteByTime
 * and AddSlot call SaveChanges themselves, and SetSlotPguIdById runs an UPDATE command directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSlotsScheduleDAO : AbstractDAO<SlotsSchedule>
    {
        public EPGUSlotsScheduleDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork) {}

        public List<SlotsSchedule> GetByInterval(DateTime date1, DateTime date2,long serviceType_id, int? duration = null)
        {
            // With a duration, a slot matches when it overlaps the window: its end (VisitTime plus
            // duration minutes) is after date1 and it starts before date2. For date1 10:00, date2
            // 11:00 and a duration of 30, a 9:45 slot ends at 10:15 and is included, while an
            // 11:00 slot is not.
            if (duration != null) return _unitOfWork.ExecuteQuery<SlotsSchedule>("SELECT * FROM SlotsScheduleSet WHERE DATEADD(minute, {3}, VisitTime)>{0} AND VisitTime<{1} AND ServiceType_Id = {2} AND Inspectorate_Id="+ Current.Inspectorate_Id, date1, date2,serviceType_id, duration).ToList();
            // Without a duration only the start time is tested, and BETWEEN includes both ends, so
            // a slot at exactly date2 is returned.
            return _unitOfWork.ExecuteQuery<SlotsSchedule>("SELECT * FROM SlotsScheduleSet WHERE VisitTime BETWEEN {0} AND {1} AND ServiceType_Id = {2} AND Inspectorate_Id=" + Current.Inspectorate_Id, date1, date2,serviceType_id).ToList();
        }

        public List<EPGUInformationAboutSlots> GetByDay(DateTime date, long serviceType_id, long? placeId = null)
        {
            // Returns one row per distinct VisitTime on the given calendar day, matched by its
            // day, month and year parts. FreeSlots counts every matching row at that time whatever
            // its status, and the correlated subquery's BusySlots counts those with the Bokked
            // status. The place filter is added to both the outer query and the subquery only when
            // placeId has a value, and then refers to argument index 6.
            return _unitOfWork.ExecuteQuery<EPGUInformationAboutSlots>(
                "SELECT VisitTime, COUNT(VisitTime) AS FreeSlots, " +
                "(SELECT COUNT(Status) FROM SlotsScheduleSet WHERE VisitTime = s.VisitTime and Status = {0} AND ServiceType_Id = {4} AND Inspectorate_Id="+ Current.Inspectorate_Id + (placeId.HasValue ? " AND SchedulePlace_Id = {6}" : string.Empty) + ") "+
                " AS BusySlots " +
                "FROM SlotsScheduleSet s " +
                " WHERE DAY(VisitTime) = {1} AND MONTH(VisitTime) = {2} AND YEAR(VisitTime) = {3} AND ServiceType_Id = {4} AND Inspectorate_Id=" + Current.Inspectorate_Id + (placeId.HasValue ? " AND SchedulePlace_Id = {6}" : string.Empty) +
                " GROUP BY VisitTime ORDER BY VisitTime",EPGUSlotsSheduleStatusConst.Bokked, date.Day, date.Month, date.Year,serviceType_id, Current.Inspectorate_Id, placeId
                ).ToList();
        }

        public void DeleteByTime(DateTime dt, long serviceType_id, long inspectorate_id, bool isAll = false)
        {
            // Only Free rows are candidates, so booked slots at that time stay untouched.
            foreach(var row in _unitOfWork.DbSet<SlotsSchedule>().
                Where(x => x.VisitTime == dt && x.ServiceType_Id == serviceType_id
                    && x.Status == EPGUSlotsSheduleStatusConst.Free && x.Inspectorate_Id == inspectorate_id).ToList())
            {
                _unitOfWork.DbSet<SlotsSchedule>().Remove(row);
                // Without isAll just the first matching row is removed; with it, every free row at
                // that time goes.
                if(!isAll)break;
            }
            // Runs once after the loop, and also when nothing matched.
            _unitOfWork.SaveChanges();
        }

        public string GetPguIdByTime(DateTime dt, long serviceType_id)
        {
            // First throws when no slot matches. With several slots at that time, the PguId comes
            // from whichever row the database returns first.
            return
                _unitOfWork.DbSet<SlotsSchedule>().Where(x => x.VisitTime == dt && x.ServiceType_Id == serviceType_id)
                    .First()
                    .PguId;
        }

        /// <summary>
        /// Returns slots from date onward whose Duration differs from period, ordered by time.
        /// </summary>
        public List<SlotsSchedule> GetForCheckExists(DateTime date,int? period)
        {
            return DbSetView
                .Where(x=>x.VisitTime >= date
                    && x.Duration != period)
                .OrderBy(x => x.VisitTime).ToList();
        }

        public List<SlotsSchedule> GetSlotsSheduleForInspectorate(long inspectorateId, long serviceId, bool isSingle, long? placeId = null)
        {
            // The start offset is in hours, from the PreregistrationTerm option. A missing option
            // or the value "0" falls back to 24, and a non-numeric value makes int.Parse throw.
            var regionValueOption = new RegionOptionDAO(this._unitOfWork).Get((long)RegionOptionLiteral.PreregistrationTerm);
            var hourValue = regionValueOption != null && regionValueOption.ValueData != "0"
                ? int.Parse(regionValueOption.ValueData)
                : 24;
            // The end offset is in days, from PreregistrationTermFuture, and defaults to 30 the
            // same way. With options 48 and 14, the window runs from two days ahead to fourteen
            // days ahead of now.
            var regionValueOptionFuture = new RegionOptionDAO(this._unitOfWork).Get((long)RegionOptionLiteral.PreregistrationTermFuture);
            var daysValue = regionValueOptionFuture != null && regionValueOptionFuture.ValueData != "0"
                ? int.Parse(regionValueOptionFuture.ValueData)
                : 30;
            var date = DateTime.Now.AddHours(hourValue);
            var endDate = DateTime.Now.AddDays(daysValue);
            if(isSingle)
            {
                // In single mode the serviceId argument is ignored, and the service type is looked
                // up by the SelectMedic literal instead.
                long? serviceType = new EPGUSlotServiceTypeDAO(_unitOfWork).GetByIdCodeForForm(SlotServiceTypeLiteral.SelectMedic);
                var serviceTypeDetails =
                    DbSetView.Where(
                        x =>
                            x.VisitTime >= date &&
                            x.VisitTime <= endDate && x.Inspectorate_Id == inspectorateId &&
                            x.ServiceType_Id == serviceType && x.Status != EPGUSlotsSheduleStatusConst.Bokked);
                if(placeId != null)
                {
                    serviceTypeDetails = serviceTypeDetails.Where(x => x.SchedulePlace_Id == placeId);
                }
                return serviceTypeDetails.OrderBy(x => x.VisitTime).ToList();
            }
            else
            {
                var serviceTypeDetails =
                    DbSetView.Where(
                        x =>
                            x.VisitTime >= date &&
                            x.VisitTime <= endDate && x.Inspectorate_Id == inspectorateId &&
                            x.ServiceType_Id == serviceId && x.Status != EPGUSlotsSheduleStatusConst.Bokked);
                if (placeId != null)
                {
                    serviceTypeDetails = serviceTypeDetails.Where(x => x.SchedulePlace_Id == placeId);
                }

                return
                    serviceTypeDetails
                        .OrderBy(x => x.VisitTime).ToList();
            }
        }

        public SlotsSchedule GetSlotBySlotId(Guid slotId)
        {
            // Single throws when no slot, or more than one slot, has this SlotsId.
            return DbSet.Where(x => x.SlotsId == slotId).Single();
        }
        public SlotsSchedule GetSlotByBookId(string bookId)
        {
            // The same rule applies to BookId: exactly one row must match.
            return DbSet.Where(x => x.BookId == bookId).Single();
        }
        public SlotsSchedule GetSlotByPguId(string pguId)
        {
            return DbSet.Where(x => x.PguId == pguId).FirstOrDefault();
        }
        public SlotsSchedule GetSlotByEsiaId(string esiaId)
        {
            // Only slots not yet linked to a statement are considered, and a null esiaId is sent
            // as an empty string.
            return _unitOfWork.ExecuteQuery<SlotsSchedule>("SELECT * FROM SlotsScheduleSet WHERE EsiaId = {0}" +
                                                           " AND PguId IS NULL", esiaId ?? string.Empty).FirstOrDefault();
        }

        public void SetSlotPguIdById(long id, string pguId)
        {
            // Goes straight to the database rather than through tracked entities, and a null pguId
            // is stored as an empty string.
            _unitOfWork.ExecuteCommand("Update SlotsScheduleSet Set PguId = {0} WHERE Id="+id, pguId ?? string.Empty);
        }

        public List<SlotsSchedule> GetListSlotByBookId(string bookId, Guid slotId)
        {
            // Returns the other slots that share a BookId, leaving out the slot given by slotId.
            return DbSet.Where(x => x.BookId == bookId && x.SlotsId != slotId).ToList();
        }
        public void AddSlot(DateTime visitTime, long? serviceType, int interval)
        {
            // The new slot belongs to the current inspectorate, starts Free with no PguId and gets
            // a fresh SlotsId. SchedulePlace_Id is not set here.
            var slotsSchedule = new SlotsSchedule()
                {
                    SlotsId = Guid.NewGuid(),
                    Inspectorate_Id = Current.Inspectorate_Id,
                    PguId = null,
                    VisitTime = visitTime,
                    Status = EPGUSlotsSheduleStatusConst.Free,
                    Duration = interval,
                    ServiceType_Id = serviceType,
                 
                };

            _unitOfWork.DbSet<SlotsSchedule>().Add(slotsSchedule);
            // Saved immediately, so each call costs one round trip.
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// выдает свободный слот на указанное время
        /// </summary>
        /// <param name="dt">Дата и время слота</param>
        /// <param name="serviceType_id">Тип сервиса</param>
        /// <param name="inspectorateId">ID инспекции</param>
        /// <returns></returns>
        public SlotsSchedule GetFreeSlotByTime(DateTime dt, long serviceType_id, long inspectorateId)
        {
            // Any status other than Bokked counts as free here, unlike DeleteByTime, which
            // requires the Free status. Returns null when nothing matches.
            return
                _unitOfWork
                .DbSet<SlotsSchedule>()
                .Where(x => x.VisitTime == dt && x.ServiceType_Id == serviceType_id
                    && x.Inspectorate_Id == inspectorateId
                    && x.Status != EPGUSlotsSheduleStatusConst.Bokked)
                .FirstOrDefault();
        }

        public SlotsSchedule GetSlotByTimeAndInspectorate(DateTime dateTime, long inspectorateId)
        {
            try
            {
                // First throws when nothing matches, and the catch rethrows that error wrapped
                // with both the time and the inspectorate in the message.
                return
                    DbSet
                    .Where(x => x.VisitTime == dateTime
                        && x.Inspectorate_Id == inspectorateId)
                    .First();
            }
            catch(Exception ex)
            {
                throw new Exception(string.Format("Ошибка при получении слота в {0} инспекции время {1}. GetSlotByTimeAndInspectorate!", dateTime, inspectorateId), ex);
            }
        }

        public SlotsSchedule GetSlotByTimeAndSchedulePlace(DateTime dateTime, long schedulePlaceId)
        {
            try
            {
                // Unlike GetSlotByTimeAndInspectorate, an empty result gives null rather than an
                // exception.
                return
                    DbSet.Where(x => x.VisitTime == dateTime && x.SchedulePlace_Id == schedulePlaceId).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Ошибка при получении слота в {0} инспекции время {1}. GetSlotByTimeAndInspectorate!", dateTime, schedulePlaceId), ex);
            }
        }
    }
}
