/*
 * Kinds of calendar cell, numbered 0 to 3 explicitly, so each number does not depend on
 * declaration order.
 */
namespace AMSApp.Helpers.Calendar
{
    public enum FPCalendarCellType
    {
        Date = 0,
        WeekNumber = 1,
        DayName = 2,
        Title = 3
    }
}
