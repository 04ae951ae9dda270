/*
 * Converts millisecond Unix timestamps to local dates and compares them by calendar day.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace EventCheckIn.DAL.Utils
{
    public static class ConverterUnixTime
    {
        public static DateTimeOffset FromLongToDateTimeOffset(long? milli)
        {
            // A null value becomes zero, which gives the Unix epoch in local time.
            return DateTimeOffset.FromUnixTimeMilliseconds(milli.GetValueOrDefault()).ToLocalTime();
        }

        public static bool CompareWithDate(this long? milli, DateTimeOffset dateTime)
        {
            var dateTimeMilli = FromLongToDateTimeOffset(milli);
            // Compares year, month and day only, each in its own offset, so the time of day is
            // ignored.
            return dateTimeMilli.Year == dateTime.Year && dateTimeMilli.Month == dateTime.Month && dateTimeMilli.Day == dateTime.Day;
        }
    }
}
