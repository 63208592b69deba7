namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A table cell that can be hidden; layout code reads IsVisible to hide whole sections.
    /// </summary>
    public interface ICell
    {
        bool IsVisible { get; set; }
        double Height { get; }
        double RenderHeight { get; }
    }
}
