/*
 * Android renderer for ExtendedSwitchCell that lets the stock switch cell build its view and then
 * applies the cell's background colour and the default main text colour. It also gives the label
 * the default font family and named size. The label is found as the first child of the inner
 * layout returned by ExtendedTextCellRenderer.GetMainContentView. Styling goes through
 * ExtendedTextCellRenderer.UpdateUI, so both renderers share the same font handling.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AMSApp.Droid;
using AMSApp.Droid.Renderers;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.Xamarin.Forms;

[assembly: ExportRenderer(typeof(ExtendedSwitchCell), typeof(ExtendedSwitchCellRenderer))]

namespace AMSApp.Droid.Renderers
{
    public class ExtendedSwitchCellRenderer : SwitchCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            convertView = base.GetCellCore(item, convertView, parent, context);
            var cell = (ExtendedSwitchCell)item;

            AndroidRendererHelper.SetBackgroundColor(convertView, cell.BackgroundColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.CellBackgroundColor));

            var baseCell = convertView as Xamarin.Forms.Platform.Android.BaseCellView;
            baseCell?.SetMainTextColor(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultTextColor);

            var nativeCell = convertView as LinearLayout;
            if (nativeCell != null)
            {
                var contentView = ExtendedTextCellRenderer.GetMainContentView(nativeCell);

                var label = contentView.GetChildAt(0) as TextView;

                // Size and family come from defaults here, not from properties of the cell.
                var fontSize = item.DefaultNamedSizeAsDouble();
                var family = FenlaNor.AMS.Xamarin.Forms.FontExtensions.GetFamily(Xamarin.Forms.Font.Default);

                ExtendedTextCellRenderer.UpdateUI(label, context, family, fontSize);
            }

            return convertView;
        }
    }
}
