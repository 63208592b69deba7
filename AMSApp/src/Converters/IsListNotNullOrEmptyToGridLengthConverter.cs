using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// A row or column of the size in the parameter (e.g. "65") while the bound list, or the bound
    /// count, has items; none while it is empty or null. With no parameter, a list with items gives
    /// Auto.
    /// </summary>
    public class IsListNotNullOrEmptyToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var hasItems = value is int count ? count > 0 : value is System.Collections.IEnumerable items && items.GetEnumerator().MoveNext();
            if (hasItems)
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
