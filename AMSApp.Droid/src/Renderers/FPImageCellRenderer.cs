/*
 * Extends the stock image cell renderer so an FPImageCell's BackgroundColor is applied to the
 * native cell view; other cell types and a null view pass through unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
  class FPImageCellRenderer : ImageCellRenderer
  {
    protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
    {
      var cell = base.GetCellCore(item, convertView, parent, context);

      var imageCell = item as FPImageCell;
      if (cell != null && imageCell != null)
      {
        AndroidRendererHelper.SetBackgroundColor(cell, imageCell.BackgroundColor.ToAndroid());
      }

      return cell;
    }
  }
}
