/*
 * Names the three kinds of calendar: group, hybrid and single person.
 */
namespace AMSApp.Helpers.Calendar
{
    public enum CalendarType
    {
        GroupCalendar,
        Hybrid,
        Person
    }
}
