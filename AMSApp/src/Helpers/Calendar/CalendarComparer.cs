/*
 * Orders calendars for display. Null calendars go last. Ids found in SortOrder come first, in
 * their list position. After them comes id -1, then person calendars ordered by title, then all
 * remaining calendars ordered by title.
 */
using System;
using System.Collections.Generic;

namespace AMSApp.Helpers.Calendar
{
    public class CalendarComparer : IComparer<Calendar>
    {
        public const int CalendarIdIndividual = -2;

        public IList<int> SortOrder { get; set; }

        public CalendarComparer(IList<int> sortOrder)
        {
            SortOrder = sortOrder;
        }

        public int Compare(Calendar a, Calendar b)
        {
            if (a == null && b == null)
                return 0;
            if (a == null)
                return 1;
            if (b == null)
                return -1;

            // Every person calendar maps to the shared id -2, so one SortOrder entry of -2 places
            // all of them together. When -2 is listed, two person calendars compare equal rather
            // than by title.
            int aId = a.CalendarType == CalendarType.Person ? CalendarIdIndividual : a.EntityId;
            int bId = b.CalendarType == CalendarType.Person ? CalendarIdIndividual : b.EntityId;

            // Example with SortOrder {5, -2}: entity 5 has index 0 and a person calendar has index
            // 1, so 5 comes first. A calendar with id 7 is not listed, so it returns 1 against
            // either and sorts after both.
            if (SortOrder != null && SortOrder.IndexOf(aId) >= 0)
                return (SortOrder != null && SortOrder.IndexOf(bId) >= 0) ? SortOrder.IndexOf(aId).CompareTo(SortOrder.IndexOf(bId)) : -1;
            if (SortOrder != null && SortOrder.IndexOf(bId) >= 0)
                return 1;

            if (aId == -1)
                return bId == -1 ? 0 : -1;
            if (bId == -1)
                return 1;

            if (aId == CalendarIdIndividual && bId == CalendarIdIndividual)
                return CompareTitles(a, b);
            if (aId == CalendarIdIndividual)
                return -1;
            if (bId == CalendarIdIndividual)
                return 1;

            return CompareTitles(a, b);
        }

        /// <summary>
        /// Null or empty titles sort after named ones. Otherwise string.CompareTo applies
        /// culture-sensitive ordering for the current culture.
        /// </summary>
        private static int CompareTitles(Calendar a, Calendar b)
        {
            if (string.IsNullOrEmpty(a.Title) && string.IsNullOrEmpty(b.Title))
                return 0;
            if (string.IsNullOrEmpty(a.Title))
                return 1;
            if (string.IsNullOrEmpty(b.Title))
                return -1;
            return a.Title.CompareTo(b.Title);
        }
    }
}
