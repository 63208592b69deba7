using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// True when the bound collection holds the parameter, e.g. whether a list of shown columns
    /// includes one column.
    /// </summary>
    public class IEnumerableContainsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is System.Collections.IEnumerable items)
            {
                foreach (var item in items)
                {
                    if (Equals(item, parameter))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
