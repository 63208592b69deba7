/*
 * Turns a list option's stored selected-text colour, a packed ARGB int, into a Color for display;
 * edits never flow back to the option.
 */
using System;
using System.Globalization;
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The text colour of the selected list option.
    /// </summary>
    public class ListControlValueSelectedForegroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unchecked cast keeps the bit pattern of a negative int; a value that is not an
            // option gives the default colour.
            return value is ListControlValue item ? Color.FromUint(unchecked((uint)item.SelectedForegroundColorArgb)) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
