using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// Joins the bound values that have text, separated by the parameter (", " when none is given),
    /// e.g. a location and a time into "Court 1, 10:00".
    /// </summary>
    public class StringJoinConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return string.Empty;
            }
            var separator = parameter?.ToString() ?? ", ";
            return string.Join(separator, values.Select(x => x?.ToString()).Where(x => !string.IsNullOrEmpty(x)));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
