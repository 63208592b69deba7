/*
 * Renders a custom date picker on Android. When an element is attached, it subscribes to the
 * element's focus request event and applies font, text alignment, text color and padding to the
 * native control. After that, it reapplies only the setting whose bindable property changed. A
 * focus request opens the date dialog through the base picker's tap path. The dialog the base
 * class builds is then handed to a helper for further adjustment.
 */
using System;
using Android.Content;
using Android.Runtime;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Shape = Android.Graphics.Drawables.Shapes.Shape;

namespace AMSApp.Droid.Renderers
{
    public class FPDatePickerViewRenderer : CustomDatePickerRenderer
    {
        public FPDatePickerViewRenderer(Context context) : base(context)
        {
        }

        private FPDatePickerView TypedElement => Element as FPDatePickerView;

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (Element is FPDatePickerView)
            {
                // Removing the handler before adding it keeps exactly one subscription if
                // OnElementChanged runs again for the same element, so one focus request cannot
                // open the dialog twice.
                TypedElement.AndroidSetFocus -= TypedElement_AndroidSetFocus;
                TypedElement.AndroidSetFocus += TypedElement_AndroidSetFocus;

                UpdateFont();
                FPDatePickerHelper.UpdateTextAlignment(Control, TypedElement);
                UpdateTextColor();
                FPDatePickerHelper.UpdatePadding(Control, TypedElement);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Detaching here stops the element from keeping this renderer alive through its event.
            if (TypedElement != null)
            {
                TypedElement.AndroidSetFocus -= TypedElement_AndroidSetFocus;
            }
        }

        private void TypedElement_AndroidSetFocus(object sender, System.EventArgs e)
        {
            // OnTextFieldClicked is the same path a tap on the field takes, so a programmatic
            // focus opens the dialog.
            OnTextFieldClicked();
        }
        
        private void UpdateTextColor()
        {
            // DefaultSecondaryTextColor is passed as the fallback color for the conversion.
            Control.SetTextColor(Element.TextColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultSecondaryTextColor));
        }
        
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // At most one branch runs per change, and properties not listed here fall through to
            // the base handler.
            if (e.PropertyName == DatePicker.TextColorProperty.PropertyName)
            {
                UpdateTextColor();
            }
            else if (e.PropertyName == FPDatePickerView.HorizontalTextAlignmentProperty.PropertyName)
            {
                FPDatePickerHelper.UpdateTextAlignment(Control, TypedElement);
            }
            else if (e.PropertyName == DatePicker.FontFamilyProperty.PropertyName ||
                     e.PropertyName == DatePicker.FontSizeProperty.PropertyName ||
                     e.PropertyName == DatePicker.FontAttributesProperty.PropertyName ||
                     e.PropertyName == FPDatePickerView.FontProperty.PropertyName)
            {
                UpdateFont();
            }
            else if (e.PropertyName == FPDatePickerView.PaddingProperty.PropertyName)
            {
                FPDatePickerHelper.UpdatePadding(Control, TypedElement);
            }
            
            
            base.OnElementPropertyChanged(sender, e);
        }

        private void UpdateFont()
        {
            // A named size takes precedence and is resolved against View; otherwise the Font's
            // explicit size is used, so a Font of size 14 gives a TextSize of 14f.
            Control.TextSize = Convert.ToSingle(TypedElement.Font.UseNamedSize() ? TypedElement.Font.NamedSizeAsDouble(typeof(View)) : TypedElement.Font.GetSize());
            Control.Typeface = TypedElement.Font.GetFamily().ToTypeFace(TypedElement.Font.GetFontAttributes());
        }

        private void SetDate(System.DateTime date)
        {
            Control.Text = date.ToString(Element.Format);
            Element.Date = date;
        }
        
        public override void CreateDatePickerDialog(int year, int month, int day)
        {
            base.CreateDatePickerDialog(year, month, day);
            // The base call must run first, because it creates the DatePickerDialog instance the
            // helper adjusts.
            FPDatePickerHelper.UpdateDialog(DatePickerDialog, Control, TypedElement);
        }
    }
}
