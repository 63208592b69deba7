using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The days of the week as one group of check boxes, each with its DayOfWeek number as the
    /// value. Detail names the ticked days, e.g. "Mon, Wed".
    /// </summary>
    public class DaysGroupingType : Grouping<string, IntCheckableItem>
    {
        public DaysGroupingType(string key, IEnumerable<IntCheckableItem> items)
            : base(key, items)
        {
        }

        public string Detail
        {
            get
            {
                return string.Join(", ", this.Where(x => x.Checked).Select(x => x.Text));
            }
        }
    }

    public static class DaysHelper
    {
        /// <summary>
        /// All seven days, unticked, starting at the current culture's first day of the week and
        /// named by its abbreviated day names.
        /// </summary>
        public static DaysGroupingType GetDays()
        {
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            int first = (int)format.FirstDayOfWeek;
            var days = Enumerable.Range(0, 7)
                .Select(i => (DayOfWeek)((first + i) % 7))
                .Select(day => new IntCheckableItem(format.GetAbbreviatedDayName(day), (int)day))
                .ToList();
            return new DaysGroupingType(string.Empty, days);
        }
    }
}
