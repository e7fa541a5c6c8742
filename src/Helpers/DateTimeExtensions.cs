using System;

namespace ZenroZa.Helpers
{
    /// <summary>
    /// Segundos desde 1970, sem conversão de fuso: os dispositivos guardam a hora local
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1);

        /// <summary>
        /// The cast truncates toward zero: 00:00:01.9 past the epoch gives 1, and earlier dates
        /// give negatives.
        /// </summary>
        public static long ToUnixTimestamp(this DateTime dateTime)
        {
            return (long)(dateTime - UnixEpoch).TotalSeconds;
        }

        public static DateTime FromUnixTimestamp(this long timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp);
        }
    }
}
