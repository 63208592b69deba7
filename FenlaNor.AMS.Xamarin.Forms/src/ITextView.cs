using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// Text styling that layout and report code sets on any text control (label, button).
    /// Only Margin, Padding and FontAttributes can be read back; the rest are set-only.
    /// </summary>
    public interface ITextView
    {
        Thickness Margin { get; set; }
        Color BackgroundColor { set; }
        Color TextColor { set; }
        Thickness Padding { get; set; }
        string FontFamily { set; }
        double FontSize { set; }
        FontAttributes FontAttributes { get; set; }
        TextAlignment HorizontalTextAlignment { set; }
    }
}
