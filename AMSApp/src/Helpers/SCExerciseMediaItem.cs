using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// One image, video or thumbnail of an exercise (a stored file). Source, Thumb and State are
    /// filled in once the file's path or stream URL is known; the player that shows a video sets
    /// PlayCommand and PauseCommand so the page can start and stop it.
    /// </summary>
    public class SCExerciseMediaItem : INotifyPropertyChanged
    {
        private string _source;
        private string _thumb;
        private string _state;
        private ICommand _playCommand;
        private ICommand _pauseCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        public SCExerciseMediaItem(int id, string name, SCExerciseMediaItemType type)
        {
            Id = id;
            Name = name;
            Type = type;
        }

        /// <summary>
        /// The stored file id.
        /// </summary>
        public int Id { get; }
        public string Name { get; }
        public SCExerciseMediaItemType Type { get; }

        public string Source
        {
            get => _source;
            set { _source = value; OnPropertyChanged(); }
        }

        public string Thumb
        {
            get => _thumb;
            set { _thumb = value; OnPropertyChanged(); }
        }

        public string State
        {
            get => _state;
            set { _state = value; OnPropertyChanged(); }
        }

        public ICommand PlayCommand
        {
            get => _playCommand;
            set { _playCommand = value; OnPropertyChanged(); }
        }

        public ICommand PauseCommand
        {
            get => _pauseCommand;
            set { _pauseCommand = value; OnPropertyChanged(); }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
