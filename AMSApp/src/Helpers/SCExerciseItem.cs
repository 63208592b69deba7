using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// An exercise of the video library as a list card and as the page that shows it: its title,
    /// description, date and summary picture, who made it and how long ago, the people and tags it
    /// is linked to, its pictures and videos (MediaItems, shown one at a time at Position) and its
    /// comments. Only its creator may delete it.
    /// </summary>
    public class SCExerciseItem : INotifyPropertyChanged
    {
        private readonly StoredFileImageUrlResolver _imageUrlResolver;
        private readonly Person _creator;
        private ObservableCollection<SCExerciseCommentItem> _commentItems;
        private ObservableCollection<SCExerciseMediaItem> _mediaItems;
        private int _position;
        private ICommand _positionChangedCommand;

        public SCExerciseItem(SCExercise exercise, StoredFileImageUrlResolver imageUrlResolver, List<int> personIds, Dictionary<int, Person> persons,
            List<int> tagIds, Dictionary<int, SCExerciseTag> tagDictionary, bool canEdit)
        {
            Exercise = exercise;
            _imageUrlResolver = imageUrlResolver;
            CanEdit = canEdit;
            persons.TryGetValue(exercise.Creator, out _creator);

            // The linked people's names, then the tags' texts; ids that are not known are left out.
            var names = personIds.Where(persons.ContainsKey).Select(x => PersonHelper.GetName(persons[x]));
            var tags = tagIds.Where(tagDictionary.ContainsKey).Select(x => tagDictionary[x].Text);
            PeopleAndTags = string.Join(", ", names.Concat(tags));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SCExercise Exercise { get; }

        public bool CanEdit { get; }
        public bool CanDelete => CanEdit;

        public string Text => Exercise.Title;
        public string Description => Exercise.Description;

        /// <summary>
        /// The exercise's date in the current culture's short form.
        /// </summary>
        public string DateText => Exercise.ItemDate.ToString("d", CultureInfo.CurrentCulture);

        public string ImageUrl => _imageUrlResolver.GetImagePathFromStoredFileId(Exercise.SummaryImageId);

        public string Creator => _creator != null ? PersonHelper.GetName(_creator) : string.Empty;
        public string CreatorImageUrl => _creator != null ? _imageUrlResolver.GetImagePathFromStoredFileId(_creator.PortraitSquareFileId) : string.Empty;

        /// <summary>
        /// How long ago the exercise was made.
        /// </summary>
        public string TimeAgoText => ConversationThreadComment.GetTimeAgoString(DateTime.Now, Exercise.DateCreatedUtc.ToLocalTime());

        public string PeopleAndTags { get; }

        public ObservableCollection<SCExerciseCommentItem> CommentItems
        {
            get => _commentItems;
            set { _commentItems = value; OnPropertyChanged(); }
        }

        public ObservableCollection<SCExerciseMediaItem> MediaItems
        {
            get => _mediaItems;
            set { _mediaItems = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The picture or video on show.
        /// </summary>
        public int Position
        {
            get => _position;
            set { _position = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Run with the new position when another picture or video is shown: every video that is
        /// not on show is paused.
        /// </summary>
        public ICommand PositionChangedCommand => _positionChangedCommand = _positionChangedCommand ?? new Command<int>(position =>
        {
            var mediaItems = MediaItems?.ToList() ?? new List<SCExerciseMediaItem>();
            for (var i = 0; i < mediaItems.Count; i++)
            {
                if (i != position && mediaItems[i].Type == SCExerciseMediaItemType.Video)
                {
                    mediaItems[i].PauseCommand?.Execute(null);
                }
            }
        });

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
