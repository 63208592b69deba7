using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The platform's text measuring: the size that text takes in a font, wrapped at maxWidth.
    /// </summary>
    public interface IMeasureFonts
    {
        Size GetSize(Font font, string text, bool underline, int maxWidth);
    }
}
