using System;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// An event to be written into a device calendar, CalendarId naming that calendar.
    /// </summary>
    public interface ICalendarEvent
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        string Title { get; set; }
        string Notes { get; set; }
        bool IsAllDay { get; }
        string Location { get; set; }
        string CalendarId { get; set; }
    }
}
