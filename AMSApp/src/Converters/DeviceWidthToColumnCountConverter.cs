using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// How many columns of items fit across the given width: one per 125 units (the app's item width),
    /// or per the width in the parameter; at least one.
    /// </summary>
    public class DeviceWidthToColumnCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemWidth = 125d;
            if (parameter != null && double.TryParse(parameter.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double requested) && requested > 0)
            {
                itemWidth = requested;
            }
            var width = value is double d ? d : 0;
            return Math.Max(1, (int)Math.Floor(width / itemWidth));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
