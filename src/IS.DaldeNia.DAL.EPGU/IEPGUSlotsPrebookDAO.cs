/*
 * Declares slot prebooking for statements: finding a free slot for a time and place, listing
 * overdue or per-statement prebooked slots, and marking a slot as prebooked or not.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU
{
    public interface IEPGUSlotsPrebookDAO
    {
        SlotsSchedule getFreeSlot(DateTime dateTime, Int64 placeId);
        List<SlotsSchedule> getOverduePrebookedSlots(DateTime overdueDate);
        List<SlotsSchedule> getPrebookedSlotsForStatement(string pguId);
        /// <summary>
        /// Both mark methods return a SlotsSchedule rather than void.
        /// </summary>
        SlotsSchedule markPrebooked(SlotsSchedule slot, string pguId);
        SlotsSchedule markUnprebooked(SlotsSchedule slot);
    }
}
