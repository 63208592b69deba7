using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The side of the square tiles across the given width: the width is split into as many columns as
    /// 125-unit items fit (at least one), and each tile takes one column.
    /// </summary>
    public class TileSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var width = value is double d ? d : 0;
            var columns = Math.Max(1, Math.Floor(width / 125));
            return width / columns;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
