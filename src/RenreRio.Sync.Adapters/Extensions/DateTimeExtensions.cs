using System;

namespace RenreRio.Sync.Adapters.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Получение unix-timestamp в секундах 
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>unix-timestamp в секундах</returns>
        public static double GetUnixTimestamp(this DateTime dateTime)
        {
            // Unspecified kinds are treated as local time by ToUniversalTime. For example,
            // 1970-01-01 00:01:00 UTC gives 60.0, and fractions of a second are kept.
            return (dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
