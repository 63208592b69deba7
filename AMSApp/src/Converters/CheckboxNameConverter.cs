using System;
using System.Globalization;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The name a screen reader gives a check box: its label (the first value), followed by the
    /// "Selected" text while it is checked (the second value is true).
    /// </summary>
    public class CheckboxNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var name = values != null && values.Length > 0 ? values[0] as string ?? string.Empty : string.Empty;
            var isChecked = values != null && values.Length > 1 && values[1] is bool b && b;
            return isChecked ? name + ", " + Resolver.Resolve<IAMSStrings>().Selected : name;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
