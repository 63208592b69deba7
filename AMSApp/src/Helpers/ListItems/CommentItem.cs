using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers.ListItems
{
    /// <summary>
    /// A comment on a conversation thread as a row of the video viewer's playlist: its text
    /// (editable in place by its creator) and who wrote it. A comment that is still being written
    /// has no id yet (28) and no creator.
    /// </summary>
    public class CommentItem : ExtendedIListItem, INotifyPropertyChanged
    {
        private readonly Person _creator;
        private readonly int _meId;

        public CommentItem(ConversationThreadComment comment, Person creator, int meId)
        {
            Comment = comment;
            _creator = creator;
            _meId = meId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ConversationThreadComment Comment { get; }

        public string Text
        {
            get { return Comment.Text; }
            set { Comment.Text = value; OnPropertyChanged(); }
        }

        public int ModifiedBy
        {
            get { return Comment.ModifiedBy; }
            set { Comment.ModifiedBy = value; OnPropertyChanged(); }
        }

        public DateTime DateModifiedUtc
        {
            get { return Comment.DateModifiedUtc; }
            set { Comment.DateModifiedUtc = value; OnPropertyChanged(); OnPropertyChanged(nameof(Description)); }
        }

        public string CreatorName => _creator != null ? PersonHelper.GetName(_creator) : string.Empty;

        /// <summary>
        /// Only the creator may edit or delete a comment.
        /// </summary>
        public bool CanEdit => Comment.Creator == _meId;
        public bool CanDelete => Comment.Creator == _meId;
        public bool CanView => true;
        public bool HasProgress => false;
        public ListItemType ItemType => ListItemType.ConversationThreadComment;

        public int Value => Comment.Id;
        public string Tooltip => string.Empty;
        public int BackgroundColorArgb => FPColor.White;
        public int ForegroundColorArgb => FPColor.Black;
        public int SelectedBackgroundColorArgb => FPColor.White;
        public int SelectedForegroundColorArgb => FPColor.Black;
        public string ImageUrl => string.Empty;

        /// <summary>
        /// How long ago the comment was last changed.
        /// </summary>
        public string Description => ConversationThreadComment.GetTimeAgoString(DateTime.UtcNow, Comment.DateModifiedUtc);

        public IFPImageSource ImageSource => null;
        public bool IsEnabled => true;

        /// <summary>
        /// A copy to edit: its comment is a copy too, so the shown row is unchanged until the edit
        /// is saved.
        /// </summary>
        public CommentItem Clone()
        {
            return new CommentItem(Comment.Clone(), _creator, _meId);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
