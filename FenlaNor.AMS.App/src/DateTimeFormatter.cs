using System;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Display texts for dates and date ranges, in the current culture's short patterns. Callers
    /// pass local times.
    /// </summary>
    public static class DateTimeFormatter
    {
        /// <summary>
        /// Short date and short time, e.g. "3/14/2024 9:05 AM".
        /// </summary>
        public static string FormatDateTime(DateTime date)
        {
            return string.Format("{0:g}", date);
        }

        /// <summary>
        /// An all-day range (both ends at midnight) shows dates only; a single all-day date whose
        /// minutes are not a whole day also shows its length, as SCHelper.GetWhenText does. A
        /// range within one day shows the date once with both times.
        /// </summary>
        public static string FormatDateRange(DateTime startDate, DateTime endDate, int timeMinutes)
        {
            if (SCHelper.IsAllDay(startDate, endDate))
            {
                if (startDate.Date == endDate.Date)
                {
                    string date = string.Format("{0:d}", startDate);
                    if (timeMinutes != SCHelper.GetDuration(startDate, endDate))
                    {
                        date += " " + SCHelper.Verbose(TimeSpan.FromMinutes(timeMinutes));
                    }
                    return date;
                }
                return string.Format("{0:d} - {1:d}", startDate, endDate);
            }
            if (startDate.Date == endDate.Date)
            {
                return string.Format("{0:d} {0:t} - {1:t}", startDate, endDate);
            }
            return string.Format("{0:g} - {1:g}", startDate, endDate);
        }

        /// <summary>
        /// "Created &lt;date&gt; by &lt;name&gt;"; no person gives an empty string.
        /// </summary>
        public static string GetDateCreated(IAMSStrings amsStrings, DateTime date, Person creator)
        {
            return GetDateBy(amsStrings.Created, amsStrings, date, creator);
        }

        /// <summary>
        /// "Updated &lt;date&gt; by &lt;name&gt;"; no person gives an empty string.
        /// </summary>
        public static string GetDateUpdated(IAMSStrings amsStrings, DateTime date, Person updator)
        {
            return GetDateBy(amsStrings.Updated, amsStrings, date, updator);
        }

        private static string GetDateBy(string action, IAMSStrings amsStrings, DateTime date, Person person)
        {
            if (person == null)
            {
                return string.Empty;
            }
            return action + " " + FormatDateTime(date) + " " + amsStrings.By + " " + PersonHelper.GetName(person);
        }
    }
}
