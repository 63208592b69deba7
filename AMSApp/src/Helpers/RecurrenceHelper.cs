/*
 * Builds pick-list items for recurrence settings, each holding an enum's int value and a display
 * label. The patterns come from the RecurrencePattern enum without Unknown, and the end types are
 * a fixed pair.
 */
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AMSApp.Helpers
{
    public static class RecurrenceHelper
    {
        /// <summary>
        /// Items follow Enum.GetValues order, which sorts by underlying value.
        /// </summary>
        public static List<GenericListItem> GetSCSessionRecurrenceTypes()
        {
            // Unknown is left out of the choices; the label adds "(s)" to the enum name,
            // e.g. "Day(s)".
            var patternList = Enum.GetValues(typeof(RecurrencePattern)).Cast<RecurrencePattern>().Where(pattern => pattern != RecurrencePattern.Unknown).Select(pattern => new GenericListItem { Value = (int)pattern, Text = pattern.ToString() + "(s)" }).ToList();
            return patternList;
        }

        /// <summary>
        /// A new list is built on each call, so callers may change it freely.
        /// </summary>
        public static List<GenericListItem> GetEndTypes()
        {
            var endTypes = new List<GenericListItem>
            {
                new GenericListItem { Value = (int)RecurrenceEndType.Date, Text = "End By" },
                new GenericListItem { Value = (int)RecurrenceEndType.Count, Text = "End After" }
            };
            return endTypes;
        }
    }
}
