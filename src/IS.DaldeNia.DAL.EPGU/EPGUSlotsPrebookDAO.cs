/*
 * Manages short-term holds on schedule slots. A slot counts as prebooked when it has a PrebookDate
 * and the Bokked status, and as free when it has no PguId and any other status. The mark methods
 * only change the passed entity in memory, so the caller must save through the unit of work. The
 * query methods build on the two protected filters.
 */
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU
{
    using System.Linq;

    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Domain.EPGU;

    public class EPGUSlotsPrebookDAO : AbstractDAO<SlotsSchedule>, IEPGUSlotsPrebookDAO
    {
        public EPGUSlotsPrebookDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        protected virtual IQueryable<SlotsSchedule> getPrebookedSlots()
        {
            return this.DbSetView.Where(x => x.PrebookDate != null && x.Status == EPGUSlotsSheduleStatusConst.Bokked);
        }

        protected virtual IQueryable<SlotsSchedule> getFreeSlots()
        {
            return this.DbSetView.Where(x => x.PguId == null && x.Status != EPGUSlotsSheduleStatusConst.Bokked);
        }

        /// <summary>
        /// Binds the slot to the statement and stamps the hold time that getOverduePrebookedSlots
        /// compares against.
        /// </summary>
        public SlotsSchedule markPrebooked(SlotsSchedule slot, string pguId)
        {
            slot.PguId = pguId;
            slot.PrebookDate = DateTime.Now;
            slot.Status = EPGUSlotsSheduleStatusConst.Bokked;
            return slot;
        }

        /// <summary>
        /// Clears all three fields that markPrebooked set, so the slot again passes getFreeSlots.
        /// </summary>
        public SlotsSchedule markUnprebooked(SlotsSchedule slot)
        {
            slot.PrebookDate = null;
            slot.PguId = null;
            slot.Status = EPGUSlotsSheduleStatusConst.Free;
            return slot;
        }

        /// <summary>
        /// The cutoff is inclusive: with an overdueDate of 12:00, holds made at 12:00 or earlier
        /// are returned.
        /// </summary>
        public List<SlotsSchedule> getOverduePrebookedSlots(DateTime overdueDate)
        {
            return this.getPrebookedSlots().Where(x => x.PrebookDate <= overdueDate).ToList();
        }

        public List<SlotsSchedule> getPrebookedSlotsForStatement(string pguId)
        {
            return this.getPrebookedSlots().Where(x => x.PguId == pguId).ToList();
        }

        public SlotsSchedule getFreeSlot(DateTime dateTime, long placeId)
        {
            // Needs an exact VisitTime match, and returns null when no free slot exists at that
            // place and time.
            return this.getFreeSlots().Where(x => x.VisitTime == dateTime && x.SchedulePlace_Id == placeId).FirstOrDefault();
        }

    }
}
