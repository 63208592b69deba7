// Stands in for Xamarin.CommunityToolkit.Converters.NotEqualConverter (Xamarin.CommunityToolkit):
// true when the bound value differs from the converter parameter.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class NotEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !EqualConverter.ConvertInternal(value, parameter);

        /// <summary>One-way: nothing is written back to the source.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;
    }
}
