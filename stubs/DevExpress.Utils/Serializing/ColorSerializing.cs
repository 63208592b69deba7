// Stand-in for DevExpress.Utils.Serializing.Helpers.ColorToStringSerializer and the Color extensions (DevExpress.Utils is not served).
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DevExpress.Utils.Serializing.Helpers {
    /// <summary>
    /// Colours as text: "#AARRGGBB" when written; hex forms and colour names when read. An empty
    /// string stands for Color.Default.
    /// </summary>
    public static class ColorToStringSerializer {
        public static string ColorToString(Color color) {
            if (color == Color.Default)
                return string.Empty;
            return "#" + ColorExtensions.ToArgb(color).ToString("X8", CultureInfo.InvariantCulture);
        }
        public static Color StringToColor(string value) {
            if (string.IsNullOrWhiteSpace(value))
                return Color.Default;
            value = value.Trim();
            if (value.StartsWith("#", StringComparison.Ordinal))
                return Color.FromHex(value);
            return (Color)new ColorTypeConverter().ConvertFromInvariantString(value);
        }
    }

    /// <summary>
    /// Colour as a 32-bit integer: ARGB (0xAARRGGBB) or OLE (0x00BBGGRR, always opaque).
    /// </summary>
    public static class ColorExtensions {
        public static Color FromArgb(int argb) {
            return Color.FromRgba((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF, (argb >> 24) & 0xFF);
        }
        public static Color FromOle(int ole) {
            return Color.FromRgb(ole & 0xFF, (ole >> 8) & 0xFF, (ole >> 16) & 0xFF);
        }
        public static int ToArgb(this Color color) {
            return (ToByte(color.A) << 24) | (ToByte(color.R) << 16) | (ToByte(color.G) << 8) | ToByte(color.B);
        }
        public static int ToOle(this Color color) {
            return (ToByte(color.B) << 16) | (ToByte(color.G) << 8) | ToByte(color.R);
        }
        static int ToByte(double component) {
            return (int)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
        }
    }
}
