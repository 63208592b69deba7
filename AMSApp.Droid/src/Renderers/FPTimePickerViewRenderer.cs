/*
 * Shows an FPTimePickerView on Android as a non-focusable EditText that opens a
 * TimePickerDialogIntervals dialog when tapped. OnElementChanged builds the dialog and text field
 * once, then applies text, minute interval, font, colour, alignment, padding and min/max time to
 * them. OnElementPropertyChanged reapplies only the piece whose property changed. The dialog
 * reports back through two handlers: UpdateDuration writes the chosen time to the element, and
 * OnClear sets its nullable time to null. Both then redraw the text.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using AMSApp.Droid.Helpers;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    public class FPTimePickerViewRenderer : TimePickerRenderer
    {
        /// <summary>
        /// Created once in OnElementChanged and kept for the renderer's lifetime. The interval, min
        /// and max helpers all act on this same instance.
        /// </summary>
        TimePickerDialogIntervals _dialog;

        /// <summary>
        /// Null when Element is not an FPTimePickerView, in which case OnElementChanged skips all
        /// setup.
        /// </summary>
        FPTimePickerView TypedElement
        {
            get { return Element as FPTimePickerView; }
        }

        public FPTimePickerViewRenderer(Context context) : base(context) {
            
        }

        void UpdatePadding()
        {
            TimePickerHelper.UpdatePadding(Control, TypedElement);
        }

        void UpdateTextInternalColor()
        {
            Control.SetTextColor(TypedElement.TextColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultSecondaryTextColor));
        }

        void UpdateFont()
        {
            // Named font sizes are resolved through NamedSizeAsDouble, and other sizes come from
            // the font itself. Either value is converted to float because TextSize needs one.
            Control.TextSize = Convert.ToSingle(AMSApp.Droid.Helpers.AndroidFontExtensions.UseNamedSize(TypedElement.Font) ? AMSApp.Droid.Helpers.AndroidFontExtensions.NamedSizeAsDouble(TypedElement.Font, typeof(View)) : TypedElement.Font.GetSize());
            Control.Typeface = FenlaNor.AMS.Xamarin.Android.AndroidFontExtensions.ToTypeFace(TypedElement.FontFamily, TypedElement.FontAttributes);
        }

        void UpdateMinuteInterval() {
            TimePickerHelper.UpdateMinuteInterval(_dialog, TypedElement);
        }

        void UpdateMinTime() {
            TimePickerHelper.UpdateMinTime(_dialog, TypedElement);
        }

        void UpdateMaxTime() {
            TimePickerHelper.UpdateMaxTime(_dialog, TypedElement);
        }

        /// <summary>
        /// Each check is independent, so one change can trigger several updates, and the base
        /// renderer still receives every change afterwards.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Xamarin.Forms.TimePicker.TextColorProperty.PropertyName)
                UpdateTextInternalColor();
            if (e.PropertyName == FPTimePickerView.HorizontalTextAlignmentProperty.PropertyName)
                TimePickerHelper.UpdateTextAlignment(Control, TypedElement);
            if (e.PropertyName == Xamarin.Forms.TimePicker.FontFamilyProperty.PropertyName || e.PropertyName == Xamarin.Forms.TimePicker.FontSizeProperty.PropertyName)
                UpdateFont();
            if (e.PropertyName == FPTimePickerView.PaddingProperty.PropertyName)
                UpdatePadding();
            if (e.PropertyName == FPTimePickerView.MinTimeProperty.PropertyName)
                UpdateMinTime();
            if (e.PropertyName == FPTimePickerView.MaxTimeProperty.PropertyName)
                UpdateMaxTime();

            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Detaching both handlers stops the dialog and the text field from calling back into this
        /// renderer after it is disposed.
        /// </summary>
        protected override void Dispose(System.Boolean disposing)
        {
            if (_dialog != null)
                _dialog.OnClear -= OnClear;

            if (Control != null) {
                Control.Click -= Control_Clicked;
            }
            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);

            if (TypedElement != null)
            {
                // The constructor's hour, minute, interval and AllowNull come from the first
                // element only. A later element reaches the existing dialog only through the
                // helper calls below.
                if (_dialog == null)
                {
                    _dialog = new TimePickerDialogIntervals(Context, UpdateDuration, Element.Time.Hours, Element.Time.Minutes, false, TypedElement.MinuteInterval, TypedElement.AllowNull);
                    _dialog.OnClear += OnClear;

                    // Without focus the field cannot bring up the soft keyboard, so a tap only
                    // raises Click, which shows the dialog.
                    var textField = new EditText(Context);
                    textField.Focusable = false;
                    textField.FocusableInTouchMode = false;
                    textField.Clickable = false;
                    textField.Click += Control_Clicked;

                    SetNativeControl(textField);
                }

                // These calls run for every element, whether or not the controls were just
                // created, so the field always reflects the current element.
                TimePickerHelper.UpdateNativeControlText(Control, TypedElement);

                UpdateMinuteInterval();

                UpdateFont();
                UpdateTextInternalColor();
                TimePickerHelper.UpdateTextAlignment(Control, TypedElement);
                UpdatePadding();

                UpdateMinTime();
                UpdateMaxTime();
            }
        }

        private void Control_Clicked(object sender, EventArgs e)
        {
            _dialog.Show();
        }

        /// <summary>
        /// Raised by the dialog when the user clears the time.
        /// </summary>
        void OnClear(object sender, EventArgs e)
        {
            TypedElement.NullableTime = null;
            TimePickerHelper.UpdateNativeControlText(Control, TypedElement);
        }

        void UpdateDuration(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            // Seconds are always zero; picking 14:30 stores 14:30:00. The text is refreshed before
            // CallTimeSet, so listeners see the updated display.
            Element.Time = new TimeSpan(e.HourOfDay, e.Minute, 0);
            TimePickerHelper.UpdateNativeControlText(Control, TypedElement);
            TypedElement.CallTimeSet();
        }
    }
}
