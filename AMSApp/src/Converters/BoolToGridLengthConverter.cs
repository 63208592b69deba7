using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// True gives a row or column of the size in the parameter (e.g. "60", "Auto" or "2*"), false
    /// gives none. With no parameter, true gives Auto.
    /// </summary>
    public class BoolToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b && b)
            {
                return parameter == null ? GridLength.Auto : (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(parameter.ToString());
            }
            return new GridLength(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
