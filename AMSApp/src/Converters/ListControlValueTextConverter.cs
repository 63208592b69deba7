/*
 * Gives the text a list option shows, for display only; edits never flow back to the option.
 */
using System;
using System.Globalization;
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The text a list option shows.
    /// </summary>
    public class ListControlValueTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an option shows its own ToString text, and null stays null.
            return value is ListControlValue item ? item.Text : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
