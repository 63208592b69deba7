/*
 * Layout directions for a chart legend, numbered from 1.
 */
namespace AMSApp.Helpers
{
    public enum LegendDirection
    {
        TopToBottom = 1,
        LeftToRight = 2
    }
}
