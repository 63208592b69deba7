using System.Globalization;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Colours as packed ARGB ints (as FPColor and the SVG drawings hold them), made from their
    /// channels or from HTML text.
    /// </summary>
    public static class ColorHelper
    {
        /// <summary>
        /// Each channel is 0 to 255.
        /// </summary>
        public static int ColorFromArgb(int a, int r, int g, int b)
        {
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// "#RRGGBB" (opaque) or "#AARRGGBB".
        /// </summary>
        public static int ColorFromString(string color)
        {
            var hex = color.TrimStart('#');
            var value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length == 6)
            {
                value |= 0xFF000000;
            }
            return unchecked((int)value);
        }
    }
}
