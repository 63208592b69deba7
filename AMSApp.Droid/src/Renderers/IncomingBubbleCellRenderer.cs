/*
 * Draws an incoming chat bubble row. Each call inflates a new IncomingBubbleCellContent layout
 * without reusing convertView. It gives the bubble root a rounded background, passes a fixed light
 * color to SetColorFilterAtop and copies the cell's Text, Status and Time into three text views.
 * The returned view is kept in _nativeCell, so that OnCellPropertyChanged can repaint it when
 * selection changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    public class IncomingBubbleCellRenderer : ViewCellRenderer
    {
        /// <summary>
        /// Holds only the view from the most recent GetCellCore call on this renderer instance, not
        /// one per row.
        /// </summary>
        private global::Android.Views.View _nativeCell;
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            global::Android.Views.View view;
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            var cell = (IncomingBubbleCell)item;
            if (cell != null)
            {
                // Passing null as the root with attach false returns the layout's own root view
                // unattached, ready for the list to place it.
                var nativeCell = (LinearLayout)inflater.Inflate(Resource.Layout.IncomingBubbleCellContent, null, false);
                var bubbleRoot = nativeCell.FindViewById<LinearLayout>(Resource.Id.bubble_incoming_root);
                //set background shape and color 
                bubbleRoot.SetBackgroundResource(Resource.Drawable.rounded_corner_incoming_bubble);
                // Set on the background after SetBackgroundResource, because the drawable being
                // tinted only exists once the resource is applied.
                Color color = Color.FromRgb(229, 229, 234);
                bubbleRoot.Background.SetColorFilterAtop(color.ToAndroid());

                //set text
                nativeCell.FindViewById<TextView>(Resource.Id.bubble_text).Text = cell.Text;
                nativeCell.FindViewById<TextView>(Resource.Id.chatstatus_text).Text = cell.Status;
                nativeCell.FindViewById<TextView>(Resource.Id.chattime_text).Text = cell.Time;

                view = nativeCell;
            }
            else
            {
                view = base.GetCellCore(item, convertView, parent, context);
            }
            // Recorded in every branch, including the base fallback, so the selection handler
            // always has the latest view.
            _nativeCell = view;
            return view;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);
            // When we tap/click the cell the IsSelected property is getting changed and clicking the cell makes it grey
            // This changed makes  it white instead of pale blue on tap/click
            if (e.PropertyName == "IsSelected")
            {
                // Paints the whole row white on every IsSelected change, whether the row becomes
                // selected or unselected.
                _nativeCell.SetBackgroundColor(Color.White.ToAndroid());
            }
        }
    }
}
