/*
 * Converts Forms values to Android integers: colors to packed ARGB, and device-independent lengths
 * to pixels through the context's density.
 */
using Xamarin.Forms;
using DevExpress.XamarinForms.Scheduler.Internal;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    public static class ColorExtensions {
        public static int ToNative(this Xamarin.Forms.Color color) {
            return color.ToArgb();
        }      
    }

    public static class UtilsExtensions {
        public static int[] ToNative(this Thickness thickness, Context context) {
            // Order is left, top, right, bottom; each side is truncated, so at density 2.5 a side
            // of 3.3 gives 8.25 and then 8.
            return new int[] { (int)context.ToPixels(thickness.Left), (int)context.ToPixels(thickness.Top), (int)context.ToPixels(thickness.Right), (int)context.ToPixels(thickness.Bottom) };
        }

        public static int ToNative(this double value, Context context) {
            return (int)context.ToPixels(value);
        }
    }

}
