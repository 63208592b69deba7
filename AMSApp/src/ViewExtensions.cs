/*
 * Adds a SetTabIndex extension method to Xamarin.Forms views.
 */
using Xamarin.Forms;

public static class ViewExtensions
{
    public static void SetTabIndex(this View view, int tabIndex)
	{
    }
}
