/*
 * A text cell view subtype that only passes its context and cell to the TextCellView base
 * constructor.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace AMSApp.Droid.Renderers
{
    public class CheckBoxCellView : CustomTextCellRenderer.TextCellView
    {
        public CheckBoxCellView(Context context, Cell cell) : base(context, cell)
        {
        }
    }
}
