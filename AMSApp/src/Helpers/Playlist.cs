/*
 * Holds a named playlist: an optional stored-file id and an observable collection of list rows.
 * The constructor subscribes to the collection so that every add, remove or reset raises a change
 * event for HasItems. The collection instance is never replaced, so that one subscription stays
 * valid for the object's lifetime. Dispose removes the handler.
 */
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using DalneTor.Core;
using DalneTor.Utilities;
using System.Collections.Concurrent;
using DalneTor.GameAnalysis.MatchView;

namespace AMSApp.Helpers
{
    public class Playlist : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as FP.UnknownId until the playlist is tied to a stored file.
        /// </summary>
        public int StoredFileId { get; set; } = FP.UnknownId;
        public string Name { get; set; } = string.Empty;
        
        private RangeObservableCollection<IListItem> _playlistRows = new RangeObservableCollection<IListItem>();

        public Playlist()
        {
            PlaylistRows.CollectionChanged += PlaylistRows_CollectionChanged;
        }

        public bool HasItems { get { return PlaylistRows.Count > 0; } }

        public RangeObservableCollection<IListItem> PlaylistRows
        {
            get
            {
                return _playlistRows;
            }
        }

        /// <summary>
        /// Raises HasItems on every collection change, whatever kind it is, so bound views re-check
        /// whether the list is empty.
        /// </summary>
        private void PlaylistRows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasItems));
        }

        /// <summary>
        /// Detaches the collection handler. Call it when the playlist is dropped so the collection
        /// holds no reference back to it.
        /// </summary>
        public void Dispose()
        {
            if (PlaylistRows != null)
            {
                PlaylistRows.CollectionChanged -= PlaylistRows_CollectionChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        } 
    }
}
