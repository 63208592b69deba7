/*
 * Wraps a Conversation as a bindable list row. The row's text, edit state, focus, clip count and
 * creator name are held in the item itself rather than on the conversation, and each setter raises
 * PropertyChanged so bound views refresh. The derived ClipsText and CreatorText are raised
 * together with the values they come from. Edit and delete rights compare the conversation's
 * Creator with the meId given at construction.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers.ListItems
{
    /// <summary>
    /// A conversation as a list row: its text (editable in place by its creator), when it was
    /// started, how many clips (threads) it holds and who started it.
    /// </summary>
    public class ConversationItem : ExtendedIListItem, INotifyPropertyChanged
    {
        private readonly int _meId;
        /// <summary>
        /// Setting Text changes only this field, never Conversation itself.
        /// </summary>
        private string _text;
        private bool _isInEditMode;
        private bool _isFocused;
        /// <summary>
        /// Starts at 0 and is set after construction, so ClipsText reads 0 until a count is
        /// assigned.
        /// </summary>
        private int _clipCount;
        private string _creatorName = string.Empty;

        public ConversationItem(Conversation conversation, int meId, string text)
        {
            Conversation = conversation;
            _meId = meId;
            _text = text;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Conversation Conversation { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged(); }
        }

        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set { _isInEditMode = value; OnPropertyChanged(); }
        }

        public bool IsFocused
        {
            get { return _isFocused; }
            set { _isFocused = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Only the creator may edit or delete a conversation.
        /// </summary>
        public bool CanEdit => Conversation.Creator == _meId;
        /// <summary>
        /// Uses the same creator check as CanEdit, so a row the user may not edit cannot be deleted
        /// either.
        /// </summary>
        public bool CanDelete => Conversation.Creator == _meId;
        public bool CanView => true;
        public bool HasProgress => false;
        public ListItemType ItemType => ListItemType.Conversation;

        public int ClipCount
        {
            get { return _clipCount; }
            // ClipsText is computed from ClipCount, so it is raised here too; without this a bound
            // clip label would keep the old count.
            set { _clipCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(ClipsText)); }
        }

        public string CreatorName
        {
            get { return _creatorName; }
            // CreatorText simply returns CreatorName, so it needs its own notification here.
            set { _creatorName = value; OnPropertyChanged(); OnPropertyChanged(nameof(CreatorText)); }
        }

        /// <summary>
        /// For example, a ClipCount of 3 gives "3 " followed by the resolved Clips string; the
        /// strings service is resolved on every read.
        /// </summary>
        public string ClipsText => ClipCount.ToString(CultureInfo.CurrentUICulture) + " " + Resolver.Resolve<IAMSStrings>().Clips;

        public string CreatorText => CreatorName;

        /// <summary>
        /// The UTC start time in the device's zone, as the current culture's long date.
        /// </summary>
        public string DateCreatedFormatted => Conversation.DateCreatedUtc.ToLocalTime().ToString("D", CultureInfo.CurrentUICulture);

        public int Value => Conversation.Id;
        public string Tooltip => string.Empty;
        public int BackgroundColorArgb => FPColor.White;
        public int ForegroundColorArgb => FPColor.Black;
        public int SelectedBackgroundColorArgb => FPColor.White;
        public int SelectedForegroundColorArgb => FPColor.Black;
        public string ImageUrl => string.Empty;
        /// <summary>
        /// Converts the UTC start time to local time on every read.
        /// </summary>
        public string Description => DateCreatedFormatted;
        public IFPImageSource ImageSource => null;
        public bool IsEnabled => true;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
