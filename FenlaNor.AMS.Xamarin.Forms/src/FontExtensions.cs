using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public static class FontExtensions
    {
        /// <summary>
        /// The font's point size, so a new Font can be built with the same size.
        /// </summary>
        public static double GetSize(Font font)
        {
            return font.FontSize;
        }
    }
}
