// Stands in for Xamarin.CommunityToolkit.Converters.EqualConverter (Xamarin.CommunityToolkit):
// true when the bound value equals the converter parameter.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class EqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertInternal(value, parameter);

        /// <summary>One-way: nothing is written back to the source.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;

        internal static bool ConvertInternal(object value, object parameter) =>
            value == null ? parameter == null : value.Equals(parameter);
    }
}
