/*
 * Renders text cells that can carry an extra Forms view beside the text. GetCellCore first makes
 * sure the recycled row is an AccessoryCellView and lets the base renderer fill it. If the cell
 * has an accessory, it shares the cell's binding context with that view, converts it through
 * ConvertFormsToNative and attaches it to the row. It also hooks Ll_LayoutChange, which places the
 * accessory in the space right of the text once the row's size is known.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FenlaNor.AMS.Xamarin;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Android;

namespace AMSApp.Droid.Renderers
{
    public class AccessoryViewCellRenderer : ExtendedTextCellRenderer
    {
        /// <summary>
        /// Used twice, in two units: scaled by AndroidRendererHelper.Scale for the margin on the
        /// text view, and subtracted raw from the density-independent text width in
        /// Ll_LayoutChange.
        /// </summary>
        public static int RightMargin = 10;

        /// <summary>
        /// Builds a native view for a Forms view and registers the new renderer on it. Its layout
        /// params wrap content with weight 1, so inside a LinearLayout it shares leftover width
        /// with other weighted children.
        /// </summary>
        public static global::Android.Views.View ConvertFormsToNative(global::Xamarin.Forms.View view, Context context)
        {
            // A renderer left from an earlier fetch of this cell is released before a new one is made.
            Platform.GetRenderer(view)?.Dispose();
            IVisualElementRenderer r = Platform.CreateRendererWithContext(view, context);
            global::Android.Views.View native = r.View;
            r.Tracker.UpdateLayout();

            var layoutParams = new global::Android.Widget.LinearLayout.LayoutParams((int)LinearLayout.LayoutParams.WrapContent, (int)LinearLayout.LayoutParams.WrapContent, 1.0f);
            native.LayoutParameters = layoutParams;
            Platform.SetRenderer(view, r);
            native.ForceLayout();
            return native;
        }

        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // A recycled row of another type, or no row, is replaced so the base renderer always
            // fills an AccessoryCellView.
            if (!(convertView is AccessoryCellView))
            {
                convertView = new AccessoryCellView(context, item);
            }
            convertView = base.GetCellCore(item, convertView, parent, context);

            // The cast throws for any other cell type, so this renderer is meant only for
            // AccessoryViewCell items.
            AccessoryViewCell typedCell = (AccessoryViewCell)item;
            if (typedCell.AccessoryView != null)
            {
                if (convertView is LinearLayout ll)
                {
                    // Takes the first child of the main content as the cell's text. The same
                    // params object is then given to both the text view and the accessory view, so
                    // each gets weight 1 and the right margin.
                    var tv = ((ViewGroup)GetMainContentView(ll)).GetChildAt(0) as TextView;
                    var accessoryLayoutParams = new global::Android.Widget.LinearLayout.LayoutParams((int)LinearLayout.LayoutParams.WrapContent, (int)LinearLayout.LayoutParams.WrapContent, 1.0f);
                    accessoryLayoutParams.RightMargin = (int)AndroidRendererHelper.Scale(RightMargin);
                    tv.LayoutParameters = accessoryLayoutParams;

                    // The accessory is a separate view tree, so it would not see the cell's data
                    // without this assignment.
                    typedCell.AccessoryView.BindingContext = typedCell.BindingContext;
                    if (convertView is BaseCellView baseCellView)
                    {
                        // Removing before adding keeps one handler of this renderer on a recycled view.
                        ll.LayoutChange -= Ll_LayoutChange;
                        ll.LayoutChange += Ll_LayoutChange;
                        var view = ConvertFormsToNative(typedCell.AccessoryView, context);
                        baseCellView.SetAccessoryView(view);
                        view.LayoutParameters = accessoryLayoutParams;
                    }
                }
            }
            return convertView;
        }

        /// <summary>
        /// Null when the renderer's current cell is not an AccessoryViewCell, which makes
        /// Ll_LayoutChange do nothing.
        /// </summary>
        public AccessoryViewCell TypedCell
        {
            get
            {
                return Cell as AccessoryViewCell;
            }
        }

        /// <summary>
        /// Runs on each layout change of a row and lays out the accessory in Forms units. Pixels
        /// are divided by the display density to get those units.
        /// </summary>
        private void Ll_LayoutChange(object sender, global::Android.Views.View.LayoutChangeEventArgs e)
        {
            var cellView = (BaseCellView)sender;
            var tv = ((ViewGroup)GetMainContentView(cellView)).GetChildAt(0) as TextView;
            var density = global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
            // Text width plus both paddings, in density-independent units. For example, 300 px of
            // text with no padding at density 2 gives 150.
            float mainContent = (tv.Width + tv.PaddingLeft + tv.PaddingRight) / density;

            // A recycled row keeps the handlers of the cells it showed before; only the cell whose
            // accessory the row now holds lays it out.
            if (TypedCell != null && cellView.AccessoryView == Platform.GetRenderer(TypedCell.AccessoryView)?.View)
            {
                var accessoryViewRenderer = Platform.GetRenderer(TypedCell.AccessoryView);
                // Continuing the example with RightMargin 10, an 800 px wide and 100 px high row
                // gives x = 140, y = 0, width 400 - 150 = 250 and height 50.
                Layout.LayoutChildIntoBoundingRegion(TypedCell.AccessoryView,
                                                    new Rectangle(
                                                        Convert.ToInt32(mainContent - RightMargin),
                                                        0,
                                                        Convert.ToInt32(cellView.Width / density - mainContent),
                                                        Convert.ToInt32(cellView.Height / density)));

                // The Forms layout only updates the bounds, so the tracker and a forced native
                // layout carry the new size to the Android view.
                accessoryViewRenderer.Tracker.UpdateLayout();
                cellView.AccessoryView.ForceLayout();
            }
        }
    }
}
