using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A session type as a row of a picker or list: its name, its type id as the value, and the
    /// type's vivid colours (white on black when the type has none).
    /// </summary>
    public class SCTypeListItem : IListItem
    {
        public SCTypeListItem(SCType item)
        {
            Item = item;
            BackgroundColorArgb = item.ColorVivid == 0 ? FPColor.White : item.ColorVivid;
            ForegroundColorArgb = item.ColorForecolorVivid == 0 ? FPColor.Black : item.ColorForecolorVivid;
        }

        public SCType Item { get; }

        public int Value => Item.TypeId;

        public string Text => Item.Name;

        public string Description => string.Empty;

        public string Tooltip => string.Empty;

        public string ImageUrl => string.Empty;

        public int BackgroundColorArgb { get; }

        public int ForegroundColorArgb { get; }

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        public IFPImageSource ImageSource => null;

        public bool IsEnabled => true;

        public override string ToString()
        {
            return Text;
        }
    }
}
