using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AMSApp.Helpers
{
    public static class RecurrenceHelper
    {
        public static List<GenericListItem> GetSCSessionRecurrenceTypes()
        {
            // YearlyEvery8th is left out of the choices; the label adds "(s)" to the enum name,
            // e.g. "Daily(s)".
            var patternList = Enum.GetValues(typeof(RecurrencePattern)).Cast<RecurrencePattern>().Where(pattern => pattern != RecurrencePattern.YearlyEvery8th).Select(pattern => new GenericListItem { Value = (int)pattern, Text = pattern.ToString() + "(s)" }).ToList();
            return patternList;
        }

        /// <summary>
        /// Two ways a series can end: by a date or after a number of occurrences.
        /// </summary>
        public static List<GenericListItem> GetEndTypes()
        {
            var endTypes = new List<GenericListItem>
            {
                new GenericListItem { Value = (int)SessionPatternInstanceEndType.ByDate, Text = "End By" },
                new GenericListItem { Value = (int)SessionPatternInstanceEndType.AfterOccurrences, Text = "End After" }
            };
            return endTypes;
        }
    }
}
