using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// A radius in whole units becomes the same radius on all four corners.
    /// </summary>
    public class IntToCornerRadiusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int radius ? new CornerRadius(radius) : new CornerRadius(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is CornerRadius radius ? (int)radius.TopLeft : 0;
        }
    }
}
