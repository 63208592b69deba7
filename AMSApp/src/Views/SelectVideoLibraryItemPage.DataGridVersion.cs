/*
 * Shows a modal page that lists video items in a data grid, previews them in a media element and
 * hands the chosen item back on selection. The constructor turns the given source string into a
 * one-row data source through SetupVideoLibraryDataGrid, loads that row into the player and
 * subscribes to player property changes. Row Play and Pause commands both go through Play, which
 * tracks the playing item in _currentVideo. OnSelect runs OnVideoItemSelected at once, or on UWP
 * defers it until MediaOpened, a Position change or a 100 ms delay, whichever first sees the
 * VideoItemSeleted flag and clears it.
 */
using AMSApp.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using DalneTor.Playlist.NonCricket;
using AMSApp.Renderers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XamarinForms.DataGrid;
using Xamarin.Essentials;
using DevExpress.XamarinForms.Scheduler;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.ViewModels;
using FenlaNor.AMS.DataAccess;
using Xamarin.CommunityToolkit.UI.Views;
using FenlaNor.AMS.App.DataSources;
using System.IO;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectVideoLibraryItemPage : FPContentPage
    {
        /// <summary>
        /// isVideoLibraryItem only changes the window title, the button text and the
        /// IsVideoLibraryItem property; the grid content comes from videoSource alone.
        /// </summary>
        public SelectVideoLibraryItemPage(bool isVideoLibraryItem, string videoSource, bool showPause = false)
        {
            this.InitializeComponent();

            if (isVideoLibraryItem)
                window.Title = "Video Library Items";
            else
                window.Title = "Select Video";

            // The grid is bound to the same source object that DataSource exposes, so later
            // changes to items are visible through both.
            DataSource = SetupVideoLibraryDataGrid(videoSource);
            dataGrid.ItemsSource = DataSource;

            this.IsVideoLibraryItem = isVideoLibraryItem;
            // The source holds at most one row, so the first item is the whole list; when it is
            // missing the player keeps no source.
            var video = DataSource.FirstOrDefault();
            if (video != null)
            {
                video.ShowPause = showPause;
                mediaElement.Source = video.Source;
            }
            // This subscription lets a Position change finish a pending selection on UWP; see
            // OnMediaElementPropertyChanged.
            mediaElement.PropertyChanged += OnMediaElementPropertyChanged;

            SelectVideoButton.Text = isVideoLibraryItem ? "Save Changes" : "Select Video";
        }

        /// <summary>
        /// Created once and shared by every page instance; each call of the factory builds a fresh
        /// row layout whose bindings resolve against the row's SCExerciseMediaItem.
        /// </summary>
        public static DataTemplate MediaItemTemplate { get; } = CreateMediaItemTemplate();

        private static DataTemplate CreateMediaItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var stateLabel = new Label();
                stateLabel.SetBinding(Label.TextProperty, nameof(SCExerciseMediaItem.State));

                var typeLabel = new Label();
                typeLabel.SetBinding(Label.TextProperty, nameof(SCExerciseMediaItem.Type));

                var thumb = new Image { Aspect = Aspect.AspectFill };
                thumb.SetBinding(Image.SourceProperty, nameof(SCExerciseMediaItem.Thumb));

                var sourceLabel = new Label();
                sourceLabel.SetBinding(Label.TextProperty, nameof(SCExerciseMediaItem.Source));

                var playButton = new Button { Text = "Play" };
                playButton.SetBinding(Button.CommandProperty, nameof(SCExerciseMediaItem.PlayCommand));
                // Binding the parameter to "." passes the row item itself, which is what the Play
                // and Pause command lambdas test for with their type checks.
                playButton.SetBinding(Button.CommandParameterProperty, ".");

                var pauseButton = new Button { Text = "Pause" };
                pauseButton.SetBinding(Button.CommandProperty, nameof(SCExerciseMediaItem.PauseCommand));
                pauseButton.SetBinding(Button.CommandParameterProperty, ".");

                return new StackLayout
                {
                    Children = { thumb, typeLabel, sourceLabel, stateLabel, playButton, pauseButton }
                };
            });
        }

        public override bool ShowCloseButton() => true;

        /// <summary>
        /// Hold the sort that was active when the search section was collapsed, so it can be put
        /// back when the section is shown again.
        /// </summary>
        private string _lastSort;
        private System.ComponentModel.ListSortDirection? _lastDirection;

        private bool ShowSearchAndRefinementSection = true;
        private void SearchContainer_ShowSearchAndRefinementSection(object sender, EventArgs e)
        {
            ShowSearchAndRefinementSection = !ShowSearchAndRefinementSection;
            if (!ShowSearchAndRefinementSection)
            {
                (sender as Image).Source = AMSApp.ForIcons.ForThemeImage("Icons/right_arrow.png");
                // Only the first sort column is remembered; any further sort columns are dropped
                // by the Clear below and are not restored.
                var sort = dataGrid.SortColumns.FirstOrDefault();
                if (sort != null)
                {
                    _lastSort = sort.PropertyName;
                    _lastDirection = sort.Direction;
                }
                dataGrid.SortColumns.Clear();
            }
            else
            {
                (sender as Image).Source = AMSApp.ForIcons.ForThemeImage("Icons/down_arrow.png");
                // Restoring happens only if a sort was saved; a null direction falls back to
                // ascending.
                if (!string.IsNullOrEmpty(_lastSort))
                {
                    dataGrid.SortColumns.Clear();
                    dataGrid.SortColumns.Add(new DataGridSortColumn()
                    {
                        PropertyName = _lastSort,
                        Direction = _lastDirection ?? System.ComponentModel.ListSortDirection.Ascending
                    });
                }
                // Clearing after restore means a second expand without an intervening collapse
                // leaves the current sorting untouched.
                _lastSort = null;
                _lastDirection = null;
            }
        }

        /// <summary>
        /// Builds exactly one SCExerciseMediaItem from the metadata parsed out of videoSource and
        /// wraps it in a read-only observable collection for the grid.
        /// </summary>
        private AMSSource<SCExerciseMediaItem> SetupVideoLibraryDataGrid(string videoSource, UserMetadata user = null, bool showPause = false)
        {
            var items = new List<SCExerciseMediaItem>();
            var mediaType = typeof(AMSApp.Helpers.SCExerciseMediaItem);

            // The comparison ignores case, and a null str yields false because the
            // null-conditional result is compared with true.
            bool equalsRef(string str, string reference) => str?.Equals(reference, StringComparison.InvariantCultureIgnoreCase) == true;

            var vidObj = new ModelData_MetadataField(MVVM.WriteLockAquired, mediaType, CreateReadOnlyObservableProperties(JObjectMetadataShim.Create(new object[] { videoSource })), null);

            var docs = vidObj.Metadata?.GetProperty("documents").Value as IList<object>;
            // The primary document is the first dictionary in "documents" whose "PrimaryDocument"
            // value reads as "true" in any casing, so "TRUE" matches while "1" or a missing key
            // does not.
            var primary = docs?.OfType<IDictionary<string, object>>().FirstOrDefault(d => d.TryGetValue("PrimaryDocument", out var pd) && equalsRef(pd?.ToString(), "true"));
            var id = vidObj.Metadata?.GetProperty("ItemId").Value?.ToString();
            var title = vidObj.Metadata?.GetProperty("Title").Value?.ToString();
            // A missing or unparsable VideoTypeId, including null, falls back to
            // SCExerciseMediaItemType.Generic.
            var type = Enum.TryParse<SCExerciseMediaItemType>(vidObj.Metadata?.GetProperty("VideoTypeId").Value?.ToString(), out var v) ? v : SCExerciseMediaItemType.Generic;
            // With no primary document the path stays null, so the item and the player get a null
            // source.
            var path = primary?["File"]?.ToString();
            var thumb = vidObj.Metadata?.GetProperty("VideoThumbFileName").Value?.ToString();

            items.Add(new SCExerciseMediaItem
            {
                ItemId = id,
                ShowPause = showPause,
                Title = title,
                Thumb = thumb,
                Type = type,
                Source = path,
                State = MediaElementState.Stopped,
                PlayCommand = new Command(param =>
                    {
                        // Play and Pause share one method; the boolean tells it whether to resume
                        // or pause when the same item is already loaded.
                        if (param is SCExerciseMediaItem sCExerciseMediaItem)
                            Play(sCExerciseMediaItem, true);
                    }),
                    PauseCommand = new Command(param =>
                {
                    if (param is SCExerciseMediaItem sCExerciseMediaItem)
                        Play(sCExerciseMediaItem, false);
                }),
            });

            return new AMSSource<SCExerciseMediaItem>(new ReadOnlyObservableCollection<SCExerciseMediaItem>(new ObservableCollection<SCExerciseMediaItem>(items)));
        }

        /// <summary>
        /// The item whose source is loaded in the shared media element; null until the first Play
        /// or Pause call.
        /// </summary>
        private SCExerciseMediaItem _currentVideo;

        private void Play(SCExerciseMediaItem item, bool state)
        {
            // Resume or pause in place only when the same item is loaded and its state is not
            // Stopped; any other case reloads the player.
            if (_currentVideo == item && _currentVideo.State != MediaElementState.Stopped)
            {
                item.IsActive = state;

                if (state)
                    mediaElement.Play();
                else
                    mediaElement.Pause();
            }
            else
            {
                // The previous item is marked inactive and stopped so that a later call for it
                // takes the reload branch instead of the resume branch.
                if (_currentVideo != null)
                {
                    _currentVideo.IsActive = false;
                    _currentVideo.State = MediaElementState.Stopped;
                }

                // Switching sets the source and plays at once, whichever command was used.
                _currentVideo = item;
                _currentVideo.IsActive = true;

                mediaElement.Source = _currentVideo.Source;
                mediaElement.Play();
            }
        }

        public AMSSource<SCExerciseMediaItem> DataSource { get; private set; }

        public bool IsVideoLibraryItem { get; private set; }


        private bool VideoItemSeleted;
        public async void OnSelect()
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                //Workaround for UWP not running MediaOpened event after source change.  Just attempt it after a short delay.
                VideoItemSeleted = true;
                // The 100 ms delay is the fallback; MediaOpened or a Position change may clear the
                // flag first and run the selection instead.
                await Task.Delay(100);
                // Checking the flag again keeps the selection from running twice when an event
                // handler already consumed it during the delay.
                if (VideoItemSeleted)
                {
                    VideoItemSeleted = false;
                    OnVideoItemSelected();
                }
            }
            else
            {
                OnVideoItemSelected();
            }
        }

        void OnMediaElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a Position change counts, and only while a UWP selection is pending; the work
            // is moved to the main thread because it touches the grid and navigation.
            if (VideoItemSeleted && e.PropertyName == "Position")
            {
                VideoItemSeleted = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnVideoItemSelected();
                });
            }
        }

        void MediaElement_MediaOpened(object sender, EventArgs e)
        {
            // Clears the flag before dispatching so the delayed path in OnSelect will not also run
            // the selection.
            if (VideoItemSeleted)
            {
                VideoItemSeleted = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnVideoItemSelected();
                });
            }
        }

        private void OnVideoItemSelected()
        {
            // Only the first selected row is used, even if the grid reports several.
            var item = dataGrid.SelectedItems.FirstOrDefault();
            if (item != null)
            {
                // If RawItem is not a VideoViewModel, VideoItem is set to null but the page still
                // closes.
                DataTemplateCollection.VideoItem = ((SCExerciseMediaItem)item)?.RawItem as FenlaNor.AMS.App.ViewModels.SC.VideoViewModel;
                // The pop is started without awaiting it, so this method returns before the modal
                // has closed.
                _ = Navigation.PopModalAsync();
            }
            else
                _ = DialogService.ShowError("Please select a video item to continue.");
        }
    }
}
