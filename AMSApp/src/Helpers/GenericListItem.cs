/*
 * A simple list row with a settable integer Value and Text, fixed blue-on-white colors, and no
 * image, tooltip or description.
 */
namespace AMSApp.Helpers
{
    using FenlaNor.AMS.App;

    public class GenericListItem : IListItem
    {
        public bool IsEnabled => true;

        public IFPImageSource ImageSource => null;

        /// <summary>
        /// There is no constructor, so Value defaults to 0 and Text to null until set.
        /// </summary>
        public int Value { get; set; }

        public string Text { get; set; }

        public string Tooltip => string.Empty;

        public int BackgroundColorArgb => FPColor.White;

        public int ForegroundColorArgb => FPColor.Blue;

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        public string ImageUrl => string.Empty;

        public string Description => string.Empty;
    }
}
