using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A dashboard tile for one layout: its short name, its icon, and a description (the number
    /// of its assessments), coloured and rounded as the site's tiles are.
    /// </summary>
    public class LayoutListItem : ITileListItem, ISupportCorners, INotifyPropertyChanged
    {
        private readonly StoredFileImageUrlResolver _urlResolver;

        public event PropertyChangedEventHandler PropertyChanged;

        public LayoutListItem(Layout layout, string description, SiteParametersContext store, StoredFileImageUrlResolver urlResolver)
        {
            Layout = layout;
            Description = description;
            Store = store;
            _urlResolver = urlResolver;
        }

        public Layout Layout { get; set; }
        public SiteParametersContext Store { get; set; }
        public string Description { get; set; }

        public int Value => Layout.LayoutId;
        public string Text => Layout.ShortName;
        public string Tooltip => Layout.Name;
        public string ImageUrl => _urlResolver.GetImagePathFromStoredFileId(Layout.IconImage);
        public IFPImageSource ImageSource => null;
        public bool IsEnabled => true;

        public int CornerRadius => Store.AppTileCornerRadius;
        public int BackgroundColorArgb => Store.AppTileBackgroundColor;
        public int ForegroundColorArgb => Store.AppTileTextColor;

        /// <summary>
        /// A selected tile swaps its text and background colours.
        /// </summary>
        public int SelectedBackgroundColorArgb => Store.AppTileTextColor;
        public int SelectedForegroundColorArgb => Store.AppTileBackgroundColor;

        /// <summary>
        /// Tells bound views to reload the icon (after the layout or its stored file changed).
        /// </summary>
        public void TriggerImageChanged()
        {
            OnPropertyChanged(nameof(ImageUrl));
            OnPropertyChanged(nameof(ImageSource));
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
