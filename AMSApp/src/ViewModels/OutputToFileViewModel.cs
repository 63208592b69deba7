/*
 * Prepares and runs the export of a playlist's clips to video files on the device. The constructor
 * reads the quality levels and the videos of the rows' matches once, and preselects the first
 * quality and angle. Export picks a source for each clip from those, from the streaming paths and,
 * when UseLocalVideo is on, from the local files. It then hands the clips, one batch at a time, to
 * exporters made by the factory. Progress goes through the shared ExportProgress, SetStatus moves
 * the page from preparing to exporting to a final state, and Cancel stops the running exporter and
 * any batches not yet started.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using static AMSApp.Helpers.FileHelper;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Exports the clips of a playlist to a video file on the device (one file, or one per clip),
    /// through the device's video exporter: from the chosen angle and streaming quality, or from
    /// local video files where they are held.
    /// </summary>
    public class OutputToFileViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// The export's progress for the progress bar (0 to 1).
        /// </summary>
        public class ExportProgress : IProgress
        {
            double _progress;

            public double Progress
            {
                get { return _progress; }
                set
                {
                    // Both Progress and Value are raised, since Value is read from Progress and
                    // has no setter of its own.
                    _progress = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                }
            }

            public double Value => Progress;

            public event PropertyChangedEventHandler PropertyChanged;
        }

        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IVideoExporterFactory _exporterFactory = Resolver.Resolve<IVideoExporterFactory>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        readonly IList<IPlaylistRow> _rows;
        readonly StreamingInfoSource _streamingInfo;
        readonly IList<string> _localVideoFilenames;
        readonly Dictionary<int, List<MatchVideo>> _matchVideos;
        /// <summary>
        /// Maps quality level names to ids; when levels share a name, the first id wins.
        /// </summary>
        readonly Dictionary<string, int> _qualityLevelIds;
        IVideoExporter _exporter;
        /// <summary>
        /// Unknown means no export has started; the status properties and StatusText all derive
        /// from this one field.
        /// </summary>
        ExportSessionStatus _status = ExportSessionStatus.Unknown;
        string _error = string.Empty;
        bool _useLocalVideo;
        bool _separateClips;
        /// <summary>
        /// Set by Cancel and checked between batches; Export clears it at each start.
        /// </summary>
        bool _cancelled;
        string _filename;
        ICommand _exportCommand;
        ICommand _retryCommand;
        ICommand _showErrorDetailsCommand;
        ICommand _overlayCommand;
        ICommand _cancelCommand;

        public OutputToFileViewModel(DbAccessLayerContainer dalContainer, IList<IPlaylistRow> rows, StreamingInfoSource streamingInfo, IList<string> localVideoFilenames, string title)
        {
            DALContainer = dalContainer;
            _rows = rows;
            // A null streaming info or local file list is replaced by an empty one, so later
            // lookups need no null checks.
            _streamingInfo = streamingInfo ?? new StreamingInfoSource();
            _localVideoFilenames = localVideoFilenames ?? new List<string>();
            Title = _amsStrings.Export + " " + title;
            _filename = title;
            using (var dal = dalContainer.OpenDAL())
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            {
                var levels = VideoQualityLevelOrm.FindAll(dal.Orm, null, null, null, -1);
                // Grouped by name first, so two levels with the same name do not make ToDictionary
                // throw.
                _qualityLevelIds = levels.GroupBy(x => x.Name).ToDictionary(x => x.Key, x => x.First().VideoQualityLevelId);
                // Match videos are read once for the distinct matches of the rows and grouped by
                // match, for MatchVideos.
                _matchVideos = gaDataAccess.GetMatchVideos(null, rows.Select(x => x.MatchId).Distinct().ToList())
                    .GroupBy(x => x.MatchId).ToDictionary(x => x.Key, x => x.ToList());
            }
            AvailableQualityLevels = _qualityLevelIds.Keys.ToList();
            // With no quality levels this is null, and GetExportRows then uses FP.UnknownId.
            SelectedQualityLevel = AvailableQualityLevels.FirstOrDefault();
            AvailableAngles = FileHelper.AllAngles;
            SelectedAngle = AvailableAngles.FirstOrDefault();
            // Local video is chosen from the start whenever any clip has a local file.
            _useLocalVideo = CanUseLocalVideo;
        }

        #region Properties

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public string Title { get; private set; }

        public IList<string> AvailableQualityLevels { get; private set; }
        public string SelectedQualityLevel { get; set; }
        public IList<string> AvailableAngles { get; private set; }
        public string SelectedAngle { get; set; }

        public bool IsNetworkAvailable => _reachability.IsNetworkAvailable;

        /// <summary>
        /// Local video can be used when any clip's file is held on the device.
        /// </summary>
        public bool CanUseLocalVideo => _rows.Any(x => _localVideoFilenames.Contains(GameAnalysisVideoViewerViewModel.GetFullFileName(x.GetFileName(x.Angle, MatchVideos(x)))));

        public bool UseLocalVideo
        {
            get { return _useLocalVideo; }
            set
            {
                _useLocalVideo = value;
                OnPropertyChanged();
            }
        }

        public bool SeparateClips
        {
            get { return _separateClips; }
            set
            {
                _separateClips = value;
                OnPropertyChanged();
            }
        }

        public string Filename
        {
            get { return _filename; }
            set
            {
                _filename = value;
                OnPropertyChanged();
            }
        }

        public bool SupportsOverlayTextInOutputToFile => _platformApp.SupportsOverlayTextInOutputToFile;

        public ExportProgress Progress { get; } = new ExportProgress();

        public bool IsExporting => _status == ExportSessionStatus.Exporting;
        public bool IsExportingOrHasFinished => _status != ExportSessionStatus.Unknown;
        public bool PreExport => _status == ExportSessionStatus.Unknown;
        /// <summary>
        /// A cancelled export counts as failed here, so the page offers retry and error details for
        /// it too.
        /// </summary>
        public bool HasFailed => _status == ExportSessionStatus.Failed || _status == ExportSessionStatus.Cancelled;

        public string StatusText
        {
            get
            {
                switch (_status)
                {
                    case ExportSessionStatus.Exporting: return _amsStrings.Exporting;
                    case ExportSessionStatus.Completed: return _amsStrings.Completed;
                    case ExportSessionStatus.Failed: return _amsStrings.Failed;
                    case ExportSessionStatus.Cancelled: return _amsStrings.Cancelled;
                    default: return _amsStrings.Preparing;
                }
            }
        }

        public string CancelText => _amsStrings.Cancel;
        public string ExportText => _amsStrings.Export;
        public string SourceText => _amsStrings.Source;
        public string QualityText => _amsStrings.Quality;
        public string AngleText => _amsStrings.Angle;
        public string UseLocalVideoWhenAvailableText => _amsStrings.UseLocalVideoWhenAvailable;
        public string SeparateClipsText => _amsStrings.Separate + " " + _amsStrings.Clips;
        public string FilenameText => _amsStrings.Filename;
        public string OtherText => _amsStrings.Other;
        public string OverlayText => _amsStrings.OverlaySettings;
        public string ExportingInProgressText => _amsStrings.Exporting + "...";
        public string ErrorDetailsText => _amsStrings.Error + " " + _amsStrings.Details;
        public string RetryText => _amsStrings.Retry;

        #endregion

        #region Commands

        public ICommand ExportCommand => _exportCommand ?? (_exportCommand = _commandFactory.Create(async (object nothing) => await Export()));

        /// <summary>
        /// Retry runs the same Export, which clears the earlier error and cancel flag and reads the
        /// current choices again.
        /// </summary>
        public ICommand RetryCommand => _retryCommand ?? (_retryCommand = _commandFactory.Create(async (object nothing) => await Export()));

        public ICommand ShowErrorDetailsCommand => _showErrorDetailsCommand ?? (_showErrorDetailsCommand = _commandFactory.Create(async (object nothing) =>
        {
            // When no error text was recorded, the status text is shown instead.
            await NavigationManager.GetDialog().DisplayAlert(ErrorDetailsText, string.IsNullOrEmpty(_error) ? StatusText : _error, _amsStrings.OK);
        }));

        /// <summary>
        /// The video overlay preferences; stored on OK.
        /// </summary>
        public ICommand OverlayCommand => _overlayCommand ?? (_overlayCommand = _commandFactory.Create(async (object nothing) =>
        {
            List<int> ids;
            using (var dal = DALContainer.OpenDAL())
            {
                // The preference ids come from the product parameters for the user's region, read
                // in a short session that is closed before the page opens.
                ids = GameAnalysisVideoViewerViewModel.GetVideoPreferenceIds(AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region));
            }
            var model = PreferenceHelper.GetDataSettingsViewModel(DALContainer, string.Empty, OverlayText, ids);
            model.OnOK += async (s, e) =>
            {
                // On OK, each setting's item is saved and the settings page is popped; leaving the
                // page any other way saves nothing.
                PreferenceHelper.Save(DALContainer, e.Item.Select(x => ((PreferenceSetting)x).Item).ToList());
                await model.NavigationManager.GetNavigation().PopAsync();
            };
            await NavigationManager.GetNavigation().PushAsync(model);
        }));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async (object nothing) =>
        {
            // Cancels any running export before leaving the page, so no export goes on behind it.
            Cancel();
            await NavigationManager.GetNavigation().PopAsync();
        }));

        #endregion

        #region Methods

        IList<MatchVideo> MatchVideos(IPlaylistRow row)
        {
            // A row whose match has no videos gets an empty list rather than a missing-key error.
            return _matchVideos.TryGetValue(row.MatchId, out List<MatchVideo> videos) ? videos : new List<MatchVideo>();
        }

        /// <summary>
        /// The clips that have a source at the chosen angle and quality, with their marks.
        /// </summary>
        IList<VideoExportRow> GetExportRows()
        {
            // A null or unknown quality name falls back to FP.UnknownId.
            var qualityLevelId = SelectedQualityLevel != null && _qualityLevelIds.TryGetValue(SelectedQualityLevel, out int id) ? id : FP.UnknownId;
            // With UseLocalVideo off an empty list is passed, so sources can come only from match
            // videos and streaming paths.
            var localFiles = UseLocalVideo ? _localVideoFilenames : new List<string>();
            var result = new List<VideoExportRow>();
            foreach (var row in _rows)
            {
                var source = GameAnalysisVideoViewerViewModel.GetSource(MatchVideos(row), localFiles, SelectedAngle, row, qualityLevelId,
                    _streamingInfo.GetPaths(GameAnalysisVideoViewerViewModel.GetKey(row)));
                // Rows without a source are dropped without notice. Marks are turned from
                // milliseconds to seconds, so 12500 ms becomes 12.5.
                if (source != null)
                    result.Add(new VideoExportRow { Source = source, MarkInSecs = row.MarkInMillisecs / 1000.0, MarkOutSecs = row.MarkOutMillisecs / 1000.0 });
            }
            return result;
        }

        async Task Export()
        {
            var rows = GetExportRows();
            _cancelled = false;
            _error = string.Empty;
            // Having nothing to export is a failure with its own message, and no exporter is
            // created.
            if (rows.Count == 0)
            {
                _error = _amsStrings.NoSourcesAvailable;
                SetStatus(ExportSessionStatus.Failed);
                return;
            }
            // A blank file name falls back to the title; any other name is trimmed.
            var name = string.IsNullOrWhiteSpace(Filename) ? Title : Filename.Trim();
            // With SeparateClips each clip is its own batch, numbered from 1, so "Final" with
            // three clips gives "Final 1", "Final 2" and "Final 3"; otherwise one batch holds all
            // clips under the name.
            var batches = SeparateClips
                ? rows.Select((x, i) => Tuple.Create((IList<VideoExportRow>)new List<VideoExportRow> { x }, name + " " + (i + 1).ToString(CultureInfo.InvariantCulture)))
                : new[] { Tuple.Create(rows, name) };
            SetStatus(ExportSessionStatus.Exporting);
            foreach (var batch in batches)
            {
                if (_cancelled)
                    break;
                // Progress restarts at zero for each batch, so the bar shows the current file
                // rather than the whole export.
                Progress.Progress = 0;
                // The exporter is kept in the field so Cancel can reach the one running.
                _exporter = await _exporterFactory.Create(batch.Item1, batch.Item2, Progress, VideoExportSessionPreset.HighestQuality, new ExportTextSettings());
                var ok = await _exporter.ExportTaskAsync();
                // The first failing batch ends the export, and later batches are not run. The
                // exporter's error is kept for the details dialog, and the state becomes Cancelled
                // if Cancel was called, else Failed.
                if (!ok || _exporter.Status != ExportSessionStatus.Completed)
                {
                    _error = _exporter.Error;
                    SetStatus(_cancelled ? ExportSessionStatus.Cancelled : ExportSessionStatus.Failed);
                    return;
                }
            }
            // The state is Cancelled whenever Cancel was called during the run, even if every
            // batch that ran completed.
            SetStatus(_cancelled ? ExportSessionStatus.Cancelled : ExportSessionStatus.Completed);
        }

        void SetStatus(ExportSessionStatus status)
        {
            _status = status;
            // The status properties have no change events of their own, so each one is raised here
            // whenever the status changes.
            OnPropertyChanged(nameof(IsExporting));
            OnPropertyChanged(nameof(IsExportingOrHasFinished));
            OnPropertyChanged(nameof(PreExport));
            OnPropertyChanged(nameof(HasFailed));
            OnPropertyChanged(nameof(StatusText));
        }

        /// <summary>
        /// Stops the export under way; an export not started is left as it is.
        /// </summary>
        public void Cancel()
        {
            // The flag is set even when no export is running; Export clears it at its start, so an
            // early Cancel has no lasting effect.
            _cancelled = true;
            if (_status == ExportSessionStatus.Exporting)
                _exporter?.CancelExport();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
