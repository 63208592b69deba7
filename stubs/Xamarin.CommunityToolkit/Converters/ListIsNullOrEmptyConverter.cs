// Stands in for Xamarin.CommunityToolkit.Converters.ListIsNullOrEmptyConverter (Xamarin.CommunityToolkit):
// true when the bound list is null or has no items.
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class ListIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertInternal(value);

        /// <summary>One-way: nothing is written back to the source.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;

        internal static bool ConvertInternal(object value)
        {
            if (value == null)
                return true;
            if (value is IEnumerable list)
                return !list.GetEnumerator().MoveNext();
            throw new ArgumentException("Value should be of type IEnumerable", nameof(value));
        }
    }
}
