using System;
using System.Globalization;
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The text colour of a list option that is not selected.
    /// </summary>
    public class ListControlValueForegroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ListControlValue item ? Color.FromUint(unchecked((uint)item.ForegroundColorArgb)) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
