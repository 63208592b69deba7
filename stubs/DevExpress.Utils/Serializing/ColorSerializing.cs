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
}
