/*
 * Extension methods giving the first and last instant of a date's day, with nullable overloads
 * that return null for null.
 */
using System;

namespace IS.DaldeNia.Platform.Common
{
    /// <summary>
    /// Границы суток
    /// </summary>
    public static class DateHelper
    {
        /// <summary>
        /// Начало учёта в системе: дата «с» реестров по умолчанию
        /// </summary>
        public static readonly DateTime TaltatorBeginDate = new DateTime(2000, 1, 1);

        public static DateTime StartOfDay(this DateTime date)
        {
            return date.Date;
        }

        public static DateTime EndOfDay(this DateTime date)
        {
            // Last millisecond of the day, for inclusive <= bounds: 5 March 14:30 gives 5 March
            // 23:59:59.999.
            return date.Date.AddDays(1).AddMilliseconds(-1);
        }

        public static DateTime? StartOfDay(this DateTime? date)
        {
            return date?.StartOfDay();
        }

        public static DateTime? EndOfDay(this DateTime? date)
        {
            return date?.EndOfDay();
        }
    }
}
