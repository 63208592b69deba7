// Stands in for Xamarin.CommunityToolkit.Converters.BoolToObjectConverter (Xamarin.CommunityToolkit):
// maps true to TrueObject and false to FalseObject, and back.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class BoolToObjectConverter : IValueConverter
    {
        public object TrueObject { get; set; }

        public object FalseObject { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool result
                ? (result ? TrueObject : FalseObject)
                : throw new ArgumentException("Value is not a valid boolean", nameof(value));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Equals(value, TrueObject))
                return true;
            if (Equals(value, FalseObject))
                return false;
            // A value equal to neither object throws here, while the toolkit returns false for any
            // value other than TrueObject.
            throw new ArgumentException($"Value is neither {nameof(TrueObject)} nor {nameof(FalseObject)}", nameof(value));
        }
    }
}
