/*
 * Turns a bound flag into a font weight, and a font weight back into a flag.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// True shows text bold, anything else plain.
    /// </summary>
    public class BoolToBoldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-bool value gives None, just as false does.
            return value is bool b && b ? FontAttributes.Bold : FontAttributes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True while Bold is among the flags, e.g. for Bold | Italic.
            return value is FontAttributes attributes && attributes.HasFlag(FontAttributes.Bold);
        }
    }
}
