/*
 * Android renderer for ExtendedTextCell that builds on the stock text cell view and adds colours,
 * font handling, an inline detail layout and an optional disclosure image. GetCellCore makes sure
 * the view is an ExtendedTextCellView before calling the base, then resets image and accessory
 * state. It then reshapes the child layout found by GetMainContentView and GetImageView. The last
 * cell view built is kept in _view so that OnCellPropertyChanged can push later Detail changes to
 * it. The static GetMainContentView, UpdateUI and TrySetFont are also called by the switch and
 * entry cell renderers.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FenlaNor.AMS.Xamarin.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AMSApp.Droid;
using AMSApp.Droid.Renderers;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.Xamarin.Forms;
using Android.OS;

[assembly: ExportRenderer(typeof(ExtendedTextCell), typeof(ExtendedTextCellRenderer))]

namespace AMSApp.Droid.Renderers
{
    public class ExtendedTextCellRenderer : CustomTextCellRenderer
    {
        private Context _context;
        /// <summary>
        /// Holds the most recent cell view from GetCellCore and stays null until the first call.
        /// </summary>
        private BaseCellView _view;

		protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			base.OnCellPropertyChanged(sender, args);

			// Only Detail changes are handled here, and only when the current Cell is an
			// ExtendedTextCell.
			if (args.PropertyName == TextCell.DetailProperty.PropertyName)
			{
				var customCell = Cell as ExtendedTextCell;
				if (_view != null && customCell != null)
				{
					try
					{
						// An ObjectDisposedException is swallowed, so a Detail change that arrives
						// after the native view is disposed is ignored.
						_view.DetailText = customCell.Detail;

					}
					catch(ObjectDisposedException)
					{

					}
				}
			}
		}

		protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            _context = context;

            // Any other view type, including a null convertView, is replaced by a new
            // ExtendedTextCellView before the base call.
            if (!(convertView is ExtendedTextCellView))
            {                
                convertView = new ExtendedTextCellView(context, item);
            }

            convertView = base.GetCellCore(item, convertView, parent, context);
            var cell = item as ExtendedTextCell;

            // Cells that are not ExtendedTextCell get the base view with no extra styling.
            if (cell == null)
            {
                return convertView;
            }

            var baseCell = convertView as BaseCellView;
            if (baseCell != null)
            {
                // The image, height and accessory are reset on every call because convertView may
                // be a recycled view left in another cell's state. The image is turned back on
                // below only when a disclosure is shown.
                baseCell.SetImageVisible(false);
                baseCell.SetRenderHeight(cell.RenderHeight);
                baseCell.SetAccessoryView(null);

                baseCell.MainText = cell.Text;
                baseCell.DetailText = cell.Detail;

                baseCell.SetMainTextColor(cell.TextColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultTextColor).ToColor());
                baseCell.SetDetailTextColor(cell.DetailColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultSecondaryTextColor).ToColor());
                AndroidRendererHelper.SetBackgroundColor(baseCell, cell.BackgroundColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.CellBackgroundColor));

                _view = baseCell;

                var layout = convertView as LinearLayout;
                if (layout != null)
                {
                    var contentView = GetMainContentView(layout);

                    if (contentView != null)
                    {
                        TextView textLabel = contentView.GetChildAt(0) as TextView;
                        TextView detail = contentView.GetChildAt(1) as TextView;

                        if (textLabel != null && detail != null)
                        {
                            // Inline mode puts the label and detail side by side in one full-width
                            // horizontal row. Each gets weight 1, so they share the width equally,
                            // and the detail is pushed to the right end.
                            if (cell.DetailLocation == TextCellDetailLocation.InlineVerticalCenter)
                            {
                                contentView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                contentView.Orientation = Android.Widget.Orientation.Horizontal;

                                textLabel.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 1);
                                detail.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 1);

								detail.Gravity = GravityFlags.Right;
								detail.SetPadding(0, 0, Convert.ToInt32(AndroidRendererHelper.Scale(10)), 0);

                                detail.TextAlignment = Android.Views.TextAlignment.ViewEnd;
                            }

                            // Fonts are applied in both layouts, after any inline rearrangement.
                            UpdateUi(cell, textLabel, _context);
                            UpdateUi(cell, detail, _context);
                        }

                    }

                    if (cell.ShowDisclousure)
                    {
                        var imageView = GetImageView(layout);
                        if (imageView != null)
                        {
                            baseCell.SetImageVisible(true);

                            // The image view is moved to the last child position so the disclosure
                            // sits at the right end of the row.
                            imageView.RemoveFromParent();
                            layout.AddView(imageView);

                            // The scaled 14 is used for both width and height of the image, and
                            // the scaled 10 becomes its right margin.
                            var height = AndroidRendererHelper.Scale(14);
                            var width = AndroidRendererHelper.Scale(10);
                            var imgLayout = new LinearLayout.LayoutParams((int)height, (int)height);
                            imgLayout.SetMargins(0, 0, (int)width, 0);
                            imgLayout.Gravity = GravityFlags.CenterVertical;
                            imageView.LayoutParameters = imgLayout;

                            // An empty DisclousureImage falls back to the bundled
                            // disclosureindicator.png file.
                            if (String.IsNullOrEmpty(cell.DisclousureImage))
                            {
                                var path = ImageSource.FromFile("disclosureindicator.png");
                                baseCell.SetImageSource(path);
                            }
                            else
                            {
                                var path = ImageSource.FromFile(cell.DisclousureImage);
                                baseCell.SetImageSource(path);
                            }
                        }

                    }
                }
            }

            return convertView;
        }

        /// <summary>
        /// Looks at the first two children and the last child and returns null if none is an ImageView.
        /// </summary>
        private static ImageView GetImageView(LinearLayout root)
        {
            // Only three positions are checked: child 0, child 1 when there are at least two
            // children, and the last child when there are at least three.
            if (root.GetChildAt(0) is ImageView)
            {
                return (ImageView)root.GetChildAt(0);
            }
            if (root.ChildCount > 1 && root.GetChildAt(1) is ImageView)
            {
                return (ImageView)root.GetChildAt(1);
            }
            if (root.ChildCount > 2 && root.GetChildAt(root.ChildCount - 1) is ImageView)
            {
                return (ImageView)root.GetChildAt(root.ChildCount - 1);
            }
            return null;
        }

		/// <summary>
		/// Returns the LinearLayout found at child 0 or child 1, otherwise null. Callers treat it
		/// as the container that holds the main label followed by the detail text.
		/// </summary>
		public static LinearLayout GetMainContentView(LinearLayout root)
		{
			if (root.GetChildAt(0) is LinearLayout)
			{
				return (LinearLayout)root.GetChildAt(0);
			}
			if (root.ChildCount > 1 && root.GetChildAt(1) is LinearLayout)
			{
				return (LinearLayout)root.GetChildAt(1);
			}
			return null;
		}

		/// <summary>
		/// A named font size is resolved against the cell; otherwise the font's explicit size is
		/// used. Both family and size are then passed to UpdateUI.
		/// </summary>
		public static void UpdateUi(ExtendedTextCell view, TextView control, Context context)
        {
            var family = FenlaNor.AMS.Xamarin.Forms.FontExtensions.GetFamily(view.Font);
            var fontSize = view.Font.UseNamedSize() ?
                            view.Font.NamedSizeAsDouble(view) :
                            FenlaNor.AMS.Xamarin.Forms.FontExtensions.GetSize(view.Font);

            UpdateUI(control, context, family, fontSize);
        }

        /// <summary>
        /// An empty font name keeps the current typeface, and a size of zero or less keeps the
        /// current size.
        /// </summary>
        public static void UpdateUI(TextView control, Context context, string fontName, double fontSize)
        {
            if (!String.IsNullOrEmpty(fontName))
            {
                control.Typeface = TrySetFont(context.Assets, fontName);
            }

            if (fontSize > 0)
            {
                control.TextSize = (float)fontSize;
            }
        }

        /// <summary>
        /// Adds nothing to TextCellView; its type only lets GetCellCore tell views it created apart
        /// from other cell views.
        /// </summary>
        public class ExtendedTextCellView : TextCellView
        {
            public ExtendedTextCellView(Context context, global::Xamarin.Forms.Cell cell) : base(context, cell)
            {
            }
        }

        /// <summary>
        /// Tries the app's assets first, then treats the name as a file path. When both attempts
        /// throw it returns the default typeface, and each failure is written to the console.
        /// </summary>
        public static global::Android.Graphics.Typeface TrySetFont(global::Android.Content.Res.AssetManager assets, string fontName)
        {
            var defaultTypeface = global::Android.Graphics.Typeface.Default;

            try
            {
                return global::Android.Graphics.Typeface.CreateFromAsset(assets, fontName);
            }
            catch (Exception ex)
            {
                System.Console.Write("not found in assets {0}", ex);

				try
				{
					return global::Android.Graphics.Typeface.CreateFromFile(fontName);
				}
				catch (Exception fileEx)
				{
					System.Console.Write(fileEx);
					return defaultTypeface;
				}
			}
		}
    }
}
