/*
 * Status bar styles whose values are not sequential: WhiteText is 1, DarkText is 3 and Hidden is
 * 10.
 */
namespace AMSApp.Renderers
{
    public enum StatusBarStyle
    {
        Default = 0,
        DarkText = 3,
        WhiteText = 1,
        Hidden = 10
    }
}
