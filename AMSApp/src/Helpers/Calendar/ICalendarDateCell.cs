/*
 * Extends a calendar cell with the date it shows and whether that date is selected and enabled.
 */
using System;

namespace AMSApp.Helpers.Calendar
{
    public interface ICalendarDateCell : ICalendarCell
    {
        bool IsSelected { get; }
        bool IsEnabled { get; }
        DateTime Date { get; }
    }
}
