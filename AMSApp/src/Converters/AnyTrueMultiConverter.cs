/*
 * Combines several bound values into one bool that is true when a true value comes before any
 * non-bool value. ConvertBack turns true into true for every bound source.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    public class AnyTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if(values == null || !targetType.IsAssignableFrom(typeof(bool)))
            {
                return false;
            }
            // Values are checked in order and the first decision wins: [false, true] gives true,
            // [true, "x"] gives true, [false, "x", true] gives false, and an empty array gives
            // false.
            foreach (var value in values)
            {
                bool b = false;
                if(value is bool)
                {
                    b = (bool)value;
                }
                else
                {
                    return false;
                }
                if (b)
                    return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if(value is bool && !targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
            {
                bool b = (bool)value;
                return !b ? null : targetTypes.Select(t => (object)true).ToArray();
            }
            return null;
        }
    }
}
