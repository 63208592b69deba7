using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// Picks between two bound values by comparing two others: the values come as [a, b, ifEqual,
    /// ifNotEqual]. FalseObjectConverter, when set, converts the ifNotEqual value (with
    /// FalseObjectParameter) before it is used, e.g. a row's stored colour into a Color.
    /// </summary>
    public class IsEqualConverter : IMultiValueConverter
    {
        public IValueConverter FalseObjectConverter { get; set; }

        public object FalseObjectParameter { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 4)
            {
                return null;
            }
            if (Equals(values[0], values[1]))
            {
                return values[2];
            }
            return FalseObjectConverter != null ? FalseObjectConverter.Convert(values[3], targetType, FalseObjectParameter, culture) : values[3];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
