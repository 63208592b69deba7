using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// False gives the thickness in the parameter (e.g. "0, 50, 0, 0"), true gives none: room is kept
    /// for something shown only while the flag is off.
    /// </summary>
    public class InvBoolToThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b && b)
            {
                return new Thickness(0);
            }
            return parameter == null ? new Thickness(0) : (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
