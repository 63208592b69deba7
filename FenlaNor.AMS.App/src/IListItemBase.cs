/*
 * Display data for one list row: text, tooltip, description, image URL or source and an enabled
 * flag. Normal and selected colours are given as ARGB values packed into ints.
 */
namespace FenlaNor.AMS.App
{
    public interface IListItemBase
    {
        string Text { get; }
        string Tooltip { get; }
        int BackgroundColorArgb { get; }
        int ForegroundColorArgb { get; }
        int SelectedBackgroundColorArgb { get; }
        int SelectedForegroundColorArgb { get; }
        string ImageUrl { get; }
        string Description { get; }
        IFPImageSource ImageSource { get; }
        bool IsEnabled { get; }
    }
}
