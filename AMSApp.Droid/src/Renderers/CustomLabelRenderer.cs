/*
 * Adjusts Android labels that sit inside an AccessoryViewCell. They get a fixed minimum height and
 * the same font handling as ExtendedTextCellRenderer. Both changes are made when the element is
 * attached and again when the matching bindable properties change. Labels with no such ancestor
 * keep the base renderer's behaviour.
 */
using System;
using System.ComponentModel;
using Android.Content;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

namespace AMSApp.Droid.Renderers
{
    public class CustomLabelRenderer : LabelRenderer
    {
        /// <summary>
        /// Measured in device-independent units and turned into pixels with Context.ToPixels before
        /// use.
        /// </summary>
        const int _defaultMinHeight = 44;

        public CustomLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            UpdateMinimumHeight();

            UpdateFont();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Any change to MinimumHeightRequest brings back the fixed 44-unit minimum, not the
            // requested value, so the base renderer cannot shrink the label.
            if (e.PropertyName == VisualElement.MinimumHeightRequestProperty.PropertyName)
            {
                UpdateMinimumHeight();
            }
            else if (e.PropertyName == Label.FontSizeProperty.PropertyName
                || e.PropertyName == Label.FontFamilyProperty.PropertyName
                || e.PropertyName == Label.FontAttributesProperty.PropertyName)
            {
                UpdateFont();
            }
        }

        /// <summary>
        /// Does nothing unless an AccessoryViewCell is an ancestor somewhere in the visual tree.
        /// </summary>
        void UpdateMinimumHeight()
        {
            if (VisualTreeHelper.GetAncestor<AccessoryViewCell>(Element) != null)
                Control.SetMinimumHeight(Convert.ToInt32(Context.ToPixels(_defaultMinHeight)));
        }

        void UpdateFont()
        {
            if (VisualTreeHelper.GetAncestor<AccessoryViewCell>(Element) != null)
            {
                string family = Element.Font.GetFamily();
                // A named size is worked out as it would be for a TextCell, so these labels match
                // the cell's text sizes. Otherwise the explicit point size is used.
                double size = Element.Font.UseNamedSize()
                    ? Element.Font.NamedSizeAsDouble(typeof(TextCell))
                    : Element.Font.GetSize();

                ExtendedTextCellRenderer.UpdateUI(Control, Context, family, size);
            }
        }
    }
}
