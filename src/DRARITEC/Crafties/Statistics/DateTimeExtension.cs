/*
 * Converts a DateTime to whole seconds since the Unix epoch; local times are converted to UTC
 * first and fractions are truncated.
 */
using System;

namespace DRARITEC.Crafties.Statistics
{
    public static class DateTimeExtension
    {
        static readonly DateTime _origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static Int32 ToUnixTimestamp(this DateTime dateTime)
        {
            return (int)(dateTime.ToUniversalTime() - _origin).TotalSeconds;
        }
    }
}
