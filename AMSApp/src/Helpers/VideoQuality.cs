/*
 * Three quality levels, implicitly numbered 0, 1 and 2 starting from Low.
 */
namespace AMSApp.Helpers
{
    public enum VideoQuality
    {
        Low,
        Medium,
        High
    }
}
