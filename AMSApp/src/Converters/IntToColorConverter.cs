using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// A colour stored as a packed 0xAARRGGBB int becomes a Color, and back. The unchecked cast keeps
    /// the bit pattern, so a negative int (alpha 0x80 or above) is read as the same uint. A value that
    /// is not an int gives the platform default colour.
    /// </summary>
    public class IntToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int argb)
            {
                return Color.FromUint(unchecked((uint)argb));
            }
            return Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
            {
                var a = (int)Math.Round(color.A * 255);
                var r = (int)Math.Round(color.R * 255);
                var g = (int)Math.Round(color.G * 255);
                var b = (int)Math.Round(color.B * 255);
                return (a << 24) | (r << 16) | (g << 8) | b;
            }
            return 0;
        }
    }
}
