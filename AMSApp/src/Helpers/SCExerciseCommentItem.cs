using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A comment on a video library exercise: its text, who wrote it (name and portrait) and how
    /// long ago. Only its writer may change or delete it.
    /// </summary>
    public class SCExerciseCommentItem : INotifyPropertyChanged
    {
        private readonly Person _creator;
        private readonly string _creatorImageUrl;

        public SCExerciseCommentItem(SCExerciseComment comment, StoredFileImageUrlResolver imageUrlResolver, Dictionary<int, Person> persons, bool isMine)
        {
            Comment = comment;
            CanDelete = isMine;
            persons.TryGetValue(comment.CreatorId, out _creator);
            _creatorImageUrl = _creator != null ? imageUrlResolver.GetImagePathFromStoredFileId(_creator.PortraitSquareFileId) : string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SCExerciseComment Comment { get; }

        public bool CanDelete { get; }

        public string Text
        {
            get => Comment.Text;
            set { Comment.Text = value; OnPropertyChanged(); }
        }

        public string Creator => _creator != null ? PersonHelper.GetName(_creator) : string.Empty;
        public string CreatorImageUrl => _creatorImageUrl;

        /// <summary>
        /// How long ago the comment was written.
        /// </summary>
        public string TimeAgoText => ConversationThreadComment.GetTimeAgoString(DateTime.Now, Comment.DateCreatedUTC.ToLocalTime());

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
