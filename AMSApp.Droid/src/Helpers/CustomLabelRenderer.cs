/*
 * Sizes and styles Android labels that sit inside an AccessoryViewCell. When a Forms Label gets
 * its native view, the renderer checks for an AccessoryViewCell ancestor, and it checks again
 * whenever the label's minimum height request, font size or font family changes. Only if such an
 * ancestor exists does it force a minimum height and pass the label's font to
 * ExtendedTextCellRenderer.UpdateUI. Labels elsewhere keep the stock LabelRenderer behaviour.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using AMSApp.Droid.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.ComponentModel;
using Android.Views;
using Android.Text;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;
using android_Typeface = Android.Graphics.Typeface;

namespace AMSApp.Droid.Helpers
{
    /// <summary>
    /// CustomLabelRenderer
    /// </summary>
    public class CustomLabelRenderer : global::Xamarin.Forms.Platform.Android.LabelRenderer
    {
        /// <summary>
        /// Minimum height in density-independent units; UpdateMinimumHeight converts it to pixels,
        /// so 44 at density 2.0 becomes 88 px.
        /// </summary>
        private const int _defaultMinHeight = 44;

        /// <summary>
        /// Instantiate
        /// </summary>
        public CustomLabelRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// ElementChanged
        /// </summary>
        /// <param name="e"></param>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            // The base call must run first so that Control exists before the height and font are
            // applied to it.
            base.OnElementChanged(e);
            UpdateMinimumHeight();
            UpdateFont();
        }

        /// <summary>
        /// PropertyChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == global::Xamarin.Forms.VisualElement.MinimumHeightRequestProperty.PropertyName)
            {
                UpdateMinimumHeight();
            }
            else if (e.PropertyName == Label.FontSizeProperty.PropertyName || e.PropertyName == Label.FontFamilyProperty.PropertyName)
            {
                UpdateFont();
            }
        }

        /// <summary>
        /// UpdateMinimumHeight
        /// </summary>
        private void UpdateMinimumHeight()
        {
            if (VisualTreeHelper.GetAncestor<AccessoryViewCell>(Element) != null)
            {
                // Convert.ToInt32 rounds the pixel value to the nearest integer, with halves going
                // to even, so 44 at density 2.625 gives 115.5 and becomes 116.
                Control.SetMinimumHeight(Convert.ToInt32(Context.ToPixels(_defaultMinHeight)));
            }
        }

        /// <summary>
        /// UpdateFont
        /// </summary>
        private void UpdateFont()
        {
            if (VisualTreeHelper.GetAncestor<AccessoryViewCell>(Element) != null)
            {
                string family = Element.Font.GetFamily();
                // A named size such as Medium is resolved as it would be for a TextCell, not for a
                // Label; otherwise the label's explicit size is used as is.
                double size = Element.Font.UseNamedSize() ? Element.Font.NamedSizeAsDouble(typeof(global::Xamarin.Forms.TextCell)) : Element.Font.GetSize();
                ExtendedTextCellRenderer.UpdateUI(Control, Context, family, size);
            }
        }

    }
}
