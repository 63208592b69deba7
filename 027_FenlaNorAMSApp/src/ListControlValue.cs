namespace FenlaNor.AMS.App
{
    /// <summary>
    /// A plain list row: a text and an int value, with optional description, image and colours.
    /// </summary>
    public class ListControlValue : IListItem
    {
        public ListControlValue()
        {
        }

        public ListControlValue(string text, int value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public int Value { get; set; }
        public string Tooltip { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public IFPImageSource ImageSource { get; set; }
        public bool IsEnabled { get; set; } = true;
        public int BackgroundColorArgb { get; set; } = FPColor.DefaultBackgroundColor;
        public int ForegroundColorArgb { get; set; } = FPColor.DefaultTextColor;
        public int SelectedBackgroundColorArgb { get; set; } = FPColor.LightBlue;
        public int SelectedForegroundColorArgb { get; set; } = FPColor.White;
    }
}
