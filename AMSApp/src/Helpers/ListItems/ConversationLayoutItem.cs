using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers.ListItems
{
    /// <summary>
    /// A conversation layout as a row of the video viewer's conversation picker: its title, and
    /// its id as the value (the picker finds the selected layout by that id).
    /// </summary>
    public class ConversationLayoutItem : IListItem
    {
        public ConversationLayoutItem(ConversationLayout conversationLayout)
        {
            ConversationLayout = conversationLayout;
        }

        public ConversationLayout ConversationLayout { get; }

        public int Value => ConversationLayout.Id;

        public string Text => ConversationLayout.Title;

        public string Description => ConversationLayout.FilterTitle ?? string.Empty;

        public string Tooltip => string.Empty;

        public string ImageUrl => string.Empty;

        public int BackgroundColorArgb => FPColor.White;

        public int ForegroundColorArgb => FPColor.Black;

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        public IFPImageSource ImageSource => null;

        public bool IsEnabled => ConversationLayout.IsActive;

        public override string ToString()
        {
            return Text;
        }
    }
}
