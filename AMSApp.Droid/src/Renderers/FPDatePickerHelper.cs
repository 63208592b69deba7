/*
 * Static helpers that style an EditText showing an FPDatePickerView and configure its
 * DatePickerDialog. Alignment and padding are copied from element properties onto the control.
 * When the element allows a null date, UpdateDialog sets the dialog's buttons to Done and Clear.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AMSApp.Helpers;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using static Android.App.DatePickerDialog;
using static Android.Widget.TextView;
using Color = Android.Graphics.Color;

namespace AMSApp.Droid.Renderers
{
    public static class FPDatePickerHelper
    {
        static readonly Thickness _defaultPadding = new Thickness(4, 10, 4, 11);

        public static void UpdateTextAlignment(EditText control, FPDatePickerView typedElement)
        {
            // Center is the fallback alignment passed to the helper.
            control.Gravity = AndroidRendererHelper.GetAlignment(typedElement.HorizontalTextAlignment, Xamarin.Forms.TextAlignment.Center);
        }

        public static void UpdatePadding(EditText control, FPDatePickerView typedElement)
        {
            // Each side is scaled and then rounded with Convert.ToInt32, which rounds halves to
            // even, so 10.5 becomes 10 and 11.5 becomes 12.
            int left = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Left));
            int top = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Top));
            int right = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Right));
            int bottom = Convert.ToInt32(AndroidRendererHelper.Scale((float)typedElement.Padding.Bottom));
            control.SetPadding(left, top, right, bottom);
        }

        public static void UpdateDialog(global::Android.App.DatePickerDialog dialog, EditText control, FPDatePickerView typedElement)
        {
            // Allow null: adds CLEAR button
            if (typedElement.AllowNull)
            {
                // The order of these steps matters. The text is formatted with the Format in
                // effect before it is reset to _originalFormat, then the date is assigned, and
                // AssignValue and CallDateSet notify the element.
                dialog.SetButton("Done", (s, e) =>
                {
                    control.Text = dialog.DatePicker.DateTime.ToString(typedElement.Format);
                    typedElement.Date = dialog.DatePicker.DateTime;
                    typedElement.Format = typedElement._originalFormat;

                    typedElement.AssignValue();
                    typedElement.CallDateSet();
                });

                dialog.SetButton2("Clear", (s, e) =>
                {
                    // After CleanDate, the control shows the Format string itself rather than a
                    // date.
                    typedElement.CleanDate();
                    control.Text = typedElement.Format;
                });
            }
        }
    }
}
