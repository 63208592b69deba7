// Stands in for Xamarin.CommunityToolkit.Converters.ListIsNotNullOrEmptyConverter (Xamarin.CommunityToolkit):
// true when the bound list has at least one item.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class ListIsNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !ListIsNullOrEmptyConverter.ConvertInternal(value);

        /// <summary>One-way: nothing is written back to the source.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;
    }
}
