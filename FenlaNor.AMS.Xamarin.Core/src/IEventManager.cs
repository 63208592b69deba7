using System.Collections.Generic;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// The device's calendar store. Changes made with commit false are written by Commit. Each
    /// change returns an error message, or null or empty when it succeeded.
    /// </summary>
    public interface IEventManager
    {
        IList<NativeCalendar> GetCalendars();

        /// <summary>
        /// Adds the calendar and sets its Id.
        /// </summary>
        string AddCalendar(NativeCalendar calendar);

        string AddEvent(ICalendarEvent calendarEvent, bool commit);

        string ClearCalendar(string calendarId, bool commit);

        string DeleteCalendar(string calendarId, bool commit);

        string Commit();
    }
}
