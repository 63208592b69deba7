/*
 * A text cell view type that AccessoryViewCellRenderer tests for, adding nothing to its base.
 */
using Android.Content;
using Android.Views;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Droid.Renderers
{
    public class AccessoryCellView : CustomTextCellRenderer.TextCellView
    {
        public AccessoryCellView(Context context, Cell cell) : base(context, cell)
        {
        }
    }
}
