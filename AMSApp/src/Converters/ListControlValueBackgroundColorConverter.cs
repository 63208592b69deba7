/*
 * Turns a list option into a Color from the option's packed ARGB int; any value that is not a
 * ListControlValue gets the platform default colour.
 */
using System;
using System.Globalization;
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The background colour of a list option that is not selected.
    /// </summary>
    public class ListControlValueBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unchecked cast keeps the bits, so a negative int reads as the same uint, e.g.
            // -16777216 becomes 0xFF000000, opaque black.
            return value is ListControlValue item ? Color.FromUint(unchecked((uint)item.BackgroundColorArgb)) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way, so the source value is never written back.
            return Binding.DoNothing;
        }
    }
}
