/*
 * Reads the current UTC time once and derives the wall-clock time for the given time zone from it,
 * along with that zone's offset in whole minutes.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    #region using ...
    using System;
    using DalneTor.Core;
    using DalneTor.GameAnalysis.Metadata;
    #endregion

    public static class AtMatchTimeHelper
    {
        public static void GetAtMatchDateTimeNow(
            TimeZoneInfo atMatchTimeZoneInfo,
            out DateTime atMatchDateTime,
            out DateTime utcDateTime,
            out Int16 utcOffsetMinutes)
        {
            utcDateTime = DateTime.UtcNow;
            var timeSpan = atMatchTimeZoneInfo.GetUtcOffset(utcDateTime);
            // The offset is rounded to whole minutes, e.g. 330 for +05:30. The same rounded value
            // shifts the UTC time, so the three outputs agree.
            utcOffsetMinutes = Convert.ToInt16(Math.Round(timeSpan.TotalMinutes, 0));
            atMatchDateTime = utcDateTime.AddMinutes(utcOffsetMinutes);
        }
    }
}
