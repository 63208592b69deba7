/*
 * Repeat intervals; Weekday is pinned to 3, so 2 is unused and Month through Week take 4 to 7.
 */
namespace FenlaNor.AMS.App
{
    public enum RepeatOption
    {
        None,
        Day,
        Weekday = 3,
        Month,
        Quarter,
        Year,
        Week
    }
}
