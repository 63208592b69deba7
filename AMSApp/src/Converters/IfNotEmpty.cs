using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// True when the value is non-empty text, or a collection with at least one item.
    /// </summary>
    public class IfNotEmpty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case string text:
                    return text.Length > 0;
                case System.Collections.IEnumerable items:
                    return items.GetEnumerator().MoveNext();
                default:
                    return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
