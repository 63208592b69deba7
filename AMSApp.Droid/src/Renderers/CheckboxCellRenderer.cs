/*
 * Renders a CheckboxCell as an Android list row. GetCellCore reuses or creates a CheckBoxCellView
 * and lets the base renderer fill it. It then sets the row's image, a newly built CheckBox
 * accessory, texts, colours and background from the cell, and rearranges the row's children for
 * detail placement and a disclosure icon. A PropertyChanged handler pushes later Detail, Checked
 * and CheckBoxIsVisible changes to the view held in _nativeCell, while the CheckBox's
 * CheckedChange writes the user's choice back to the cell. Both fields are overwritten on every
 * GetCellCore call, so the handlers act on the most recently rendered row.
 */
using System;
using System.ComponentModel;
using System.IO;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Forms;
using ImageSource = Xamarin.Forms.ImageSource;
using TextAlignment = global::Android.Views.TextAlignment;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    public class CheckboxCellRenderer : CustomTextCellRenderer
    {

        /// <summary>
        /// Stored on each GetCellCore call so UpdateUi can hand it to ExtendedTextCellRenderer.
        /// </summary>
        Context _context;

        /// <summary>
        /// Null until the first GetCellCore call; the property handler does nothing while it is
        /// null.
        /// </summary>
        Xamarin.Forms.Platform.Android.BaseCellView _nativeCell;

        public CheckboxCellRenderer()
        {

        }

        /// <summary>
        /// Only three property names are handled and any other change is ignored. An
        /// ObjectDisposedException, raised when the native view is already gone, is swallowed so a
        /// late change simply has no effect.
        /// </summary>
        void typedCell_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == Xamarin.Forms.TextCell.DetailProperty.PropertyName)
                {
                    if (_nativeCell != null && TypedCell != null)
                    {
                        _nativeCell.DetailText = TypedCell.Detail;
                    }
                }
                else if (e.PropertyName == CheckboxCell.CheckedProperty.PropertyName)
                {
                    // AccessoryView is the CheckBox installed by GetCellCore. Setting Checked here
                    // raises CheckedChange, which writes the same value back to the cell.
                    if (_nativeCell != null && TypedCell != null)
                    {
                        ((CheckBox)(_nativeCell.AccessoryView)).Checked = TypedCell.Checked;
                    }
                }
                else if (e.PropertyName == CheckboxCell.CheckBoxIsVisibleProperty.PropertyName)
                {
                    // Invisible rather than Gone, so the hidden checkbox still takes up its space
                    // in the row.
                    if (_nativeCell != null && TypedCell != null)
                    {
                        ((CheckBox)(_nativeCell.AccessoryView)).Visibility = TypedCell.CheckBoxIsVisible ? ViewStates.Visible : ViewStates.Invisible;
                    }
                }
            }
            catch (ObjectDisposedException)
            {

            }

        }

        /// <summary>
        /// Returns true for a FileImageSource with a non-empty file name, or for any
        /// StreamImageSource. Null and every other source kind give false, so a FileImageSource
        /// with File "" counts as no image.
        /// </summary>
        public static bool HasSource(ImageSource imageSource)
        {
            bool flag = false;
            if (imageSource != null)
            {
                if (imageSource is Xamarin.Forms.FileImageSource)
                {
                    flag = !string.IsNullOrEmpty(((Xamarin.Forms.FileImageSource)imageSource).File);
                }
                else if (imageSource is Xamarin.Forms.StreamImageSource)
                {
                    flag = true;
                }
            }

            return flag;
        }


        protected override global::Android.Views.View GetCellCore(Xamarin.Forms.Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            _context = context;
            // A null convertView, or one of another view type, is replaced, so only a
            // CheckBoxCellView is ever passed on for reuse.
            if (convertView as CheckBoxCellView == null)
            {
                convertView = new CheckBoxCellView(context, item);
            }

            // The base renderer may return a different view than the one passed in, so its result
            // is used from here on.
            convertView = base.GetCellCore(item, convertView, parent, context);

            var cell = convertView as Xamarin.Forms.Platform.Android.BaseCellView;

            _nativeCell = cell;

            var myCell = item as CheckboxCell;

            if (myCell != null)
            {
                var checkboxCell = (CheckboxCell)item;

                if (cell != null)
                {

                    if (HasSource(checkboxCell.ImageSource))
                    {

                        cell.SetImageSource(myCell.ImageSource);
                        cell.SetImageVisible(true);
                    }
                    else
                    {
                        cell.SetImageSource(null);
                        cell.SetImageVisible(false);
                    }

                    // A fresh CheckBox is built on each call, even for a reused row, and it
                    // replaces the previous accessory view.
                    var checkbox = new CheckBox(context);
                    checkbox.Checked = myCell.Checked;
                    checkbox.CheckedChange += CheckBox_CheckedChange;
                    checkbox.Enabled = myCell.IsEnabled;
                    checkbox.Visibility = myCell.CheckBoxIsVisible ? ViewStates.Visible : ViewStates.Invisible;
                    cell.SetAccessoryView(checkbox);

                    cell.SetRenderHeight(myCell.RenderHeight);
                    cell.MainText = myCell.Text;
                    cell.DetailText = myCell.Detail;
                    cell.SetMainTextColor(myCell.TextColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultTextColor).ToColor());
                    cell.SetDetailTextColor(myCell.DetailColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultSecondaryTextColor).ToColor());
                    AndroidRendererHelper.SetBackgroundColor((View)cell, myCell.BackgroundColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.CellBackgroundColor));

                    // Removing before adding keeps the handler attached only once when the same
                    // cell is rendered again.
                    myCell.PropertyChanged -= typedCell_PropertyChanged;
                    myCell.PropertyChanged += typedCell_PropertyChanged;

                    var root = convertView as LinearLayout;
                    if (root != null)
                    {

                        // The image is resized to a square whose side is the scaled ImageWidth; a
                        // zero or negative ImageWidth leaves the base layout untouched.
                        if (checkboxCell.ImageWidth > 0)
                        {
                            cell.SetImageVisible(true);
                            var image = GetImageView(root);

                            var newScaleSize = Convert.ToInt32(AndroidRendererHelper.Scale(Convert.ToSingle(checkboxCell.ImageWidth)));

                            var layoutParams = new LinearLayout.LayoutParams( Convert.ToInt32(AndroidRendererHelper.Scale(Convert.ToSingle(checkboxCell.ImageWidth))) , newScaleSize);
                            layoutParams.SetMargins(0, 0, 0, 0);
                            layoutParams.Gravity = GravityFlags.CenterVertical;
                            image.LayoutParameters = layoutParams;
                        }

                        // Detail placement is applied only when the content block holds TextViews
                        // at child 0 and child 1.
                        LinearLayout mainView = GetMainContentView(root);
                        if (mainView != null)
                        {
                            var mainText = mainView.GetChildAt(0) as TextView;
                            var detailText = mainView.GetChildAt(1) as TextView;
                            if (mainText != null && detailText != null)
                            {
                                //Check for showing main text show label right or bottom

                                if (myCell.DetailLocation == TextCellDetailLocation.Right)
                                {
                                    // -1 is MatchParent. Giving both texts weight 1 in a
                                    // horizontal layout splits the row between main text and
                                    // detail, with the detail pushed right and padded by a scaled
                                    // 10.
                                    mainView.LayoutParameters.Width = -1;
                                    mainView.Orientation = Orientation.Horizontal;
                                    mainText.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1);
                                    detailText.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1);
                                    detailText.Gravity = GravityFlags.Right;
                                    detailText.SetPadding(0, 0, Convert.ToInt32(AndroidRendererHelper.Scale(10)), 0);
                                }


                                // Font and style settings come from ExtendedTextCellRenderer and
                                // apply to both labels, whichever layout was chosen.
                                this.UpdateUi(myCell, mainText);
                                this.UpdateUi(myCell, detailText);
                            }
                        }

                        //Check for showing disclousure                      
                        if (myCell.ShowDisclousure)
                        {
                            // The row's first ImageView is reused as the disclosure icon. It is
                            // moved to the end of root, sized to a scaled 14 square with a scaled
                            // 10 right margin, and its source replaces any cell image set earlier.
                            var dis = GetImageView(root);
                            if (dis != null)
                            {


                                cell.SetImageVisible(true);
                                dis.RemoveFromParent();
                                root.AddView(dis);
                                var typeValue = AndroidRendererHelper.Scale(14);
                                var size = (int)typeValue;
                                var marginsValue = AndroidRendererHelper.Scale(10);
                                var margins = (int)marginsValue;
                                var layoutParams = new LinearLayout.LayoutParams(size, size);
                                layoutParams.SetMargins(0, 0, margins, 0);
                                layoutParams.Gravity = GravityFlags.CenterVertical;
                                dis.LayoutParameters = layoutParams;

                                //Set default or custom Disclousure Icon
                                if (string.IsNullOrEmpty(myCell.DisclousureImage))
                                {
                                    // Used when the cell names no icon of its own.
                                    ImageSource model = ImageSource.FromFile("disclosureindicator.png");
                                    cell.SetImageSource(model);
                                }
                                else
                                {
                                    var src = ImageSource.FromFile(myCell.DisclousureImage);
                                    cell.SetImageSource(src);
                                }

                            }
                        }

                    }



                }
            }



            return convertView;

        }


        public CheckboxCell TypedCell
        {
            // Null when the base Cell is not a CheckboxCell, and the handlers check for that
            // before using it.
            get { return Cell as CheckboxCell; }
        }


        void CheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Writing Checked raises the cell's PropertyChanged, which sets the native CheckBox to
            // the value it already has.
            TypedCell.Checked = e.IsChecked;
        }
         
        /// <summary>
        /// Every child is checked in order, since the icon may sit before or after the text
        /// block or at the row's end. Returns null if none is an ImageView.
        /// </summary>
        private static ImageView GetImageView(LinearLayout root)
        {

            // Returns the first match only, so a row with two image views always yields the
            // earlier one.
            for (int i = 0; i < root.ChildCount; i++)
            {
                var image = root.GetChildAt(i) as ImageView;
                if (image != null)
                {
                    return image;
                }
            }

            return null;
        }

        /// <summary>
        /// The content block sits at child 0, or at child 1 when an image precedes it. Null means
        /// neither position holds a LinearLayout.
        /// </summary>
        private static LinearLayout GetMainContentView(LinearLayout root)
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

        void UpdateUi(ExtendedTextCell view, TextView control)
        {

            // Uses the context captured by the latest GetCellCore call.
            ExtendedTextCellRenderer.UpdateUi(view, control, _context);
        }

        /// <summary>
        /// Tries the name as an asset first, then as a file path, and falls back to
        /// Typeface.Default when both fail. Each failure is written to the console and never
        /// thrown.
        /// </summary>
        public static Typeface TrySetFont(Android.Content.Res.AssetManager assets, string fontName)
        {
            Typeface tf = Typeface.Default;
            try
            {
                tf = Typeface.CreateFromAsset(assets, fontName);
            }
            catch (Exception ex)
            {
                // not in assets                
                Console.Write("not found in assets {0}", ex);
                // maybe a path?                
                try
                {
                    tf = Typeface.CreateFromFile(fontName);
                }
                catch (Exception ex2)
                {
                    // also not a path                    
                    Console.Write(ex2);
                }
            }

            return tf;

        }

    }

}
