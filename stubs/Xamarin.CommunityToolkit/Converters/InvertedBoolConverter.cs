// Stands in for Xamarin.CommunityToolkit.Converters.InvertedBoolConverter (Xamarin.CommunityToolkit):
// inverts a boolean, both ways.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            InverseBool(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            InverseBool(value);

        static bool InverseBool(object value) =>
            value is bool result ? !result : throw new ArgumentException("Value is not a valid boolean", nameof(value));
    }
}
