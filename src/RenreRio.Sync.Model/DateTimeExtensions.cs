/*
 * Date helpers for a fixed text format and for comparisons that ignore seconds and smaller units.
 */
using System;

namespace RenreRio.Sync.Model
{
    public static class DateTimeExtensions
    {
        private const string DateFormat = @"yyyy-MM-ddTHH:mm:ss.fffZ";

        public static string ToFormattedString(this DateTime date)
        {
            return date.ToString(DateFormat);
        }

        /// <summary>
        /// Example: 10:15:01 and 10:15:59 are equal, but 10:15:59 and 10:16:00 are not.
        /// DateTime.Compare looks only at ticks, so Kind is ignored.
        /// </summary>
        public static bool EqualToMinutes(this DateTime dateTime1, DateTime dateTime2)
        {
            return DateTime.Compare(dateTime1.ResetToMinute(), dateTime2.ResetToMinute()) == 0;
        }

        public static DateTime ResetToMinute(this DateTime dateTime)
        {
            // Subtracts the ticks past the whole minute, so 10:15:42.500 becomes 10:15:00.000 and
            // Kind is kept.
            return dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerMinute));
        }
    }
}
