// Stand-in for the Color and reflection helpers of DevExpress.Utils (not served). They are
// in the root DevExpress namespace, where the DevExpress code that calls them finds them without a using.
using System;
using Xamarin.Forms;

namespace DevExpress {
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

    public static class ReflectionUtils {
        /// <summary>Creates an instance through the type's public parameterless constructor.</summary>
        public static object CreateInstance(Type type) {
            return Activator.CreateInstance(type);
        }
    }
}
