/*
 * Backs both the detail page of one exercise and the form that adds a new one, working on a single
 * SCExercise. The constructor reads the creator, people, tags, regions and images from the local
 * database through Load; later, OnAppearing fetches streaming addresses for stored videos and
 * starts the selected one. The media buttons switch between the image gallery and up to four video
 * slots. They share _showImages, _showVideo and _selectedVideo, and OnMediaChanged refreshes every
 * binding that depends on them. On the form, the pickers fill _personIds, _tagIds, _videoFiles and
 * _imageFiles, which AddCommand passes to the static Save and to StoreMedia before queuing a sync.
 * The static OpenExercise finds an exercise locally, or fetches it, and pushes the matching page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// One exercise of the exercise library: its steps, images, videos, people and tags
    /// (SCExercisePage), and the form that adds a new one (EditExercisePage). An exercise is stored
    /// through the S&amp;C rules of CommonSC and queued for upload.
    /// </summary>
    public class ExerciseViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        /// <summary>
        /// Marks an exercise, video or thumbnail id that is not set; IsNew, HasVideo, GetVideoName
        /// and ThumbnailImageUrl all compare against it.
        /// </summary>
        private const int NoId = FP.UnknownId;
        /// <summary>
        /// Number of step text and heading pairs: GetStep reads indexes 0 to 9, and Save passes
        /// exactly ten step strings to CommonSC.
        /// </summary>
        private const int StepCount = 10;
        /// <summary>
        /// Four video buttons, commands, names and colors are tied to this count, and the slot
        /// numbers used in the view model run from 1 to 4.
        /// </summary>
        private const int VideoSlots = 4;
        /// <summary>
        /// Color of the selected media button; an unselected button uses FPColor.Gray. The
        /// unchecked cast is needed because the literal is larger than int.MaxValue.
        /// </summary>
        private const int SelectedMediaColor = unchecked((int)0xFF3E89FE);

        /// <summary>
        /// These services are resolved in field initializers, so they are in place before the
        /// constructor body runs Load.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();
        private readonly StoredFileImageUrlResolver _imageUrlResolver;
        private readonly ImageViewModelContainer _images;
        private INavigationManager _navigationManager;
        /// <summary>
        /// One lazily created command per video slot, so every binding read of ShowVideoNCommand
        /// returns the same instance.
        /// </summary>
        private ICommand[] _showVideoCommands = new ICommand[VideoSlots];
        private ICommand _showImagesCommand;
        private ICommand _addCommand;
        private ICommand _pickPeopleCommand;
        private ICommand _pickTagsCommand;
        private ICommand _pickVideosCommand;
        private ICommand _pickImagesCommand;
        /// <summary>
        /// Streaming address keyed by stored video id, filled by OnAppearing. Until then it is
        /// empty, and PlayVideo falls back to the slot's own URL.
        /// </summary>
        private Dictionary<int, string> _videoUrls = new Dictionary<int, string>();
        /// <summary>
        /// Linked person and tag ids. They are read from the database for an existing exercise and
        /// replaced as a whole by the pickers; Save rewrites the links from them.
        /// </summary>
        private List<int> _personIds = new List<int>();
        private List<int> _tagIds = new List<int>();
        /// <summary>
        /// Files picked on the device for a new exercise, consumed by AddCommand; the pickers cap
        /// them at VideoCount and ImageCount.
        /// </summary>
        private List<MediaFile> _videoFiles = new List<MediaFile>();
        private List<MediaFile> _imageFiles = new List<MediaFile>();
        /// <summary>
        /// Region text mapped to region id. Regions sharing a text collapse to the first one in
        /// SortOrder order.
        /// </summary>
        private Dictionary<string, int> _regions = new Dictionary<string, int>();
        private string _creator = string.Empty;
        /// <summary>
        /// The _regions key whose id equals Exercise.RegionId, or null when none matches.
        /// </summary>
        private string _selectedRegion;
        /// <summary>
        /// 1-based video slot being shown, or 0 when no video is selected.
        /// </summary>
        private int _selectedVideo;
        private bool _showImages;
        private bool _showVideo;
        private bool _isBusy;
        /// <summary>
        /// Set after the first fetch so that later appearances do not ask the server again.
        /// </summary>
        private bool _videoUrlsLoaded;

        /// <summary>
        /// Raised once the exercise has been stored, and again once its sync has ended (which gives a new exercise the
        /// server's id).
        /// </summary>
        public event EventHandler<TypedEventArgs<SCExercise>> OnSaved;

        public DbAccessLayerContainer DALContainer { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        public INavigationManager NavigationManager
        {
            get { return _navigationManager; }
            set
            {
                _navigationManager = value;
                // Hands the same manager to the image container, so pages opened from the gallery
                // use this navigation stack.
                _images.OpenerNavigationManager = value;
            }
        }

        /// <summary>
        /// The exercise is shown and edited as given; callers pass a clone when the original must
        /// stay as it is. An ExerciseId of 28 is a new exercise.
        /// </summary>
        public ExerciseViewModel(DbAccessLayerContainer dalContainer, SCExercise exercise)
        {
            // DALContainer must be set before Load runs, because Load opens the database through
            // it.
            DALContainer = dalContainer;
            Exercise = exercise;
            _imageUrlResolver = new StoredFileImageUrlResolver(dalContainer.Preferences.GetStoredSiteId());
            _images = new ImageViewModelContainer(exercise.Title);
            VideoPlayerViewModel = new VideoPlayerViewModel();
            // Load runs synchronously here, so constructing the view model performs database reads
            // and may start image downloads.
            Load();
        }

        public SCExercise Exercise { get; private set; }
        public bool IsNew => Exercise.ExerciseId == NoId;
        public VideoPlayerViewModel VideoPlayerViewModel { get; private set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Reads the creator name, linked people, tag groups and regions in one database session,
        /// then builds the gallery and chooses which medium to show first. A creator id that is not
        /// among the local persons gives an empty creator name.
        /// </summary>
        private void Load()
        {
            using (var dal = DALContainer.OpenDAL())
            {
                var persons = PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId);
                Person creator;
                _creator = persons.TryGetValue(Exercise.Creator, out creator) ? PersonHelper.GetName(creator) : string.Empty;

                // A new exercise has no stored links, so both id lists keep whatever they hold
                // (empty for a fresh view model).
                if (!IsNew)
                {
                    _personIds = dal.GetSCExerciseToPersons(Exercise.ExerciseId).Select(x => x.PersonId).ToList();
                    _tagIds = dal.GetSCExerciseToExerciseTags(Exercise.ExerciseId).Select(x => x.ExerciseTagId).ToList();
                }

                // Ids whose person is no longer stored locally are dropped; the remaining people
                // are listed by display name with their square portrait.
                People = _personIds.Where(x => persons.ContainsKey(x))
                    .Select(x => new ListControlValue(PersonHelper.GetName(persons[x]), x) { ImageUrl = _imageUrlResolver.GetImagePathFromStoredFileId(persons[x].PortraitSquareFileId) })
                    .OrderBy(x => x.Text)
                    .ToList();

                // Groups the linked tags under their exercise types, with types in type SortOrder
                // and tags in tag SortOrder. For example, tags A and C of type 2 and tag B of type
                // 1, where type 1 sorts first, give [type 1: B] then [type 2: A, C].
                var tags = dal.GetSCExerciseTagsByTagIds(_tagIds);
                var types = dal.GetSCExerciseTypesByTypeIds(tags.Select(x => x.ExerciseTypeId).Distinct().ToList()).OrderBy(x => x.SortOrder);
                TypeTags = types.Select(t => new SCExerciseTypeTags(t.Name, tags.Where(x => x.ExerciseTypeId == t.ExerciseTypeId).OrderBy(x => x.SortOrder).ToList())).ToList();

                // Only regions accessible from the user's region are offered in the region picker.
                var regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(DALContainer.UserContext.Region, false, true);
                _regions = RegionOrm.FindAll(dal.Orm)
                    .Where(x => regionIds.Contains(x.RegionId))
                    .OrderBy(x => x.SortOrder)
                    .GroupBy(x => x.Text)
                    .ToDictionary(x => x.Key, x => x.First().RegionId);
                // FirstOrDefault on a dictionary yields a default pair when nothing matches, and
                // its Key is null, so _selectedRegion is then null.
                _selectedRegion = _regions.FirstOrDefault(x => x.Value == Exercise.RegionId).Key;
            }

            // The gallery is rebuilt from the exercise's images, and each image's URL comes from
            // the same resolver that FileHandler_DownloadFileCompleted uses for matching.
            _images.ImageViewModels.Clear();
            foreach (var image in SCExerciseHelper.GetImages(Exercise))
            {
                var model = new ImageViewModel(_images, _imageUrlResolver.GetImagePathFromStoredFileId(image.Id), image.Name);
                _images.ImageViewModels.Add(model);
                // An image not yet on the device is queued with the file handler and shows busy until it has been fetched.
                if (!StoredFileHelper.StoredFileExistsInLocalCache(DALContainer.FileStorage, DALContainer.Preferences.GetStoredSiteId(), image.Id))
                {
                    model.IsBusy = true;
                    // Removing before adding keeps a single subscription even when several images
                    // are missing, so the handler runs once per finished download.
                    DALContainer.GetFileHandler().DownloadFileCompleted -= FileHandler_DownloadFileCompleted;
                    DALContainer.GetFileHandler().DownloadFileCompleted += FileHandler_DownloadFileCompleted;
                    DALContainer.GetFileHandler().DownloadFile(image.Id, 0);
                }
            }
            // The first image is preselected, or null when there are no images.
            _images.SelectedItem = _images.ImageViewModels.FirstOrDefault();

            // Images are shown first when there are any, otherwise the first video.
            _showImages = HasImages;
            // With no images, the first slot that has a video is chosen. For example, if only slot
            // 3 has a video, Range(1, 4).FirstOrDefault(HasVideo) gives 3. With no video at all it
            // gives 0, which leaves _showVideo false.
            _selectedVideo = HasImages ? 0 : Enumerable.Range(1, VideoSlots).FirstOrDefault(HasVideo);
            _showVideo = !_showImages && _selectedVideo > 0;
        }

        /// <summary>
        /// A fetched image is shown; once none is waiting, the handler's events are left.
        /// </summary>
        private void FileHandler_DownloadFileCompleted(object sender, TypedEventArgs<int> e)
        {
            // Rebuilds the URL from the downloaded file id, so it equals the ImageUrl given to
            // that image in Load.
            var path = _imageUrlResolver.GetImagePathFromStoredFileId(e.Item);
            // The download event may arrive off the UI thread, so the busy flags, which are bound
            // to the view, are changed on the main thread.
            _device.BeginInvokeOnMainThread(() =>
            {
                foreach (var image in ImageViewModels.Where(x => x.ImageUrl == path))
                    image.IsBusy = false;
                // Once no image is waiting, the handler unsubscribes, so later downloads for other
                // pages do not reach this view model.
                if (!ImageViewModels.Any(x => x.IsBusy))
                    DALContainer.GetFileHandler().DownloadFileCompleted -= FileHandler_DownloadFileCompleted;
            });
        }

        /// <summary>
        /// The streaming addresses of the exercise's stored videos come from the server the first
        /// time the page appears; videos given by URL play without it.
        /// </summary>
        public async Task OnAppearing()
        {
            // Fetches only for an existing exercise with stored videos, while online and not yet
            // loaded. When offline, the flag stays false and the next appearance tries again.
            if (!_videoUrlsLoaded && !IsNew && _reachability.IsNetworkAvailable && SCExerciseHelper.GetVideos(Exercise).Count > 0)
            {
                IsBusy = true;
                _videoUrls = await SCExerciseServiceClient.GetVideoUrls(Exercise,
                    AppFileHandler.GetAuthParams(DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.Preferences.GetExternalAuthParams()));
                _videoUrlsLoaded = true;
                IsBusy = false;
            }
            // Starts the video that Load or a video button selected, whether or not streaming
            // addresses were fetched.
            if (_showVideo)
            {
                await PlayVideo(_selectedVideo);
            }
        }

        #region Detail

        public string Title => IsNew ? NewText : Exercise.Title;

        /// <summary>
        /// The exercise's own date, or the day it was made when it has none.
        /// </summary>
        public string DateText
        {
            get
            {
                // Both FP.UnknownDate and DateTime.MinValue count as no date. The "d" format gives
                // the short date pattern of the current UI culture.
                var date = Exercise.ItemDate;
                if (date == FP.UnknownDate || date == DateTime.MinValue)
                    date = Exercise.DateCreatedUtc.ToLocalTime();
                return date.ToString("d", CultureInfo.CurrentUICulture);
            }
        }

        public string Creator => _creator;
        public string Description => Exercise.Description;

        public IList<ListControlValue> People { get; private set; } = new List<ListControlValue>();
        public IList<SCExerciseTypeTags> TypeTags { get; private set; } = new List<SCExerciseTypeTags>();

        /// <summary>
        /// Null when there is no thumbnail, so the bound image shows nothing.
        /// </summary>
        public string ThumbnailImageUrl => Exercise.ThumbnailId == NoId ? null : _imageUrlResolver.GetImagePathFromStoredFileId(Exercise.ThumbnailId);

        /// <summary>
        /// n is 1-based: GetStep(3) reads index 2. A null step, or an n past StepCount, gives an
        /// empty string, so the HasStepN flags hide it.
        /// </summary>
        private string GetStep(int n) => n <= StepCount ? Exercise.GetStepByIndex(n - 1) ?? string.Empty : string.Empty;
        private string GetStepHeading(int n) => n <= StepCount ? Exercise.GetStepHeadingByIndex(n - 1) ?? string.Empty : string.Empty;

        public string Step1 => GetStep(1);
        public string Step2 => GetStep(2);
        public string Step3 => GetStep(3);
        public string Step4 => GetStep(4);
        public string Step5 => GetStep(5);
        public string Step6 => GetStep(6);
        public string Step7 => GetStep(7);
        public string Step8 => GetStep(8);
        public string Step9 => GetStep(9);
        public string Step10 => GetStep(10);
        public string Step1Heading => GetStepHeading(1);
        public string Step2Heading => GetStepHeading(2);
        public string Step3Heading => GetStepHeading(3);
        public string Step4Heading => GetStepHeading(4);
        public string Step5Heading => GetStepHeading(5);
        public string Step6Heading => GetStepHeading(6);
        public string Step7Heading => GetStepHeading(7);
        public string Step8Heading => GetStepHeading(8);
        public string Step9Heading => GetStepHeading(9);
        public string Step10Heading => GetStepHeading(10);
        /// <summary>
        /// Each flag hides the row of a step whose text is empty; a heading alone does not make a
        /// step visible.
        /// </summary>
        public bool HasStep1 => !string.IsNullOrEmpty(Step1);
        public bool HasStep2 => !string.IsNullOrEmpty(Step2);
        public bool HasStep3 => !string.IsNullOrEmpty(Step3);
        public bool HasStep4 => !string.IsNullOrEmpty(Step4);
        public bool HasStep5 => !string.IsNullOrEmpty(Step5);
        public bool HasStep6 => !string.IsNullOrEmpty(Step6);
        public bool HasStep7 => !string.IsNullOrEmpty(Step7);
        public bool HasStep8 => !string.IsNullOrEmpty(Step8);
        public bool HasStep9 => !string.IsNullOrEmpty(Step9);
        public bool HasStep10 => !string.IsNullOrEmpty(Step10);

        #endregion

        #region Media

        public ObservableCollection<ImageViewModel> ImageViewModels => _images.ImageViewModels;

        public ImageViewModel SelectedItem
        {
            get { return _images.SelectedItem; }
            // Setting the selection goes through the container, which owns it, and is then
            // announced for this view model's binding.
            set { _images.SelectedItem = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Counts the gallery's image view models built in Load, not the files picked on the form.
        /// </summary>
        public bool HasImages => _images.ImageViewModels.Count > 0;

        /// <summary>
        /// A slot counts as having a video when it has a stored video id, or, for slots within
        /// VideoUrlCount, an absolute, well-formed URL. For example, slot 2 with id NoId and the
        /// URL "clip" has none; slot 5 or 0 never has one.
        /// </summary>
        private bool HasVideo(int n)
        {
            return n >= 1 && n <= VideoSlots &&
                (Exercise.GetVideoIdByIndex(n - 1) != NoId || (n <= SCExercise.VideoUrlCount && Uri.IsWellFormedUriString(Exercise.GetVideoUrlByIndex(n - 1), UriKind.Absolute)));
        }

        public bool HasVideo1 => HasVideo(1);
        public bool HasVideo2 => HasVideo(2);
        public bool HasVideo3 => HasVideo(3);
        public bool HasVideo4 => HasVideo(4);

        private string GetVideoName(int n)
        {
            // Uses the stored video's name when the slot has a video id, otherwise the URL's name.
            // An empty name falls back to the localized word for video plus the slot number, as in
            // "Video 2".
            var name = Exercise.GetVideoIdByIndex(n - 1) != NoId ? Exercise.GetVideoNameByIndex(n - 1) : Exercise.GetVideoUrlNameByIndex(n - 1);
            return string.IsNullOrEmpty(name) ? $"{AMSStrings.Video} {n.ToString(CultureInfo.CurrentUICulture)}" : name;
        }

        public string VideoName1 => GetVideoName(1);
        public string VideoName2 => GetVideoName(2);
        public string VideoName3 => GetVideoName(3);
        public string VideoName4 => GetVideoName(4);

        private int GetMediaColor(bool selected) => selected ? SelectedMediaColor : FPColor.Gray;

        /// <summary>
        /// Only the button of the video being shown is highlighted; while images are shown, all
        /// video buttons are gray.
        /// </summary>
        public int Video1Color => GetMediaColor(_showVideo && _selectedVideo == 1);
        public int Video2Color => GetMediaColor(_showVideo && _selectedVideo == 2);
        public int Video3Color => GetMediaColor(_showVideo && _selectedVideo == 3);
        public int Video4Color => GetMediaColor(_showVideo && _selectedVideo == 4);
        public int ImagesColor => GetMediaColor(_showImages);
        public string ImagesText => AMSStrings.Images;

        /// <summary>
        /// True when there is at least one image or one slot with a video, as HasVideo judges it.
        /// </summary>
        public bool HasMedia => HasImages || Enumerable.Range(1, VideoSlots).Any(HasVideo);

        /// <summary>
        /// The buttons that switch between images and videos are needed only with more than one.
        /// </summary>
        public bool ShowMediaOptions => (HasImages ? 1 : 0) + Enumerable.Range(1, VideoSlots).Count(HasVideo) > 1;

        public bool ShowImages
        {
            get { return _showImages; }
            // Both setters change one flag only and leave the other as it was; the button commands
            // set both flags themselves.
            set { _showImages = value; OnMediaChanged(); }
        }

        public bool ShowVideo
        {
            get { return _showVideo; }
            set { _showVideo = value; OnMediaChanged(); }
        }

        /// <summary>
        /// The video is as wide as the display and the detail area is sized to its 16:9 frame.
        /// </summary>
        public double VideoWidth => AMSApp.Helpers.DeviceHelper.Instance?.Display?.ScaledWidth ?? -1;
        public double DetailHeight => VideoWidth > 0 ? VideoWidth * 9 / 16 : -1;

        private ICommand GetShowVideoCommand(int n)
        {
            // The lambda captures n, so each slot's command selects and plays its own slot. State
            // is set and announced before playback, so the highlight moves even when PlayVideo
            // shows its not-found alert.
            _showVideoCommands[n - 1] = _showVideoCommands[n - 1] ?? _commandFactory.Create(async s =>
            {
                _selectedVideo = n;
                _showImages = false;
                _showVideo = true;
                OnMediaChanged();
                await PlayVideo(n);
            });
            return _showVideoCommands[n - 1];
        }

        public ICommand ShowVideo1Command => GetShowVideoCommand(1);
        public ICommand ShowVideo2Command => GetShowVideoCommand(2);
        public ICommand ShowVideo3Command => GetShowVideoCommand(3);
        public ICommand ShowVideo4Command => GetShowVideoCommand(4);

        public ICommand ShowImagesCommand
        {
            get
            {
                _showImagesCommand = _showImagesCommand ?? _commandFactory.Create(s =>
                {
                    // The player is paused before it is hidden, so a video does not keep playing
                    // behind the gallery.
                    VideoPlayerViewModel.PauseCommand?.Execute(null);
                    _showVideo = false;
                    _showImages = true;
                    OnMediaChanged();
                });
                return _showImagesCommand;
            }
        }

        /// <summary>
        /// A stored video plays from the address the server gave for it; a video given by URL
        /// plays from that URL.
        /// </summary>
        private async Task PlayVideo(int n)
        {
            // A stored video plays from the address fetched for its id. If there is no id, or no
            // address was fetched (for example, offline), the slot's own URL is used when the slot
            // is within VideoUrlCount. Anything that is not an absolute URL ends in the not-found
            // alert.
            if (!HasVideo(n))
                return;
            string url;
            var videoId = Exercise.GetVideoIdByIndex(n - 1);
            if (videoId == NoId || !_videoUrls.TryGetValue(videoId, out url))
            {
                url = n <= SCExercise.VideoUrlCount ? Exercise.GetVideoUrlByIndex(n - 1) : null;
            }
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.VideoNotFound, AMSStrings.OK);
                return;
            }
            // A single source keyed by the slot's display name. GetSources returns the same
            // dictionary whenever the player asks for its sources again.
            var sources = new Dictionary<string, VideoSource> { { GetVideoName(n), new UriVideoSource(new Uri(url)) } };
            VideoPlayerViewModel.GetSources = () => sources;
            await VideoPlayerViewModel.SetSources(sources);
        }

        /// <summary>
        /// The color and flag properties are computed, so each needs its own change notification
        /// whenever the selection changes.
        /// </summary>
        private void OnMediaChanged()
        {
            OnPropertyChanged(nameof(ShowImages));
            OnPropertyChanged(nameof(ShowVideo));
            OnPropertyChanged(nameof(ImagesColor));
            OnPropertyChanged(nameof(Video1Color));
            OnPropertyChanged(nameof(Video2Color));
            OnPropertyChanged(nameof(Video3Color));
            OnPropertyChanged(nameof(Video4Color));
        }

        #endregion

        #region New exercise

        public string NewText => AMSStrings.New + " " + AMSStrings.Exercise;
        public string AddText => AMSStrings.Add;
        public string TitleLabelText => AMSStrings.Title;
        public string DateLabelText => AMSStrings.Date;
        public string PeopleText => AMSStrings.People;
        public string TagsText => AMSStrings.Tags;
        public string VideosText => AMSStrings.Videos;
        public string CommentsText => AMSStrings.Description;

        public string ExerciseTitleText
        {
            get { return Exercise.Title; }
            set { Exercise.Title = value; OnPropertyChanged(); }
        }

        public string ExerciseDescriptionText
        {
            get { return Exercise.Description; }
            set { Exercise.Description = value; OnPropertyChanged(); }
        }

        public DateTime ExerciseDate
        {
            // An unset date shows as today. The setter keeps only the date part, so a picked time
            // of day is never stored.
            get { return Exercise.ItemDate == FP.UnknownDate || Exercise.ItemDate == DateTime.MinValue ? DateTime.Today : Exercise.ItemDate; }
            set { Exercise.ItemDate = value.Date; OnPropertyChanged(); }
        }

        public string PeopleSelectedText => _personIds.Count.ToString(CultureInfo.CurrentUICulture);
        public string TagsSelectedText => _tagIds.Count.ToString(CultureInfo.CurrentUICulture);
        public string VideosSelectedText => _videoFiles.Count.ToString(CultureInfo.CurrentUICulture);
        public string ImagesSelectedText => _imageFiles.Count.ToString(CultureInfo.CurrentUICulture);

        public IList<string> RegionItems => _regions.Keys.ToList();

        public string SelectedRegion
        {
            get { return _selectedRegion; }
            set
            {
                _selectedRegion = value;
                int regionId;
                if (value != null && _regions.TryGetValue(value, out regionId))
                {
                    Exercise.RegionId = regionId;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Picks the people the exercise is for.
        /// </summary>
        public ICommand PickPeopleCommand
        {
            get
            {
                _pickPeopleCommand = _pickPeopleCommand ?? _commandFactory.Create(async s =>
                {
                    // Lists every local person, sorted by name and prechecked from _personIds. The
                    // database session closes before the modal page opens.
                    var group = new Grouping<string, ICheckableItem>(PeopleText);
                    using (var dal = DALContainer.OpenDAL())
                    {
                        group.AddRange(PersonOrm.FindAll(dal.Orm)
                            .Select(x => new IntCheckableItem(PersonHelper.GetName(x), x.PersonId)
                            {
                                Image = _imageUrlResolver.GetImagePathFromStoredFileId(x.PortraitSquareFileId),
                                Checked = _personIds.Contains(x.PersonId)
                            })
                            .OrderBy(x => x.Text));
                    }
                    // The picked ids replace _personIds only when the picker reports done; the
                    // count label is then refreshed.
                    await PickAsync(new RangeObservableCollection<Grouping<string, ICheckableItem>> { group }, PeopleText, ids =>
                    {
                        _personIds = ids;
                        OnPropertyChanged(nameof(PeopleSelectedText));
                    });
                });
                return _pickPeopleCommand;
            }
        }

        /// <summary>
        /// Picks the tags, grouped by their exercise type.
        /// </summary>
        public ICommand PickTagsCommand
        {
            get
            {
                _pickTagsCommand = _pickTagsCommand ?? _commandFactory.Create(async s =>
                {
                    var groups = new RangeObservableCollection<Grouping<string, ICheckableItem>>();
                    using (var dal = DALContainer.OpenDAL())
                    {
                        // Tags come in SortOrder and are grouped by type in that order. A tag
                        // whose type is not found gets a group with an empty heading.
                        var tags = SCExerciseTagOrm.FindAll(dal.Orm).OrderBy(x => x.SortOrder).ToList();
                        var types = dal.GetSCExerciseTypesByTypeIds(tags.Select(x => x.ExerciseTypeId).Distinct().ToList()).ToDictionary(x => x.ExerciseTypeId);
                        foreach (var typeTags in tags.GroupBy(x => x.ExerciseTypeId))
                        {
                            SCExerciseType type;
                            var group = new Grouping<string, ICheckableItem>(types.TryGetValue(typeTags.Key, out type) ? type.Name : string.Empty);
                            group.AddRange(typeTags.Select(x => new IntCheckableItem(x.Text, x.ExerciseTagId) { Checked = _tagIds.Contains(x.ExerciseTagId) }));
                            groups.Add(group);
                        }
                    }
                    await PickAsync(groups, TagsText, ids =>
                    {
                        _tagIds = ids;
                        OnPropertyChanged(nameof(TagsSelectedText));
                    });
                });
                return _pickTagsCommand;
            }
        }

        /// <summary>
        /// Shows SelectableItemPage as a modal form sheet. When it reports done, the handler
        /// unsubscribes itself, collects the checked ids from all groups, passes them to apply, and
        /// closes the sheet. The handler is declared as null first so that its own body can refer
        /// to it.
        /// </summary>
        private async Task PickAsync(RangeObservableCollection<Grouping<string, ICheckableItem>> items, string title, Action<List<int>> apply)
        {
            var model = new SelectableItemViewModel(items, title, DALContainer.UserContext.GetStore(), AMSStrings.Search);
            SelectableItemViewModel.DoneEventHandler handler = null;
            handler = new SelectableItemViewModel.DoneEventHandler(async (sender, e) =>
            {
                ((SelectableItemViewModel)sender).OnDone -= handler;
                // Distinct removes repeats, so an id checked in two groups is applied once; items
                // that are not IntCheckableItem are ignored.
                apply(e.Item.SelectMany(x => x).OfType<IntCheckableItem>().Where(x => x.Checked).Select(x => x.Value).Distinct().ToList());
                await NavigationManager.GetNavigation().PopModalFormSheetAsync();
            });
            model.OnDone += handler;
            await NavigationManager.GetNavigation().PushModalFormSheetAsync(model, "SelectableItemPage");
        }

        /// <summary>
        /// Picks videos from the device; their file names become the exercise's video titles.
        /// </summary>
        public ICommand PickVideosCommand
        {
            get
            {
                _pickVideosCommand = _pickVideosCommand ?? _commandFactory.Create(async s =>
                {
                    var picker = Resolver.Resolve<IMediaPicker>();
                    // A device without video picking gets an error alert and keeps its earlier
                    // selection.
                    if (!picker.IsVideosSupported)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.ResourceUnavailable, AMSStrings.OK);
                        return;
                    }
                    var files = await picker.SelectVideosAsync(new VideoMediaStorageOptions());
                    if (files != null)
                    {
                        // Files beyond VideoCount are dropped. A null result keeps the earlier
                        // selection.
                        _videoFiles = files.Take(SCExercise.VideoCount).ToList();
                        OnPropertyChanged(nameof(VideosSelectedText));
                    }
                });
                return _pickVideosCommand;
            }
        }

        /// <summary>
        /// Picks photos from the device; their file names become the exercise's image captions.
        /// </summary>
        public ICommand PickImagesCommand
        {
            get
            {
                _pickImagesCommand = _pickImagesCommand ?? _commandFactory.Create(async s =>
                {
                    var picker = Resolver.Resolve<IMediaPicker>();
                    if (!picker.IsPhotosSupported)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.ResourceUnavailable, AMSStrings.OK);
                        return;
                    }
                    var files = await picker.SelectPhotosAsync(new CameraMediaStorageOptions());
                    if (files != null)
                    {
                        // Files beyond ImageCount are dropped, in the order the picker returned
                        // them.
                        _imageFiles = files.Take(SCExercise.ImageCount).ToList();
                        OnPropertyChanged(nameof(ImagesSelectedText));
                    }
                });
                return _pickImagesCommand;
            }
        }

        /// <summary>
        /// Stores the exercise, its people and its tags, queues them for upload and closes the
        /// form. An exercise without a title is refused with the app's required-field message.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                _addCommand = _addCommand ?? _commandFactory.Create(async s =>
                {
                    // A tap while a save is running does nothing, so the exercise is not stored
                    // twice.
                    if (IsBusy)
                        return;
                    if (string.IsNullOrWhiteSpace(Exercise.Title))
                    {
                        // A title of only whitespace counts as missing, matching the Trim in Save.
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, $"{AMSStrings.Title} {AMSStrings.IsARequiredField}", AMSStrings.OK);
                        return;
                    }

                    IsBusy = true;
                    SCExercise saved;
                    var syncParams = new SyncParams();
                    using (var dal = DALContainer.OpenDAL())
                    {
                        // Each file name without its extension becomes a title, in the same order
                        // in which StoreMedia later fills the slots.
                        saved = Save(dal, DALContainer.UserContext.User, Exercise, _personIds, _tagIds,
                            _videoFiles.Select(x => Path.GetFileNameWithoutExtension(x.Path)).ToArray(), _imageFiles.Select(x => Path.GetFileNameWithoutExtension(x.Path)).ToArray());
                        // ToArray runs every StoreMedia call while the database session is still
                        // open; a lazy sequence would run after the using block has closed it.
                        syncParams.StoredFiles = _videoFiles.Select((x, i) => StoreMedia(dal, saved, i, x, saved.SetVideoIdByIndex))
                            .Concat(_imageFiles.Select((x, i) => StoreMedia(dal, saved, i, x, saved.SetImageIdByIndex))).ToArray();
                        syncParams.Exercises = new List<SCExercise> { saved };
                    }
                    // From here on, the view model holds the stored copy, so IsNew turns false and
                    // its id is the one Save assigned.
                    Exercise = saved;
                    // Asks the data manager to save without waiting for it, so the form can close
                    // at once.
                    DALContainer.Manager.SaveWithoutWaitingToComplete();
                    IsBusy = false;

                    // Subscribers hear of the stored exercise before the page closes. After the
                    // queued sync has been awaited, they get the same object again.
                    OnSaved?.Invoke(this, new TypedEventArgs<SCExercise>(saved));
                    await NavigationManager.GetNavigation().PopAsync();
                    await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                    OnSaved?.Invoke(this, new TypedEventArgs<SCExercise>(saved));
                });
                return _addCommand;
            }
        }

        /// <summary>
        /// A picked video or image becomes the exercise's stored file in that video or image slot (setId), in the site's
        /// Exercises folder: its record is queued for upload and its bytes are kept in the device's file cache, from where
        /// the file handler uploads them once the record has synced.
        /// </summary>
        private StoredFile StoreMedia(IAppDataAccess dal, SCExercise exercise, int index, MediaFile media, Action<int, int> setId)
        {
            // Takes the next file number, names the file after the picked path and sizes it from
            // the picked stream's length. The file goes into the first Exercises folder, or keeps
            // its default folder when there is none.
            var file = LayoutHelper.CreateStoredFile(dal.GetNextNumber(AutoNumberType.File, 1), DALContainer.UserContext, Path.GetFileName(media.Path), media.Source.Length);
            file.Folder = dal.GetPersonFolders(FPFolderType.Exercises).FirstOrDefault()?.PersonFolderId ?? file.Folder;
            StoredFileOrm.AddNew(file, dal.Orm);
            SyncParams.WritePendingUpload(dal, file.RecordData);
            // The picked stream is disposed once its bytes are saved in the file cache under the
            // stored file's name.
            using (var stream = media.Source)
                StoredFileHelper.SaveAttachments(DALContainer.FileStorage, new Dictionary<string, Stream> { [StoredFileHelper.GetStoredFileName(file.StoredFileId)] = stream },
                    DALContainer.Preferences.GetStoredSiteId(), DALContainer.Preferences);
            // Writes the new file id into the slot (the second picked image goes to
            // SetImageIdByIndex(1, id)). The exercise is then updated and marked for upload again,
            // so its record refers to the file.
            setId(index, file.StoredFileId);
            SCExerciseOrm.Update(exercise, dal.Orm);
            SyncParams.WritePendingUpload(dal, exercise.RecordData);
            return file;
        }

        /// <summary>
        /// Writes the exercise through CommonSC.AddUpdateSCExercise (a new id for id 28), sets the
        /// fields the form holds beyond that call, replaces its person and tag links, and marks
        /// every written record for upload.
        /// </summary>
        public static SCExercise Save(IAppDataAccess dal, int userId, SCExercise exercise, IList<int> personIds, IList<int> tagIds, string[] videoTitles, string[] imageTitles)
        {
            // Reads the steps and video URLs from the given exercise, with null turned into an
            // empty string. Save always passes the full set of ten steps and VideoUrlCount URLs
            // and names.
            var steps = Enumerable.Range(0, StepCount).Select(i => exercise.GetStepByIndex(i) ?? string.Empty).ToArray();
            var videoUrls = Enumerable.Range(0, SCExercise.VideoUrlCount).Select(i => exercise.GetVideoUrlByIndex(i) ?? string.Empty).ToArray();
            var videoUrlNames = Enumerable.Range(0, SCExercise.VideoUrlCount).Select(i => exercise.GetVideoUrlNameByIndex(i) ?? string.Empty).ToArray();
            if (videoTitles.Length == 0)
            {
                // With no new video titles, the existing non-empty names are passed again. Empty
                // names are removed, so the later names move up: "Warmup", "", "Drill" becomes
                // "Warmup", "Drill".
                videoTitles = Enumerable.Range(0, SCExercise.VideoCount).Select(i => exercise.GetVideoNameByIndex(i) ?? string.Empty).Where(x => x.Length > 0).ToArray();
            }

            // The title is trimmed and a null description becomes empty before the call.
            var saved = CommonSC.AddUpdateSCExercise(dal, exercise.ExerciseId, userId, exercise.Title.Trim(), exercise.Description ?? string.Empty,
                steps[0], steps[1], steps[2], steps[3], steps[4], steps[5], steps[6], steps[7], steps[8], steps[9],
                videoTitles, imageTitles, videoUrls, videoUrlNames);

            // These fields are not arguments of AddUpdateSCExercise, so they are copied onto the
            // stored exercise and written by a separate update.
            saved.ItemDate = exercise.ItemDate;
            saved.VideoType = exercise.VideoType;
            saved.RegionId = exercise.RegionId;
            SCExerciseOrm.Update(saved, dal.Orm);

            var records = new List<RecordData> { saved.RecordData };
            // The existing person links are deleted and rebuilt from the distinct ids. Only the
            // exercise and the new links are collected for upload.
            foreach (var link in dal.GetSCExerciseToPersons(saved.ExerciseId))
            {
                link.Delete(dal.Orm, false);
            }
            foreach (var personId in personIds.Distinct())
            {
                var link = new SCExerciseToPerson { ExerciseId = saved.ExerciseId, PersonId = personId };
                link.AddNew(dal.Orm);
                records.Add(link.RecordData);
            }
            foreach (var link in dal.GetSCExerciseToExerciseTags(saved.ExerciseId))
            {
                link.Delete(dal.Orm, false);
            }
            foreach (var tagId in tagIds.Distinct())
            {
                var link = new SCExerciseToExerciseTag { ExerciseId = saved.ExerciseId, ExerciseTagId = tagId };
                link.AddNew(dal.Orm);
                records.Add(link.RecordData);
            }

            // All collected records are marked for upload in one call after every write.
            SyncParams.WritePendingUploads(dal, records.ToArray());
            return saved;
        }

        #endregion

        /// <summary>
        /// Opens an exercise by id: the video library page for a library video, the exercise page
        /// otherwise. An exercise missing on the device is fetched from the server first when
        /// fetchIfMissing is set and the network is up; one still missing gives a not-found
        /// message.
        /// </summary>
        public static async Task OpenExercise(int exerciseId, DbAccessLayerContainer dalContainer, INavigationManager navigationManager, IReachability reachability, IAMSStrings amsStrings, bool fetchIfMissing)
        {
            // A local miss is fetched only when asked for and while online. The query limits the
            // SCExercise table to this one id.
            var exercise = FindExercise(dalContainer, exerciseId);
            if (exercise == null && fetchIfMissing && reachability.IsNetworkAvailable)
            {
                SyncParams syncParams;
                using (var dal = dalContainer.OpenDAL())
                {
                    var sql = SelectExerciseViewModel.GetSqlBuilder();
                    sql.AppendNameIn(SCExerciseFieldIndex.fldExerciseId, new[] { exerciseId });
                    syncParams = SyncParams.GetSyncAllSyncParams(dal);
                    syncParams.FetchTables = new[] { DbTable.SCExercise };
                    syncParams.TableConditions = new[] { sql.ToString() };
                }
                // The fetch is awaited, so the second local lookup sees whatever the sync stored.
                await SyncQueue.EnqueueMessage(syncParams, true, dalContainer);
                exercise = FindExercise(dalContainer, exerciseId);
            }

            if (exercise == null)
            {
                await navigationManager.GetDialog().DisplayAlert(amsStrings.Error, $"{amsStrings.Exercise} {amsStrings.NotFound}", amsStrings.OK);
            }
            else if (exercise.VideoType == VideoType.VideoLibrary)
            {
                // A library video opens its own page, given only the id.
                await navigationManager.GetNavigation().PushAsync(new VideoLibraryItemViewModel(exerciseId));
            }
            else
            {
                // The exercise found here is passed as it is, so the detail page works on this
                // instance.
                await navigationManager.GetNavigation().PushAsync(new ExerciseViewModel(dalContainer, exercise));
            }
        }

        private static SCExercise FindExercise(DbAccessLayerContainer dalContainer, int exerciseId)
        {
            // Each lookup opens its own database session; Find fills a new instance, and a miss
            // gives null.
            using (var dal = dalContainer.OpenDAL())
            {
                var exercise = new SCExercise();
                return SCExerciseOrm.Find(exercise, dal.Orm, exerciseId, false) ? exercise : null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so setters call this without
            // an argument.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
