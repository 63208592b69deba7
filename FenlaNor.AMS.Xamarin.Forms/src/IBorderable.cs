using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A view whose border (thickness per side, colour, corner radii) report code can set.
    /// </summary>
    public interface IBorderable
    {
        Thickness BorderThickness { get; set; }
        Color BorderColor { get; set; }
        CornerRadius MultiCornerRadius { get; set; }
    }
}
