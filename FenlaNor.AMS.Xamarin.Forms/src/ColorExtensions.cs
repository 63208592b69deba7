using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A colour's channels, each from 0 to 1 as Xamarin.Forms keeps them.
    /// </summary>
    public static class ColorExtensions
    {
        public static double GetAlpha(this Color color)
        {
            return color.A;
        }

        public static double GetRed(this Color color)
        {
            return color.R;
        }

        public static double GetGreen(this Color color)
        {
            return color.G;
        }

        public static double GetBlue(this Color color)
        {
            return color.B;
        }
    }
}
