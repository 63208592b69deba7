/*
 * Calendar view modes: Month is implicitly 0, then Day is 6, MultiDay is 7 and Classic is 100.
 */
namespace AMSApp.Helpers.Calendar
{
    public enum CalendarViewMode
    {
        Month,
        Day = 6,
        MultiDay = 7,
        Classic = 100 // presentation mode
    }
}
