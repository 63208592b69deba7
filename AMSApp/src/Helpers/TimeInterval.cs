/*
 * Time units from Year down to Millisecond, numbered 1 to 9, with Unset as 0.
 */
namespace AMSApp.Helpers
{
    public enum TimeInterval
    {
        Unset = 0,
        Year = 1,
        Quarter = 2,
        Month = 3,
        Week = 4,
        Day = 5,
        Hour = 6,
        Minute = 7,
        Second = 8,
        Millisecond = 9
    }
}
