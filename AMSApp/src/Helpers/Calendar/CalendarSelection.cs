/*
 * Records which calendars are chosen: person ids, group calendar ids and a select-all flag. Both
 * constructors create the lists so callers can add to them without null checks, and the userId
 * form starts with that one person selected.
 */
using System.Collections.Generic;
using DevExpress.XamarinForms.Scheduler;
using FenlaNor.AMS.AMSData;
using AMSApp.Helpers;

namespace AMSApp.Helpers.Calendar
{
    public class CalendarSelection
    {
        public List<int> PersonIds { get; set; }
        public List<int> GroupCalendarIds { get; set; }
        public bool SelectAll { get; set; }

        public CalendarSelection()
        {
            PersonIds = new List<int>();
            GroupCalendarIds = new List<int>();
            SelectAll = false;
        }

        public CalendarSelection(int userId)
        {
            PersonIds = new List<int> { userId };
            GroupCalendarIds = new List<int>();
            SelectAll = false;
        }
    }
}
