/*
 * Minimal contract for any calendar grid cell: its cell kind and its display text.
 */
namespace AMSApp.Helpers.Calendar
{
    public interface ICalendarCell
    {
        FPCalendarCellType Type { get; }
        string Text { get; }
    }
}
