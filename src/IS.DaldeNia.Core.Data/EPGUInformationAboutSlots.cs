using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Слоты на одно время: всего и занятых
    /// </summary>
    public class EPGUInformationAboutSlots
    {
        public DateTime VisitTime { get; set; }

        public int FreeSlots { get; set; }

        public int BusySlots { get; set; }
    }
}
