using System;

namespace IS.DaldeNia.Platform.Common
{
    /// <summary>
    /// Границы суток
    /// </summary>
    public static class DateHelper
    {
        public static DateTime? StartOfDay(this DateTime? date)
        {
            return date?.Date;
        }

        public static DateTime? EndOfDay(this DateTime? date)
        {
            return date?.Date.AddDays(1).AddMilliseconds(-1);
        }
    }
}
