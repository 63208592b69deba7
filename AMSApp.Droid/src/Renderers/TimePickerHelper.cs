/*
 * Static helpers that copy settings from an FPTimePickerView onto its Android parts: minute
 * interval and time bounds onto the picker dialog, and text, padding and alignment onto the
 * EditText. The dialog helpers do nothing while the dialog is null.
 */
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Android;
using System;
using Xamarin.Forms;

namespace AMSApp.Droid.Renderers
{
    public static class TimePickerHelper
    {
        static readonly Thickness _defaultPadding = new Thickness(4, 10, 4, 11);

        public static void UpdateMinuteInterval(TimePickerDialogIntervals dialog, FPTimePickerView view)
        {
            if (dialog != null)
            {
                dialog.SetMinuteInterval(view.MinuteInterval);
            }
        }

        public static void UpdateMaxTime(TimePickerDialogIntervals dialog, FPTimePickerView view)
        {
            if (dialog != null)
            {
                dialog.MaxTime = view.MaxTime;
            }
        }

        public static void UpdateMinTime(TimePickerDialogIntervals dialog, FPTimePickerView view)
        {
            if (dialog != null)
            {
                dialog.MinTime = view.MinTime;
            }
        }

        /// <summary>
        /// With AllowNull set, an empty NullableTime shows PlaceHolder. Times are added to today's
        /// date and formatted in 12-hour form, so 13:05 shows as 01:05 followed by the culture's PM
        /// designator. A null element or control leaves the text unchanged.
        /// </summary>
        public static void UpdateNativeControlText(Android.Widget.EditText control, FPTimePickerView typedElement)
        {
            if (typedElement != null && control != null)
            {
                if (typedElement.AllowNull)
                {
                    if (typedElement.NullableTime.HasValue)
                        control.Text = (DateTime.Today + typedElement.NullableTime.Value).ToString("hh:mm tt");
                    else
                        control.Text = typedElement.PlaceHolder;
                }
                else
                    control.Text = (DateTime.Today + typedElement.Time).ToString("hh:mm tt");
            }
        }

        /// <summary>
        /// Each side is scaled, then rounded by Convert.ToInt32, which rounds halves to even: a
        /// scaled 10.5 becomes 10 and 11.5 becomes 12.
        /// </summary>
        public static void UpdatePadding(Android.Widget.EditText control, FPTimePickerView typedElement)
        {
            int left = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Left));
            int top = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Top));
            int right = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Right));
            int bottom = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Bottom));

            control.SetPadding(left, top, right, bottom);
        }

        public static void UpdateTextAlignment(Android.Widget.EditText control, FPTimePickerView typedElement)
        {
            control.Gravity = AndroidRendererHelper.GetAlignment(typedElement.HorizontalTextAlignment, TextAlignment.Center);
        }
    }
}
