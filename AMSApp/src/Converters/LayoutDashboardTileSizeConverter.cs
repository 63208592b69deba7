using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The size of the square layout tiles across the given width: as many 140-unit tiles (their size
    /// on desktop) as fit with 10 between them, each then widened to share out the rest of the width.
    /// </summary>
    public class LayoutDashboardTileSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            const double tileSize = 140;
            const double spacing = 10;
            var width = value is double d ? d : 0;
            if (width <= 0)
            {
                return new Size(tileSize, tileSize);
            }
            var columns = Math.Max(1, (int)Math.Floor((width + spacing) / (tileSize + spacing)));
            var side = Math.Floor((width - spacing * (columns - 1)) / columns);
            return new Size(side, side);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
