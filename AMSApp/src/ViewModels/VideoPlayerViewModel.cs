/*
 * Holds the bindable state of a video player: playback flags, current time and rate, visibility of
 * controls, full screen and the navigation bar, options panels, overlay styling, and the angle and
 * quality choices, raising PropertyChanged for each. It does not drive a player itself. Play,
 * pause, seek, source and angle actions go through command properties that the owner assigns, and
 * the On… command properties let the owner react to changes made here. One shared timer hides the
 * controls after the set interval while playing; it restarts whenever playback starts or the
 * controls are shown again. A slider drag runs DragStarted, ValueChanging, ValueChanged and
 * DragCompleted in turn, and the owner must call Dispose to unhook the display handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Renderers;
using AMSApp.Shared.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Services come from Resolver in field initializers, which run before the constructor body, so
    /// _timer, _app and _device can be used there.
    /// </summary>
    public class VideoPlayerViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// Returns false without running the command when sources is null or no SetSourcesCommand
        /// is assigned. Any false result, including a failure reported by the command, pauses the
        /// player, so a rejected source set never leaves it playing.
        /// </summary>
        public async Task<bool> SetSources(Dictionary<string, VideoSource> sources)
        {
            var result = false;
            if (sources != null && SetSourcesCommand != null)
                result = await SetSourcesCommand.ExecuteAsync(sources);
            if (!result)
                PauseCommand?.Execute(null);
            return result;
        }

        /// <summary>
        /// Two nulls count as equal and one null against a value as unequal. File sources are
        /// compared by their File values and URI sources by their Uri text. Any other pairing is
        /// unequal, even two non-null sources of the same other kind, or one file source against
        /// one URI source.
        /// </summary>
        static bool SourcesAreEqual(VideoSource a, VideoSource b)
        {
            var result = true;
            if (a != null && b != null)
            {
                if (a is FileVideoSource && b is FileVideoSource)
                {
                    var fA = (FileVideoSource) a;
                    var fB = (FileVideoSource) b;
                    if (fA.File != fB.File)
                        result = false;
                }
                else if (a is UriVideoSource && b is UriVideoSource)
                {
                    var uA = (UriVideoSource) a;
                    var uB = (UriVideoSource) b;
                    if (uA.Uri.ToString() != uB.Uri.ToString())
                        result = false;
                }
                else
                {
                    result = false;
                }
            }
            else if (a == null && b != null)
            {
                result = false;
            }
            else if (a != null && b == null)
            {
                result = false;
            }

            return result;
        }
        


        /// <summary>
        /// The one timer shared by IsPlaying, ShowControls and the slider commands; its Elapsed
        /// event only ever hides the controls (see OnTimerTick).
        /// </summary>
        IFPTimer _timer = Resolver.Resolve<IFPTimer>();
        
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        private IPlatformApp _app = Resolver.Resolve<IPlatformApp>();

        public bool SupportsStopAfterMarkOut { get; set; } = true;

        public bool SupportsContinuous { get; set; } = true;

        public bool SupportsSelectAngle { get; set; } = true;

        public bool SupportsQuality { get; set; } = true;

        /// <summary>
        /// Per-angle values keyed like the entries of SeekToTimesCommand. ValueChangedCommand seeks
        /// only when the current main angle has an entry here, and shifts every other angle by the
        /// same distance.
        /// </summary>
        public Dictionary<string, double> Offsets { get; set; } = new Dictionary<string, double>();

        public PinchToZoomContainer.PinchToZoomState ZoomState { get; set; } = new PinchToZoomContainer.PinchToZoomState();

        private double _rate = 1;
        /// <summary>
        /// The setter also raises SelectedRateText, which is derived from this value.
        /// SelectedRateName gets no notification.
        /// </summary>
        public double Rate
        {
            get => _rate;
            set
            {
                _rate = value;
                OnPropertyChanged();
                OnPropertyChanged("SelectedRateText");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Turns the numeric rate into display text. ShowRateOptions calls the same helper in the
        /// other direction, from the picked text back to a rate.
        /// </summary>
        public string SelectedRateText => PlaybackRateOptions.GetRate(Rate);

        public string SelectedRateName => "Rate: " + PlaybackRateOptions.GetRate(Rate);


        private bool _canPlayFastForward;
        /// <summary>
        /// Together with CanPlaySlowForward, decides which entries ShowRateOptions offers.
        /// </summary>
        public bool CanPlayFastForward
        {
            get => _canPlayFastForward;
            set
            {
                _canPlayFastForward = value;
                OnPropertyChanged();
            }
        }
        private bool _canPlaySlowForward;
        public bool CanPlaySlowForward
        {
            get => _canPlaySlowForward;
            set
            {
                _canPlaySlowForward = value;
                OnPropertyChanged();
            }
        }

        ICommand _onTimeUpdate;
        /// <summary>
        /// The player reports its position through this command. The parameter must be a boxed
        /// double, since the cast fails for any other type.
        /// </summary>
        public ICommand OnTimeUpdate
        {
            get
            {
                _onTimeUpdate = _onTimeUpdate ?? _commandFactory.Create(s => SetCurrentTimeNotSeekTime((double)s));
                return _onTimeUpdate;
            }
        }

        /// <summary>
        /// Writes the field directly so a player report can't re-enter the slider's two-way
        /// binding. While a drag is in progress the report is dropped so the thumb isn't pulled
        /// back under the finger. Exact equality skips repeats of the same time.
        /// </summary>
        void SetCurrentTimeNotSeekTime(double value)
        {
            //don't update if slider is being updated
            if (!_isScrubbing && value != _currentTime)
            {
                _currentTime = value;
                OnPropertyChanged(nameof(CurrentTime));
                OnPropertyChanged(nameof(FormattedTime));
                OnCurrentTimeChanged?.Execute(null);
            }
        }
        bool _isMultiEnabled;
        public bool IsMultiEnabled
        {
            get => _isMultiEnabled;
            set
            {
                _isMultiEnabled = value;
                OnPropertyChanged(nameof(IsMultiEnabled));
            }
        }
        
        private bool _localVideoExistsForRow;

        public bool LocalVideoExistsForRow
        {
            get => _localVideoExistsForRow;
            set
            {
                _localVideoExistsForRow = value;
                OnPropertyChanged(nameof(LocalVideoExistsForRow));
            }
        }

        public string FormattedTime => PlaylistRowHelper.FormatTime(_currentTime);
        double _currentTime;
        /// <summary>
        /// Setter used by the slider binding. Unlike SetCurrentTimeNotSeekTime it ignores
        /// _isScrubbing and does not seek; the seek happens in ValueChangedCommand.
        /// </summary>
        public double CurrentTime
        {
            get { return _currentTime; }
            set
            {
                if (_currentTime != value)
                {
                    _currentTime = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(FormattedTime));
                    OnCurrentTimeChanged?.Execute(null);
                }
            }
        }
        public ICommand OnCurrentTimeChanged { get; set; }
        bool _isPlayingOnValueChanging;
        ICommand _valueChangingCommand;
        /// <summary>
        /// Runs when the slider value starts changing. It remembers whether playback was on so
        /// ValueChangedCommand can resume it, pauses, and stops the timer so the controls can't
        /// hide mid-drag.
        /// </summary>
        public ICommand ValueChangingCommand
        {
            get
            {
                // The slider-drag sequence keeps to this order: _isPlayingOnValueChanging is
                // written here and read then cleared in ValueChangedCommand. If that command never
                // runs, playback stays paused and the timer stays stopped.
                _valueChangingCommand = _valueChangingCommand ?? _commandFactory.Create(s =>
                {
                    _isPlayingOnValueChanging = IsPlaying;
                    if (_isPlayingOnValueChanging)
                        PauseCommand.Execute(null);
                    _timer.Stop();
                });
                return _valueChangingCommand;
            }
        }

        ICommand _dragCompletedCommand;
        /// <summary>
        /// Clearing _isScrubbing lets player time reports reach CurrentTime again.
        /// </summary>
        public ICommand DragCompletedCommand
        {
            get
            {
                _dragCompletedCommand = _dragCompletedCommand ?? _commandFactory.Create(s =>
                {
                    _isScrubbing = false;
                });
                return _dragCompletedCommand;
            }
        }
        ICommand _dragStartedCommand;
        bool _isScrubbing;
        /// <summary>
        /// While _isScrubbing is set, SetCurrentTimeNotSeekTime ignores player reports and
        /// IsLoadingOrSeeking treats seeking as not busy.
        /// </summary>
        public ICommand DragStartedCommand
        {
            get
            {
                _dragStartedCommand = _dragStartedCommand ?? _commandFactory.Create(s =>
                {
                    _isScrubbing = true;
                });
                return _dragStartedCommand;
            }
        }
        public ICommand OnUpdateForwardPlaybackEndTime { get; set; }
        public bool IsInRowContext { get; set; }

        ICommand _valueChangedCommand;
        /// <summary>
        /// Seeks every angle to the slider position, then restores the play state saved by
        /// ValueChangingCommand and restarts the auto-hide timer. Leaving row context and raising
        /// OnUpdateForwardPlaybackEndTime come before the seek.
        /// </summary>
        public ICommand ValueChangedCommand
        {
            get
            {
                _valueChangedCommand = _valueChangedCommand ?? _commandFactory.Create(async s =>
                {
                    IsInRowContext = false;
                    OnUpdateForwardPlaybackEndTime?.Execute(null);
                    // The parameter must be a boxed double.
                    double time = (double)s;

                    // With Offsets {M: 10, X: 12}, main angle M and slider time 50: dif = 50 - 10
                    // = 40, so M seeks to 50 and X to 12 + 40 = 52. IgnoreIfSeeking is true, so a
                    // seek already under way is not interrupted by slider updates. Without an
                    // entry for the main angle, no seek is made, but play state and timer are
                    // still restored.
                    if (Offsets.TryGetValue(Angle.Main, out var diff))
                    {
                        var dif = time - diff;
                        var dic = Offsets.ToDictionary(x => x.Key,
                            x => new SeekParams {Time = Angle.Main == x.Key ? time : x.Value + dif, IgnoreIfSeeking = true});
                        await SeekToTimesCommand?.ExecuteAsync(dic);
                    }

                    if (_isPlayingOnValueChanging)
                        PlayCommand.Execute(null);
                    _isPlayingOnValueChanging = false;
                    _timer.Start();
                });
                return _valueChangedCommand;
            }
        }


        bool _isPlaying;
        /// <summary>
        /// Only records the state; PlayCommand and PauseCommand are invoked by callers such as
        /// ToggleIsPlaying. CanPlay ends up true only when neither loading nor playing, and
        /// IsLoading applies the same rule. Starting playback restarts the timer, so the controls
        /// hide one interval later.
        /// </summary>
        public bool IsPlaying
        {
            get => _isPlaying;
            set
            {
                _isPlaying = value;
                if (_isLoading)
                    CanPlay = false;
                else
                {
                    if (_isPlaying)
                        CanPlay = false;
                    else
                        CanPlay = true;
                }

                if (_isPlaying)
                {
                    _timer.Stop();
                    _timer.Start();
                }

                OnPropertyChanged(nameof(IsPlaying));
                OnPropertyChanged(nameof(IsPlayingText));
            }
        }

        /// <summary>
        /// The Pause label is localized through _amsStrings, while the Play label is a fixed
        /// string.
        /// </summary>
        public string IsPlayingText => IsPlaying ? _amsStrings.Pause : "Play";
        bool _canPlay;
        public bool CanPlay
        {
            get { return _canPlay; }
            set
            {
                _canPlay = value;
                OnPropertyChanged(nameof(CanPlay));
            }
        }

        bool _isSeeking;
        public bool IsSeeking
        {
            get { return _isSeeking; }
            set
            {
                _isSeeking = value;
                OnPropertyChanged(nameof(IsSeeking));
                OnPropertyChanged(nameof(IsLoadingOrSeeking));
            }
        }

        /// <summary>
        /// A seek caused by dragging the slider doesn't show as busy. Changes to _isScrubbing raise
        /// no notification for this property, so it refreshes only when IsLoading or IsSeeking is
        /// set.
        /// </summary>
        public bool IsLoadingOrSeeking => IsLoading || (IsSeeking && !_isScrubbing);

        bool _isLoading;
        /// <summary>
        /// Mirrors the CanPlay rule in IsPlaying, so the two setters can be called in either order
        /// and CanPlay still ends as "not loading and not playing".
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                if (_isLoading)
                    CanPlay = false;
                else
                {
                    if (_isPlaying)
                        CanPlay = false;
                    else
                        CanPlay = true;
                }

                OnPropertyChanged(nameof(IsLoading));
                OnPropertyChanged(nameof(IsLoadingOrSeeking));
            }
        }



        ICommand _toggleIsPlaying;
        /// <summary>
        /// The flag flips first, so CanPlay and the timer update before PlayCommand or PauseCommand
        /// runs. A missing command still changes the flag.
        /// </summary>
        public ICommand ToggleIsPlaying
        {
            get
            {
                _toggleIsPlaying = _toggleIsPlaying ?? _commandFactory.Create(s =>
                {
                    IsPlaying = !IsPlaying;
                    if (IsPlaying)
                        PlayCommand?.Execute(null);
                    else
                        PauseCommand?.Execute(null);
                });
                return _toggleIsPlaying;
            }
        }

        public List<AngleCombination> SupportedAngleCombinations { get; set; }

        /// <summary>
        /// Delegates and commands assigned by the owner; they are the only link from this view
        /// model to the actual player.
        /// </summary>
        public Func<Dictionary<string, VideoSource>> GetSources { get; set; }

        /// <summary>
        /// Must be assigned before UpdateCurrentTime runs, which calls it without a null check.
        /// </summary>
        public Func<Dictionary<string, double>> CurrentTimes { get; set; }

        public IAsyncCommand<Dictionary<string, VideoSource>, bool> SetSourcesCommand { get; set; }
        public ICommand PlayCommand { get; set; }
        public ICommand PauseCommand { get; set; }
        public IAsyncCommand<Dictionary<string, SeekParams>, bool> SeekToTimesCommand { get; set; }
        public ICommand SetForwardPlaybackEndTimesCommand { get; set; }
        public Command<string> SetAngleCommand { get; set; }

        
        bool _isFullScreen;
        /// <summary>
        /// Setting the same value again is a no-op, so ShowNavigationBar isn't raised needlessly.
        /// </summary>
        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                if (value != _isFullScreen)
                {
                    _isFullScreen = value;
                    OnPropertyChanged(nameof(IsFullScreen));
                    OnPropertyChanged(nameof(ShowNavigationBar));
                }
            }
        }

        /// <summary>
        /// Picks one of two independent flags, depending on full screen.
        /// </summary>
        public bool ShowNavigationBar => !_isFullScreen ? ShowNavigationBarNotInFullScreen : ShowNavigationBarInFullScreen;

        bool _showNavigationBarNotInFullScreen = true;
        public bool ShowNavigationBarNotInFullScreen
        {
            get => _showNavigationBarNotInFullScreen;
            set
            {
                _showNavigationBarNotInFullScreen = value;
                OnPropertyChanged(nameof(ShowNavigationBarNotInFullScreen));
                OnPropertyChanged(nameof(ShowNavigationBar));
            }
        }

        public ICommand OnIsContinuousChanged { get; set; }

        /// <summary>
        /// The Show… values depend on the device idiom and, for Show1FrameTime and
        /// ShowRotateAngles, on orientation. Display_PropertyChanged re-raises only the
        /// orientation-dependent ones. The Supports… flags are plain auto-properties, so changing
        /// them later raises no notification for these.
        /// </summary>
        public bool ShowNextItem => SupportsNextItem && _app.AppTargetIdiom != AppTargetIdiom.Phone;
        public bool ShowPreviousItem => SupportsPreviousItem && _app.AppTargetIdiom != AppTargetIdiom.Phone;
        /// <summary>
        /// On a phone the one-frame step shows only in landscape; on other idioms it follows
        /// Supports1FrameTime alone.
        /// </summary>
        public bool Show1FrameTime => Supports1FrameTime && (_app.AppTargetIdiom != AppTargetIdiom.Phone || !_device.Display.Portrait);

        public bool Show1sTime => Supports1sTime && _app.AppTargetIdiom != AppTargetIdiom.Phone;

        public bool Supports10sTime { get; set; }
        public bool Show10sTime => Supports10sTime;

        public bool SupportsDuration => _app.AppTargetIdiom != AppTargetIdiom.Phone;

        public bool SupportsNextItem { get; set; } = true;
        public bool SupportsPreviousItem { get; set; } = true;
        public bool Supports1FrameTime { get; set; } = true;
        public bool Supports1sTime { get; set; } = true;

        public bool ShowTimeStepControls { get; set; } = true;

        bool _isContinuous;
        /// <summary>
        /// Raises ContinuousStateText and then calls the owner's OnIsContinuousChanged after every
        /// set, even when the value is unchanged.
        /// </summary>
        public bool IsContinuous
        {
            get => _isContinuous;
            set
            {
                _isContinuous = value;
                OnPropertyChanged(nameof(this.ContinuousStateText));
                OnPropertyChanged(nameof(IsContinuous));
                OnIsContinuousChanged?.Execute(null);
            }
        }

        string _overlayText;
        public string OverlayText
        {
            get { return _overlayText; }
            set
            {
                _overlayText = value;
                OnPropertyChanged(nameof(OverlayText));
            }
        }

        int _foreGroundColor;
        public int ForegroundColor
        {
            get { return _foreGroundColor; }
            set
            {
                _foreGroundColor = value;
                OnPropertyChanged(nameof(ForegroundColor));
            }
        }

        int _backgroundColor;
        public int BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        int _fontSize;
        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }

        string _fontType;
        public string FontType
        {
            get { return _fontType; }
            set
            {
                _fontType = value;
                OnPropertyChanged(nameof(FontType));
            }
        }
        bool _showOverlay;
        public bool ShowOverlay
        {
            get { return _showOverlay; }
            set
            {
                _showOverlay = value;
                OnPropertyChanged(nameof(ShowOverlay));
            }
        }

        bool _overlayPosAtBottom;
        public bool OverlayPosAtBottom
        {
            get { return _overlayPosAtBottom; }
            set
            {
                _overlayPosAtBottom = value;
                OnPropertyChanged(nameof(OverlayPosAtBottom));
            }
        }
        Rect _overlayPosFromTop;
        public Rect OverlayPosFromTop
        {
            get { return _overlayPosFromTop; }
            set
            {
                _overlayPosFromTop = value;
                OnPropertyChanged(nameof(OverlayPosFromTop));
            }
        }

        FontAttributes _boldText;
        public FontAttributes BoldText
        {
            get { return _boldText; }
            set
            {
                _boldText = value;
                OnPropertyChanged(nameof(BoldText));
            }
        }

        public bool AlwaysFullScreen { get; set; }

        /// <summary>
        /// From the defaults (not full screen, bar hidden in full screen), the first call gives
        /// full screen with the bar shown, and the second returns to windowed with the bar hidden
        /// in full screen. When AlwaysFullScreen is true, IsFullScreen stays true and only the bar
        /// flag toggles on each call.
        /// </summary>
        public void UpdateFullScreen()
        {
            IsFullScreen = AlwaysFullScreen || !IsFullScreen;
            ShowNavigationBarInFullScreen = !ShowNavigationBarInFullScreen;
        }

        public INavigationManager NavigationManager{ get; set; }
        
        bool _showNavigationBarInFullScreen = false;
        public bool ShowNavigationBarInFullScreen
        {
            get => _showNavigationBarInFullScreen;
            set
            {
                if (_showNavigationBarInFullScreen != value)
                {
                    _showNavigationBarInFullScreen = value;
                    OnPropertyChanged(nameof(ShowNavigationBarInFullScreen));
                    OnPropertyChanged(nameof(ShowNavigationBar));
                }
            }
        }


        public ICommand OnToggleFullScreenCommand { get; set; }
        ICommand _toggleFullScreen;
        /// <summary>
        /// Falls back to UpdateFullScreen only when the owner has not supplied
        /// OnToggleFullScreenCommand, which then takes over completely.
        /// </summary>
        public ICommand ToggleFullScreen
        {
            get
            {
                _toggleFullScreen = _toggleFullScreen ?? _commandFactory.Create(s =>
                {
                    if (OnToggleFullScreenCommand == null)
                        UpdateFullScreen();
                    else
                        OnToggleFullScreenCommand.Execute(null);
                });
                return _toggleFullScreen;
            }
        }


        bool _isShowingOptions;
        /// <summary>
        /// Only when the platform reports that playback steals focus: opening pauses playback and
        /// marks it as paused by the panel, and closing resumes only if that mark is set, so a
        /// video the user had paused stays paused. _isPausedForShowOptions is shared with
        /// IsShowingOverlayOptions.
        /// </summary>
        public bool IsShowingOptions
        {
            get { return _isShowingOptions; }
            set
            {
                _isShowingOptions = value;
                if (_app.VideoPlaybackStealsFocus)
                {
                    if (_isShowingOptions)
                    {
                        if (IsPlaying)
                        {
                            // Inside this branch IsPlaying is true, so the flag is set to true.
                            _isPausedForShowOptions = IsPlaying;
                            IsPlaying = false;
                            PauseCommand?.Execute(null);
                        }
                    }
                    else
                    {
                        if (!IsPlaying && _isPausedForShowOptions)
                        {
                            _isPausedForShowOptions = false;
                            IsPlaying = true;
                            PlayCommand?.Execute(null);
                        }
                    }
                }

                OnPropertyChanged(nameof(IsShowingOptions));
            }
        }


        bool _isShowingOverlayOptions;
        /// <summary>
        /// Same pause and resume rule as IsShowingOptions, sharing the same _isPausedForShowOptions
        /// flag.
        /// </summary>
        public bool IsShowingOverlayOptions
        {
            get { return _isShowingOverlayOptions; }
            set
            {
                _isShowingOverlayOptions = value;
                if (_app.VideoPlaybackStealsFocus)
                {
                    if (_isShowingOverlayOptions)
                    {
                        if (IsPlaying)
                        {
                            _isPausedForShowOptions = IsPlaying;
                            IsPlaying = false;
                            PauseCommand?.Execute(null);
                        }
                    }
                    else
                    {
                        if (!IsPlaying && _isPausedForShowOptions)
                        {
                            _isPausedForShowOptions = false;
                            IsPlaying = true;
                            PlayCommand?.Execute(null);
                        }
                    }
                }

                OnPropertyChanged(nameof(IsShowingOverlayOptions));
            }
        }

        bool _isPausedForShowOptions;
        ICommand _showOptions;
        /// <summary>
        /// Hiding the controls first also stops the auto-hide timer (see ShowControls) before the
        /// options panel opens.
        /// </summary>
        public ICommand ShowOptions
        {
            get
            {
                _showOptions = _showOptions ?? _commandFactory.Create(s =>
                {
                    ShowControls = false;
                    IsShowingOptions = true;
                });
                return _showOptions;
            }
        }
        
        ICommand _hideOptions;
        public ICommand HideOptions
        {
            get
            {
                // Closes the panel first so any resume happens before ShowControls restarts the
                // timer for a playing video.
                _hideOptions = _hideOptions ?? _commandFactory.Create(s =>
                {
                    IsShowingOptions = false;
                    ShowControls = true;
                });
                return _hideOptions;
            }
        }

        ICommand _toggleShowControls;
        public ICommand ToggleShowControls
        {
            get
            {
                _toggleShowControls = _toggleShowControls ?? _commandFactory.Create(s => ShowControls = !ShowControls);
                return _toggleShowControls;
            }
        }

        double _progress;
        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }
        public string ProgressBarName => _amsStrings.Video + " " + _amsStrings.Progress + " Bar";
        bool _showOverlayOptions;
        public bool ShowOverlayOptions
        {
            get { return _showOverlayOptions; }
            set
            {
                _showOverlayOptions = value;
                OnPropertyChanged(nameof(ShowOverlayOptions));
            }
        }

        /// <summary>
        /// True when at least one option that the options panel can offer is enabled.
        /// </summary>
        public bool SupportsOptions =>
            SupportsContinuous || SupportsQuality || SupportsStopAfterMarkOut || SupportsSelectAngle;

        public ICommand OnShowOverlayOptions { get; set; }
        ICommand _showOverlayOptionsCommand;
        public ICommand ShowOverlayOptionsCommand
        {
            get
            {
                _showOverlayOptionsCommand = _showOverlayOptionsCommand ?? _commandFactory.Create(s => OnShowOverlayOptions?.Execute(null));
                return _showOverlayOptionsCommand;
            }
        }

        IAsyncCommand<VideoError> _onError;

        /// <summary>
        /// Built directly as AsyncCommand rather than through _commandFactory, so ShowErrorMessage
        /// can be awaited.
        /// </summary>
        public IAsyncCommand<VideoError> OnError
        {
            get
            {
                _onError = _onError ?? new AsyncCommand<VideoError>(s => ShowErrorMessage(s));
                return _onError;
            }
        }

        bool _showingErrorMessage;

        public ICommand OnErrorHandle { get; set; }

        /// <summary>
        /// While an alert is on screen, further errors are dropped, not queued. The dialog result,
        /// with Retry as the first button and OK as the second, is stored in videoError.Retry
        /// before OnErrorHandle receives the error, so the handler can decide whether to retry.
        /// </summary>
        async Task ShowErrorMessage(VideoError videoError)
        {
            if (!_showingErrorMessage)
            {
                _showingErrorMessage = true;
                videoError.Retry = await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, videoError.Message, _amsStrings.Retry, _amsStrings.OK);
                OnErrorHandle?.Execute(videoError);
                _showingErrorMessage = false;
            }
        }

        ICommand _toggleContinuous;
        public ICommand ToggleContinuous
        {
            get
            {
                _toggleContinuous = _toggleContinuous ?? _commandFactory.Create(s => IsContinuous = !IsContinuous);
                return _toggleContinuous;
            }
        }

        /// <summary>
        /// Gives -1 outside portrait. In portrait with known size, for example 1920 x 1080 at a
        /// scaled width of 375: aspect 1.777…, 375 / 1.777 ≈ 210.9, plus 50 gives 260.9. If either
        /// dimension is zero or less, it falls back to 260. It is re-raised by the width and height
        /// setters and by display changes.
        /// </summary>
        public double SuggestedHeight
        {
            get
            {
                var result = -1.0;
                if (_device.Display.Portrait)
                {
                    if (VideoWidth > 0 && VideoHeight > 0)
                    {
                        double screenAspect = VideoWidth / VideoHeight;
                        result = _device.Display.ScaledWidth / screenAspect;
                        result += 50;
                    }
                    else
                    {
                        result = 260;
                    }
                }

                return result;
            }
        }

        #region Should be raw properties

        double _videoWidth;
        public double VideoWidth
        {
            get => _videoWidth;
            set
            {
                _videoWidth = value;
                OnPropertyChanged("VideoWidth");
                OnPropertyChanged("SuggestedHeight");
            }
        }

        double _videoHeight;
        public double VideoHeight
        {
            get => _videoHeight;
            set
            {
                _videoHeight = value;
                OnPropertyChanged("VideoHeight");
                OnPropertyChanged("SuggestedHeight");
            }
        }

        double _duration;
        public double Duration
        {
            get => _duration;
            set
            {
                _duration = value;
                OnPropertyChanged(nameof(Duration));
                OnPropertyChanged(nameof(FormattedDuration));
            }
        }


        #endregion
        /// <summary>
        /// A duration of exactly 1 is displayed as zero.
        /// </summary>
        public string FormattedDuration => PlaylistRowHelper.FormatTime(_duration == 1 ? 0 : _duration);

        bool _attachBehaviours;
        /// <summary>
        /// Set true in the constructor and false in Dispose.
        /// </summary>
        public bool AttachBehaviours
        {
            get { return _attachBehaviours; }
            set
            {
                _attachBehaviours = value;
                OnPropertyChanged(nameof(AttachBehaviours));
            }
        }

        private readonly IDevice _device = Resolver.Resolve<IDevice>();

        /// <summary>
        /// Orientation changes are hooked at once and removed in Dispose. The timer interval is
        /// 5000 in the units of IFPTimer. The main angle "=" makes UIAngle show empty until a real
        /// angle is set. An empty AngleItems list lets SelectedAngle evaluate before
        /// UpdateAngleOptions runs.
        /// </summary>
        public VideoPlayerViewModel()
        {
            _device.Display.PropertyChanged += Display_PropertyChanged;
            AttachBehaviours = true;
            _timer.Interval = 5000;
            _timer.Elapsed += OnTimerTick;
            ShowControls = true;
            ShowNavigationBarInFullScreen = false;
            ShowOverlayOptions = true;
            IsFullScreen = false;
            Angle = new AngleCombination { Main = '='.ToString() };
            AngleItems = new List<AngleItem>();
        }

        /// <summary>
        /// Not part of any interface here, so the owner has to call it. It removes the display
        /// handler, which would otherwise keep this instance reachable from the display object.
        /// </summary>
        public void Dispose()
        {
            AttachBehaviours = false;
            _device.Display.PropertyChanged -= Display_PropertyChanged;
        }

        /// <summary>
        /// Runs when the timer elapses; hides the controls only during playback. Hiding them also
        /// stops the timer through the ShowControls setter.
        /// </summary>
        void OnTimerTick(object sender, EventArgs e)
        {
            if (_isPlaying)
            {
                ShowControls = false;
            }
        }

        /// <summary>
        /// Any display property change re-raises the values that depend on orientation or screen
        /// width.
        /// </summary>
        private void Display_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Show1FrameTime));
            OnPropertyChanged(nameof(ShowRotateAngles));
            OnPropertyChanged(nameof(SuggestedHeight));
        }

        bool _showControls;
        /// <summary>
        /// Showing the controls while playing restarts the countdown from zero, so every tap or
        /// toggle gives a full interval. Hiding them always stops the timer. Showing them while
        /// paused leaves the timer alone.
        /// </summary>
        public bool ShowControls
        {
            get
            {
                return _showControls;
            }
            set
            {
                _showControls = value;
                if (_showControls)
                {
                    if (_isPlaying)
                    {
                        _timer.Stop();
                        _timer.Start();
                    }
                }else{
                    _timer.Stop();
                }
                OnPropertyChanged("ShowControls");
            }
        }

        ICommand _loadCompleteCommand;
        public ICommand LoadCompleteCommand
        {
            get
            {
                return _loadCompleteCommand;
            }
            set
            {
                _loadCompleteCommand = value;
                OnPropertyChanged(nameof(LoadCompleteCommand));
            }
        }

        ICommand _nextItem;

        /// <summary>
        /// Passes the current play state to the owner's handler, so the next item can start in the
        /// same state.
        /// </summary>
        public ICommand NextItem
        {
            get
            {
                _nextItem = _nextItem ?? _commandFactory.Create(s => OnGoToNextItemCommand?.Execute(IsPlaying));
                return _nextItem;
            }
        }

        private int _selectedQualityLevelId;
        /// <summary>
        /// Only a real change raises QualityStateText and calls OnQualityChangedCommand, so
        /// selecting the current level again has no effect.
        /// </summary>
        public int SelectedQualityLevelId
        {
            get => _selectedQualityLevelId;
            set
            {
                if (value != _selectedQualityLevelId)
                {
                    _selectedQualityLevelId = value;
                    OnPropertyChanged(nameof(SelectedQualityLevelId));
                    OnPropertyChanged(nameof(QualityStateText));
                    OnQualityChangedCommand?.Execute(null);
                }
            }
        }

        ICommand _toggleStopAfterMarkOut;

        public ICommand ToggleStopAfterMarkOut
        {
            get
            {
                _toggleStopAfterMarkOut = _toggleStopAfterMarkOut ?? _commandFactory.Create(s => StopAfterMarkOut = !StopAfterMarkOut);
                return _toggleStopAfterMarkOut;
            }
        }

        /// <summary>
        /// Shown only for a combination with extra angles. On a phone it also needs landscape;
        /// Display_PropertyChanged and the Angle setter re-raise it.
        /// </summary>
        public bool ShowRotateAngles => Angle.Additional.Count > 0 && (_app.AppTargetIdiom != AppTargetIdiom.Phone || !_device.Display.Portrait);

        private bool _isAnglePickerOpen;
        public bool IsAnglePickerOpen
        {
            get => _isAnglePickerOpen;
            set
            {
                _isAnglePickerOpen = value;
                OnPropertyChanged("IsAnglePickerOpen");
            }
        }

        public delegate void AngleSelectedEventHandler(object sender, TypedEventArgs<AngleItem> e);
        public event AngleSelectedEventHandler AngleSelected;

        public ICommand<AngleCombination> OnUpdateQualityAngle { get; set; }

        private Command _rotateAnglesCommand;
        /// <summary>
        /// Walks the angle indexes above the main angle's index, up to 9, and picks the first whose
        /// text is the main angle or one of Angle.Additional. With the main angle at index 2 and
        /// extras at 4 and 7, it picks 4. If nothing qualifies it falls back to index 0's text,
        /// whether or not that is in the combination. The choice is sent to SetAngleCommand rather
        /// than set here.
        /// </summary>
        public Command RotateAnglesCommand
        {
            get
            {
                _rotateAnglesCommand = _rotateAnglesCommand ?? new Command(() =>
                {
                    var found = false;
                    var angle = Angle.Main;
                    for (int i = FileHelper.GetAngleIndex(angle) + 1; i < 10; i++)
                    {
                        angle = FileHelper.GetAngleTextByIndex(i);
                        if (Angle.Main == angle || Angle.Additional.Contains(angle))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        angle = FileHelper.GetAngleTextByIndex(0);
                    SetAngleCommand?.Execute(angle);
                });
                return _rotateAnglesCommand;
            }
        }
        ICommand _openAnglePicker;
        /// <summary>
        /// Lists AngleItems by text and maps the answer back by text; cancel or unmatched text
        /// leaves everything unchanged, and with duplicate texts the first item wins. Setting
        /// SelectedAngle already calls OnAngleChangedCommand with the old angle; then AngleSelected
        /// fires and OnUpdateQualityAngle also gets the old angle.
        /// </summary>
        public ICommand OpenAnglePicker
        {
            get
            {
                _openAnglePicker = _openAnglePicker ?? _commandFactory.Create(async s =>
                {
                    var result = await NavigationManager.GetDialog().DisplayActionSheet(_amsStrings.Angle, _amsStrings.Cancel, null, AngleItems.Select(x => x.Text).ToArray());
                    var angleItem = AngleItems.Where(x => x.Text == result).FirstOrDefault();

                    if (angleItem != null)
                    {
                        var oldAngle = Angle;
                        SelectedAngle = angleItem;
                        AngleSelected?.Invoke(this, new TypedEventArgs<AngleItem>(SelectedAngle));
                        OnUpdateQualityAngle?.Execute(oldAngle);
                    }
                });
                return _openAnglePicker;
            }
        }

        public string QualityText => _amsStrings.Quality;
        public string AngleText => _amsStrings.Angle;
        public string FullscreenText => _amsStrings.Fullscreen;
        
        public string ContinuousStateText => IsContinuous ? _amsStrings.On : _amsStrings.Off;
        
        ICommand _previousAngle;

        /// <summary>
        /// Steps backwards and wraps: with three items, index 0 goes to index 2. If the current
        /// angle matches no item, IndexOf gives -1 and nothing changes.
        /// </summary>
        public ICommand PreviousAngle
        {
            get
            {
                _previousAngle = _previousAngle ?? _commandFactory.Create(s =>
                {
                    if (AngleItems != null)
                    {
                        var idx = AngleItems.IndexOf(SelectedAngle);
                        if (idx >= 0)
                        {
                            if (idx == 0)
                                SelectedAngle = AngleItems[AngleItems.Count - 1];
                            else
                                SelectedAngle = AngleItems[idx - 1];
                        }
                    }
                });
                return _previousAngle;
            }
        }

        ICommand _nextAngle;
        /// <summary>
        /// Steps forwards and wraps: the last item goes to index 0. If the current angle matches no
        /// item, nothing changes.
        /// </summary>
        public ICommand NextAngle
        {
            get
            {
                _nextAngle = _nextAngle ?? _commandFactory.Create(s =>
                {
                    if (AngleItems != null)
                    {
                        var idx = AngleItems.IndexOf(SelectedAngle);
                        if (idx >= 0)
                        {
                            if (idx == AngleItems.Count - 1)
                                SelectedAngle = AngleItems[0];
                            else
                                SelectedAngle = AngleItems[idx + 1];
                        }
                    }
                });
                return _nextAngle;
            }
        }

        IList<VideoQualityLevelListItem> _qualityLevelItems;
        public IList<VideoQualityLevelListItem> QualityLevelItems
        {
            get => _qualityLevelItems;
            set
            {
                _qualityLevelItems = value;
                OnPropertyChanged(nameof(QualityLevelItems));
            }
        }

        IList<AngleItem> _angleItems;
        public IList<AngleItem> AngleItems
        {
            get => _angleItems;
            set
            {
                _angleItems = value;
                OnPropertyChanged(nameof(AngleItems));
            }
        }

        /// <summary>
        /// Compares Additional as sets: order and repeats don't matter, so {X, Y} equals {Y, X, X}.
        /// Main must match exactly.
        /// </summary>
        public static bool IsEqual(AngleCombination a, AngleCombination b)
        {
            return a.Main == b.Main &&
                   a.Additional.All(x => b.Additional.Contains(x)) &&
                   b.Additional.All(x => a.Additional.Contains(x));
        }

        /// <summary>
        /// Stored nowhere; it is looked up from AngleItems by matching Angle with IsEqual, and it
        /// is null when no item matches. Setting null only raises the notification. A non-null
        /// value replaces Angle and passes the previous one to OnAngleChangedCommand.
        /// </summary>
        public AngleItem SelectedAngle
        {
            get
            {
                return AngleItems
                           .Where(x => IsEqual(x.Angle, Angle))
                           .FirstOrDefault();
            }
            set
            {
                if (value != null)
                {
                    var oldAngle = Angle;
                    Angle = value.Angle;
                    OnAngleChangedCommand?.Execute(oldAngle);
                }

                OnPropertyChanged(nameof(SelectedAngle));
            }
        }
        public string ContinuousText => _amsStrings.Continuous;
        public string StopAfterMarkOutText => _amsStrings.StopAfterMarkOut;
        public string StopAfterMarkOutStateText => StopAfterMarkOut ? _amsStrings.On : _amsStrings.Off;



        public IList<VideoQualityLevel> AllQualityLevels { get; set; }

        /// <summary>
        /// Replaces the whole list, so bindings see a new instance rather than edits.
        /// </summary>
        public void UpdateQualityOptions(IList<VideoQualityLevel> qualityLevelsForRow)
        {
            QualityLevelItems = qualityLevelsForRow.Select(x => new VideoQualityLevelListItem(x)).ToList();
        }

        public Dictionary<string, string> AngleNames { get; set; }

        /// <summary>
        /// Builds one single-angle item per available angle, then, if multi is enabled, one item
        /// for each supported combination whose members are all available or "*". An Additional of
        /// "*" expands to every available angle except the main and any listed in Exclude; with
        /// angles [A, B, C], main A and Exclude [C] it becomes [B], and an empty result adds
        /// nothing. The description comes from the unexpanded combination.
        /// </summary>
        public void UpdateAngleOptions(IList<string> angles)
        {
            AngleItems = angles.Select(x => new AngleItem(new AngleCombination
                {Main = x}, AngleItem.GetDescription(new AngleCombination {Main = x}, AngleNames))).ToList();
            if (IsMultiEnabled && SupportedAngleCombinations != null && SupportedAngleCombinations.Count > 0)
            {
                foreach (var options in SupportedAngleCombinations)
                {
                    var combiAngles = new List<string> { options.Main };
                    combiAngles.AddRange(options.Additional);
                    // Counting the members that pass, instead of checking each, yields the same
                    // all-present test.
                    if (combiAngles.Where(x => angles.Contains(x) || x == "*").ToList().Count == combiAngles.Count)
                    {
                        if (options.Additional.Contains("*"))
                        {
                            var newOptions = new AngleCombination {Main = options.Main};
                            newOptions.Additional = angles.Where(x => x != options.Main && !options.Exclude.Contains(x))
                                .ToList();
                            
                            if (newOptions.Additional.Count > 0)
                                AngleItems.Add(new AngleItem(newOptions, AngleItem.GetDescription(options, AngleNames)));
                            
                        }
                        else
                            AngleItems.Add(new AngleItem(options, AngleItem.GetDescription(options, AngleNames)));
                    }
                }
            }

            // Keeps the current angle when it is still offered, otherwise moves to the first item.
            // With an empty list the null from FirstOrDefault is rejected by the Angle setter, so
            // the old angle stays.
            if (!AngleItems.Any(x => IsEqual(x.Angle, Angle)))
                Angle = AngleItems.FirstOrDefault()?.Angle;
        }

        AngleCombination _angle;

        public ICommand OnAngleChangedCommand { get; set; }

        /// <summary>
        /// Null is rejected, so once the constructor has set it Angle is never null. The change
        /// test uses the != operator on AngleCombination, not IsEqual.
        /// </summary>
        public AngleCombination Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (value != null && value != _angle)
                {
                    _angle = value;
                    OnPropertyChanged(nameof(Angle));
                    OnPropertyChanged(nameof(Angle));
                    OnPropertyChanged(nameof(SelectedAngle));
                    OnPropertyChanged(nameof(this.UIAngle));
                    OnPropertyChanged("ShowRotateAngles");
                }
            }
        }

        /// <summary>
        /// The "=" main set by the constructor is shown as empty.
        /// </summary>
        public string UIAngle
        {
            get
            {
                //Angle should never be null
                return Angle?.Main == '='.ToString() ? string.Empty : Angle?.Main ?? string.Empty;
            }
        }

        ICommand _openQualityPicker;
        /// <summary>
        /// Same lookup-by-text as OpenAnglePicker. OnQualityChangedCommand runs only if the level
        /// really changed, but OnUpdateQualityAngle runs for any picked level and receives the
        /// current angle, which this command does not change.
        /// </summary>
        public ICommand OpenQualityPicker
        {
            get
            {
                _openQualityPicker = _openQualityPicker ?? _commandFactory.Create(async s =>
                {
                    var result = await NavigationManager.GetDialog().DisplayActionSheet(_amsStrings.Quality, _amsStrings.Cancel, null,
                        QualityLevelItems.Select(x => x.Text).ToArray());
                    var qualityLevel = QualityLevelItems.Where(x => x.Text == result).FirstOrDefault();

                    if (qualityLevel != null)
                    {
                        var oldAngle = Angle;
                        SelectedQualityLevelId = qualityLevel.Value;
                        OnUpdateQualityAngle?.Execute(oldAngle);
                    }
                });
                return _openQualityPicker;
            }
        }

        public ICommand OnStopAfterMarkOutChanged { get; set; }

        bool _stopAfterMarkOut;
        /// <summary>
        /// The owner callbacks run before the notifications, so a bound view refreshes after the
        /// forward playback end time has been updated.
        /// </summary>
        public bool StopAfterMarkOut
        {
            get { return _stopAfterMarkOut; }
            set
            {
                _stopAfterMarkOut = value;
                OnStopAfterMarkOutChanged?.Execute(null);
                OnUpdateForwardPlaybackEndTime?.Execute(null);
                OnPropertyChanged(nameof(StopAfterMarkOut));
                OnPropertyChanged(nameof(StopAfterMarkOutStateText));
            }
        }



        public VideoQualityHelper VideoQualityHelper;

        /// <summary>
        /// Empty until VideoQualityHelper is assigned.
        /// </summary>
        public string QualityStateText => VideoQualityHelper?.GetDescription(SelectedQualityLevelId) ?? string.Empty;


        ICommand _updateCurrentTimeCommand;

        /// <summary>
        /// Takes the offset as a string, for example "-10" to go back 10 or "5" to go forward 5;
        /// non-strings and unparseable text are ignored. double.TryParse reads with the current
        /// culture.
        /// </summary>
        public ICommand UpdateCurrentTimeCommand
        {
            get
            {
                _updateCurrentTimeCommand = _updateCurrentTimeCommand ?? _commandFactory.Create(s => OnUpdateCurrentTimeCommandAsync(s));
                return _updateCurrentTimeCommand;
            }
        }


        private async void OnUpdateCurrentTimeCommandAsync(object s)
        {
            double timeOffset;
            if (s is string ss && double.TryParse(ss, out timeOffset))
                await UpdateCurrentTime(timeOffset);
        }

        /// <summary>
        /// Relative seek for every angle from one CurrentTimes snapshot: with {A: 30, B: 32} and
        /// offset 5, A goes to 35 and B to 37. Unlike the slider, IgnoreIfSeeking is false, so each
        /// step is applied even during a seek.
        /// </summary>
        public async Task UpdateCurrentTime(double timeOffset)
        {
            IsInRowContext = false;
            OnUpdateForwardPlaybackEndTime?.Execute(null);
            var currentTimes = CurrentTimes();
            var dict = new Dictionary<string, SeekParams>();
            foreach (var key in currentTimes.Keys)
            {
                dict[key] = new SeekParams {Time = currentTimes[key] + timeOffset, IgnoreIfSeeking = false};
            }

            await SeekToTimesCommand?.ExecuteAsync(dict);
        }

        /// <summary>
        /// A null item maps to FP.UnknownId, so callers always get an int.
        /// </summary>
        public int GetQualityLevelValue(VideoQualityLevelListItem item)
        {
            var result = FP.UnknownId;
            if (item != null)
                result = item.Value;
            return result;
        }

        public ICommand OnQualityChangedCommand { get; set; }

        /// <summary>
        /// Unlike NextItem, supplied whole by the owner and raises a notification when replaced.
        /// </summary>
        public ICommand PreviousItem
        {
            get
            {
                return _previousItem;
            }
            set
            {
                _previousItem = value;
                OnPropertyChanged(nameof(PreviousItem));
            }
        }

        public ICommand OnGoToNextItemCommand { get; set; }

        public ICommand OnPlayerItemDidReachEnd { get; set; }

        ICommand _playerItemDidReachEndCommand;
        private ICommand _previousItem;
        /// <summary>
        /// Forwards end-of-item to the owner; nothing here changes IsPlaying.
        /// </summary>
        public ICommand PlayerItemDidReachEndCommand
        {
            get
            {
                _playerItemDidReachEndCommand = _playerItemDidReachEndCommand ?? _commandFactory.Create(s => OnPlayerItemDidReachEnd?.Execute(null));
                return _playerItemDidReachEndCommand;
            }
        }

        ICommand _showRateOptions;
        /// <summary>
        /// Offers slow and fast entries only when the matching Can… flag is set, and the default
        /// entry always. The returned text, including the result of a cancel, goes straight to
        /// PlaybackRateOptions.GetRate, and the value it gives becomes Rate.
        /// </summary>
        public ICommand ShowRateOptions
        {
            get
            {
                _showRateOptions = _showRateOptions ?? _commandFactory.Create(async s =>
                {
                    var options = new List<string>();
                    if (CanPlaySlowForward)
                        options.Add("Slow (x0.5)");
                    options.Add("Default (x1)");
                    if (CanPlayFastForward)
                    {
                        options.Add("Fast (x1.5)");
                        options.Add("Fast (x2)");
                    }
                    Rate = PlaybackRateOptions.GetRate(await NavigationManager.GetDialog().DisplayActionSheet("Playback Rate", _amsStrings.Cancel, null, options.ToArray()));
                });
                return _showRateOptions;
            }
        }
    }
}
