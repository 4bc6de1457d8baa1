// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Extensions
{
    using System;

    /// <summary>
    /// Unix time: seconds since 1970-01-01 UTC.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static long MaxUnixTime()
        {
            return DateTimeOffset.MaxValue.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The Unix time as a local date and time.
        /// </summary>
        public static DateTime UnixTimeToDateTime(long lngSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(lngSeconds).LocalDateTime;
        }
    }
}
