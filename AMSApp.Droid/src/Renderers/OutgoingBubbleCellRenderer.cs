/*
 * Draws an outgoing chat bubble row the same way as the incoming renderer, using the
 * OutgoingBubbleCellContent layout, the bubble_outgoing_root view and a fixed blue tint. A fresh
 * layout is inflated on each call. The last returned view is remembered, so that selection changes
 * can repaint it white.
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
    public class OutgoingBubbleCellRenderer : ViewCellRenderer
    {
        /// <summary>
        /// Refers only to the last row this renderer built. It stays null until GetCellCore has run
        /// once.
        /// </summary>
        private global::Android.Views.View _nativeCell;
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            global::Android.Views.View view;
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            var cell = (OutgoingBubbleCell)item;
            if (cell != null)
            {
                // Inflated with no parent, so convertView is ignored and a new row is made each
                // time.
                var nativeCell = (LinearLayout)inflater.Inflate(Resource.Layout.OutgoingBubbleCellContent, null, false);
                var bubbleRoot = nativeCell.FindViewById<LinearLayout>(Resource.Id.bubble_outgoing_root);
                //set background shape and color 
                bubbleRoot.SetBackgroundResource(Resource.Drawable.rounded_corner_outgoing_bubble);
                Color color = Color.FromRgb(43, 119, 250);
                // The tint is applied after SetBackgroundResource, since Background is the
                // drawable that call installs.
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
            _nativeCell = view;
            return view;
        }
        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);
            // The null check covers property changes that arrive before any row has been built.
            if (e.PropertyName == "IsSelected" && _nativeCell != null)
            {
                _nativeCell.SetBackgroundColor(Color.White.ToAndroid());
            }
        }
    }
}
