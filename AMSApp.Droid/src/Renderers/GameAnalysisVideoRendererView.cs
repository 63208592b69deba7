/*
 * Wraps an Android video view inside a relative layout that holds a black placeholder view and the
 * video view, and exposes play, pause, seek, speed, source loading and buffering to the Forms
 * video element it was built with. Loading goes through SetSrc, which hands a URI to the video
 * view and completes its task when OnPrepared stores the prepared MediaPlayer and raises
 * OnDurationChanged. A playback error instead runs the pending failure action and rebuilds the
 * video view. A one-second timer, posted onto the main thread, raises TimeObserver, reports
 * reaching the forward end time and brings the video view in line with the requested IsPlaying
 * flag. The stored MediaPlayer is shared by the seek, speed, video size and layout code and is
 * null until a source is prepared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.Widget;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Timer = System.Timers.Timer;
using View = Android.Views.View;
using FenlaNor.AMS.Xamarin.Android;
using Android.Graphics;
using AMSApp.Helpers;
using AMSApp.Droid.Helpers;

namespace AMSApp.Droid.Renderers
{
    /// <summary>
    /// This Views handles most of our Video related logic
    /// </summary>
    public class  GameAnalysisVideoRendererView : Android.Widget.RelativeLayout, MediaPlayer.IOnPreparedListener
    {
        public delegate void DidReachEndEventHandler(object sender, EventArgs e);

        public delegate void DurationChangedEventHandler(object sender, EventArgs e);

        public delegate void FailEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Carries the source that finished loading; the error path passes null here.
        /// </summary>
        public delegate void LoadingCompleteEventHandler(object sender, TypedEventArgs<VideoSource> e);

        public delegate void LoadingEventHandler(object sender, EventArgs e);

        public delegate void PauseEventHandler(object sender, EventArgs e);

        public delegate void PlayEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Carries the buffered fraction from 0 to 1, not a time.
        /// </summary>
        public delegate void ProgressChangedEventHandler(object sender, TypedEventArgs<double> e);

        public delegate void TimeObserverEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Maps file names without extension to media assets; FileVideoSource loads look up their
        /// path here, so a file source whose name has no entry yields an empty URI and fails to
        /// load.
        /// </summary>
        public Dictionary<string, MediaAsset> Assets = new Dictionary<string, MediaAsset>();
        /// <summary>
        /// Resolved once per instance and used only to post timer work onto the main thread.
        /// </summary>
        private readonly IFPDevice _device = Resolver.Resolve<IFPDevice>();

        private AndroidFPVideoView _control;
        private const int _hidden = 0;
        // Used to create the blank view rather than hiding / showing video to fix audio being garbled
        private const int _visible = 1;
        private const int _delayMillis = 1000;
        private const int _bufferSecs = 2;
        private View _blankView;
        /// <summary>
        /// Buffered fraction from 0 to 1: set to 1 for file sources and 0 for streams after a load
        /// or seek, and to Percent/100 by buffering updates; GetBuffer multiplies it by Duration.
        /// </summary>
        private double _buffered;

        /// <summary>
        /// Forward end time in seconds; positive infinity means no limit, and every Seek resets it
        /// to that.
        /// </summary>
        private double _endTime = double.PositiveInfinity;

        /// <summary>
        /// True from a SeekTo call until its SeekComplete handler runs; lets Seek drop overlapping
        /// requests.
        /// </summary>
        private bool _isSeeking;

        private Timer _mainTimer;

        /// <summary>
        /// Source of the last successful new load; cleared when SetSrc gets a source with no usable
        /// URI.
        /// </summary>
        private VideoSource _currentSource;
        /// <summary>
        /// Player handed to OnPrepared; null before preparation, after a new URI is set, after an
        /// error and after CleanUp.
        /// </summary>
        private MediaPlayer _mediaPlayer;
        /// <summary>
        /// Requested playback speed, kept while paused and applied on the next Play.
        /// </summary>
        private double _selectedRate = 1.0;
        /// <summary>
        /// Fails the task of a load in progress; the error handler takes it, clears it and runs it.
        /// </summary>
        private Action _failPendingLoad;

        private FPVideoView _videoView;

        /// <summary>
        /// Set by CleanUp; the timer callback checks it before touching the view.
        /// </summary>
        public bool _isDisposed = false;

        public event PauseEventHandler Paused;

        public event DurationChangedEventHandler OnDurationChanged;

        public event PlayEventHandler Playing;

        public event ProgressChangedEventHandler OnProgressChanged;

        public event TimeObserverEventHandler TimeObserver;

        public event LoadingEventHandler Loading;

        public event LoadingCompleteEventHandler LoadingComplete;

        /// <summary>
        /// Executed with a VideoError whose message names the MediaError kind when the video view
        /// reports an error.
        /// </summary>
        public IAsyncCommand<VideoError> ErrorCommand { get; set; }

        public event DidReachEndEventHandler ReachedEnd;


        /// <summary>
        /// Result of mapping a Forms VideoSource to a URI string plus whether it is a local file.
        /// </summary>
        public class DroidVideoSource
        {
            public string Uri { get; set; }
            public bool IsFile { get; set; }
        }

        /// <summary>
        /// Sets the black background and placeholder, creates the video view with no media
        /// controller and this class as its prepared listener, starts the one-second timer, then
        /// adds the placeholder before the video view so the video draws on top.
        /// </summary>
        public GameAnalysisVideoRendererView(Context context, FPVideoView videoView) : base(context)
        {
            _videoView = videoView;

            AndroidRendererHelper.SetBackgroundColor(this, Android.Graphics.Color.Black);

            _blankView = new View(Context);
            AndroidRendererHelper.SetBackgroundColor(_blankView, Android.Graphics.Color.Black);

            _control = new AndroidFPVideoView(Context);
            _control.SetMediaController(null);
            _control.Error += _control_Error;
            _control.SetOnPreparedListener(this);

            _mainTimer = new Timer();
            _mainTimer.Interval = 1000;
            _mainTimer.Elapsed += _mainTimer_Elapsed;
            _mainTimer.Start();

            AddView(_blankView);
            AddView(_control);
        }

        /// <summary>
        /// Time in seconds; each timer tick at or past it raises ReachedEnd until a Seek resets it.
        /// </summary>
        public void SetForwardPlaybackEndTime(double time)
        {
            _endTime = time;
        }

        /// <summary>
        /// Maps the MediaPlayer error kind to a short text; kinds outside the listed ones give an
        /// empty string.
        /// </summary>
        private static string GetErrorDetail(MediaError value)
        {
            string error = string.Empty;

            switch (value)
            {
                case MediaError.Unsupported:
                    error = "Unsupported";
                    break;
                case MediaError.Malformed:
                    error = "Malformed";
                    break;
                case MediaError.Io:
                    error = "IO";
                    break;
                case MediaError.TimedOut:
                    error = "Timed out";
                    break;
                case MediaError.Unknown:
                    error = "Unknown";
                    break;
                case MediaError.ServerDied:
                    error = "Server died";
                    break;
                case MediaError.NotValidForProgressivePlayback:
                    error = "Not valid for progressive playback";
                    break;
                default:
                    break;
            }

            return error;
        }

        /// <summary>
        /// Resets loading and playing state, fails any pending load, reports a completed load with
        /// a null source, runs ErrorCommand, then replaces the failed video view with a fresh one
        /// wired the same way.
        /// </summary>
        private async void _control_Error(object sender, MediaPlayer.ErrorEventArgs e)
        {
            IsLoading = false;
            IsPlaying = false;
            PauseIfPossible();

            // Copied and cleared before invoking so the failure action of one load runs only once.
            var failPendingLoad = _failPendingLoad;
            _failPendingLoad = null;
            failPendingLoad?.Invoke();

            if (LoadingComplete != null)
                LoadingComplete(this, new TypedEventArgs<VideoSource>(null));

            if (ErrorCommand != null)
            {
                var error = new VideoError() { Message = GetErrorDetail(e.What) };
                await ErrorCommand.ExecuteAsync(error);
            }

            if (_control != null)
            {
                _control.Error -= _control_Error;
                _control.RemoveFromParent();
                _control.Dispose();

                // Cleared so seek, speed and size code stop using the player of the discarded view
                // until OnPrepared supplies a new one.
                _mediaPlayer = null;

                // The new view gets the same error and prepared wiring as in the constructor and
                // is added last so it sits above the placeholder.
                _control = new AndroidFPVideoView(Context);
                _control.SetMediaController(null);
                _control.Error += _control_Error;
                _control.SetOnPreparedListener(this);
                AddView(_control);
            }
        }

        /// <summary>
        /// This timer is used to deal with lack of events on seek backwards, so that we pause
        /// after we reach the endTime
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void _mainTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the work is posted to
            // the main thread; the disposed check runs inside the posted action because CleanUp
            // may happen between the tick and its execution.
            _device.BeginInvokeOnMainThread(() =>
            {
                if (!_isDisposed)
                {
                    if (TimeObserver != null)
                    {
                        TimeObserver(this, new EventArgs());
                    }

                    if (!double.IsInfinity(_endTime))
                    {
                        // Both sides are in seconds: with an end time of 12.5, a position of 12.6
                        // raises ReachedEnd on this tick and again on each later tick while it
                        // stays past.
                        if (CurrentTime >= TimeSpan.FromSeconds(_endTime).TotalSeconds)
                        {
                            DidReachEndTime();
                        }
                    }

                    // The IsPlaying flag is reconciled with the video view only once a player is
                    // prepared.
                    if (_mediaPlayer != null)
                    {
                        if (IsPlaying && !_control.IsPlaying)
                        {
                            // if ReadyToPlay
                            // needed to sync the initial state of the renderer to the player element
                            if (this.IsReadyCanPlay())
                            {
                                this.Play();
                            }
                            // otherwise this player is not ready to play
                        }
                        else if (!IsPlaying && _control.IsPlaying)
                        {
                            // Brings the video view in line when it plays although IsPlaying is
                            // false; this path also raises Paused.
                            Pause();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// A positive duration in seconds is the readiness test used by Play and the timer.
        /// </summary>
        public bool IsReadyCanPlay()
        {
            return Duration > 0;
        }

        private void DidReachEndTime()
        {
            if (ReachedEnd != null)
                ReachedEnd(this, new EventArgs());
        }

        /// <summary>
        /// Lets the base class lay out children first, then replaces the video view's frame with
        /// one fitted to the video's aspect ratio.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            var width = right - left;
            var height = bottom - top;

            ApplyLayout(width, height);
        }

        /// <summary>
        /// Letterboxes the video view: a video wider than the view fills the width and is centred
        /// vertically, otherwise it fills the height and is centred horizontally. For example a
        /// 1920x1080 video in a 1000x1000 view gives ratio 1.78, scaled height 562 and a top offset
        /// of 219.
        /// </summary>
        private void ApplyLayout(int width, int height)
        {
            if ((VideoWidth > 0) && (VideoHeight > 0))
            {
                // Both sizes are doubles, so this division keeps the fraction.
                var videoAspectRatio = VideoWidth / VideoHeight;
                var viewAspectRatio = (double)width / height;

                if (videoAspectRatio > viewAspectRatio)
                {
                    var scaledHeight = (int)(width / videoAspectRatio);
                    var marginHeight = (height - scaledHeight) / 2;
                    _control.Layout(0, marginHeight, width, marginHeight + scaledHeight);
                }
                else
                {
                    var scaledWidth = (int)(height * videoAspectRatio);
                    var marginWidth = (width - scaledWidth) / 2;
                    _control.Layout(marginWidth, 0, marginWidth + scaledWidth, height);
                }
            }
            else
            {
                // Without a known video size the video view fills the whole area, but only on the
                // first such layout; later calls leave its frame alone.
                if (!_initialized)
                {
                    _initialized = true;
                    _control.Layout(0, 0, width, height);
                }
            }
        }

        /// <summary>
        /// Sets layout parameters with the same letterbox calculation as ApplyLayout but from the
        /// current Width and Height, and raises the minimum height or width to the scaled size;
        /// OnPrepared calls it before ApplyLayout.
        /// </summary>
        protected virtual void UpdateLayoutParameters()
        {
            var control = _control;

            if (control == null)
            {
                return;
            }

            // With no video size the video view simply takes the full current size.
            if ((VideoWidth == 0.0) || (VideoHeight == 0.0))
            {
                control.LayoutParameters = new LayoutParams(Width, Height);
                return;
            }

            var videoAspectRatio = VideoWidth / (float)(VideoHeight);
            var viewAspectRatio = ((float)Width / Height);

            if (videoAspectRatio > viewAspectRatio)
            {
                var scaledHeight = (int)(Width / videoAspectRatio);
                SetMinimumHeight(scaledHeight);
                var marginHeight = (Height - scaledHeight) / 2;

                control.LayoutParameters = new LayoutParams(Width, scaledHeight)
                {
                    LeftMargin = 0,
                    RightMargin = 0,
                    TopMargin = marginHeight,
                    BottomMargin = marginHeight
                };
                return;
            }

            // Example: a 720x1280 portrait video in a 1000x600 view has ratio 0.5625, so the
            // scaled width is 337 and each side margin 331.
            var scaledWidth = (int)(Height * videoAspectRatio);
            SetMinimumWidth(scaledWidth);
            var marginWidth = (Width - scaledWidth) / 2;

            control.LayoutParameters = new LayoutParams(scaledWidth, Height)
            {
                LeftMargin = marginWidth,
                RightMargin = marginWidth,
                TopMargin = 0,
                BottomMargin = 0
            };
        }

        /// <summary>
        /// Records the request and raises Playing even when the player cannot start yet; the timer
        /// starts it later once loading is over and a duration exists.
        /// </summary>
        public void Play()
        {
            IsPlaying = true;

            if (Playing != null)
                Playing(this, new EventArgs());

            if (!IsLoading && IsReadyCanPlay())
            {
                _control.Start();
                // Speed is reapplied on each start so a rate chosen while paused takes effect.
                UpdateRate();
            }
        }

        /// <summary>
        /// Converts the video view's millisecond position to seconds, e.g. 12500 gives 12.5.
        /// </summary>
        public double CurrentTime
        {
            get
            {
                return (double)_control.CurrentPosition / 1000;
            }
        }

        /// <summary>
        /// Seconds from the video view's milliseconds; IsReadyCanPlay and GetBuffer treat it as
        /// known only when positive.
        /// </summary>
        public double Duration
        {
            get
            {
                return (double)_control.Duration / (double)1000;
            }
        }

        /// <summary>
        /// Pixel width of the prepared video, or -1 without a live player; ApplyLayout treats
        /// anything not above zero as unknown.
        /// </summary>
        public double VideoWidth
        {
            get
            {
                if (_mediaPlayer == null || _mediaPlayer.IsDisposed())
                {
                    return -1;
                }
                else
                {
                    return _mediaPlayer.VideoWidth;
                }
            }
        }

        public double VideoHeight
        {
            get
            {
                if (_mediaPlayer == null || _mediaPlayer.IsDisposed())
                {
                    return -1;
                }
                else
                {
                    return _mediaPlayer.VideoHeight;
                }
            }
        }

        public bool IsLoading { get; set; }

        /// <summary>
        /// Seeks to a time in seconds and returns a task that completes when the player reports
        /// SeekComplete, or at once when no player is prepared; with ignoreIfSeeking the call is
        /// dropped while an earlier seek is pending.
        /// </summary>
        public Task Seek(double time, bool ignoreIfSeeking)
        {
            if (ignoreIfSeeking && _isSeeking)
            {
                return Task.FromResult(false);
            }

            var seekTask = new TaskCompletionSource<object>();

            EventHandler handler = null;
            // Removes itself, resets the buffered fraction as after a fresh load, reports it and
            // completes the task.
            handler = (s, e) =>
            {
                if (_mediaPlayer != null)
                {
                    _mediaPlayer.SeekComplete -= handler;
                }

                _isSeeking = false;

                if (_control.SourceIsFile)
                {
                    _buffered = 1;
                }
                else
                {
                    _buffered = 0;
                }

                if (OnProgressChanged != null)
                    OnProgressChanged(this, new TypedEventArgs<double>(_buffered));

                // A finished seek pauses the video view when it can; if IsPlaying is still true
                // the timer restarts it on its next tick.
                PauseIfPossible();

                seekTask.TrySetResult(null);
            };

            if (_mediaPlayer != null && _control != null)
            {
                _mediaPlayer.SeekComplete += handler;
                _isSeeking = true;
                // Seconds become milliseconds, e.g. 3.25 gives 3250, and Closest seeks to the
                // nearest frame rather than a sync frame.
                _mediaPlayer.SeekTo((long)(time * 1000), MediaPlayerSeekMode.Closest);
            }
            else
            {
                seekTask.TrySetResult(null);
            }

            // The forward end time is dropped on every seek, so callers set it again after
            // seeking.
            _endTime = double.PositiveInfinity;

            return seekTask.Task;
        }

        /// <summary>
        /// Stops and disposes the timer, pauses the video and drops the player reference; the
        /// disposed flag stops timer work already posted to the main thread.
        /// </summary>
        public void CleanUp()
        {
            _isDisposed = true;

            if (_mainTimer != null)
            {
                _mainTimer.Stop();
                _mainTimer.Elapsed -= _mainTimer_Elapsed;
                _mainTimer.Dispose();
                _mainTimer = null;
            }

            if (_control != null)
            {
                _control.Pause();
            }
            
            if (_mediaPlayer != null)
            {
                _mediaPlayer = null;
            }

        }

        /// <summary>
        /// A new speed takes effect at once only while the video view is playing; otherwise Play
        /// applies it.
        /// </summary>
        public double Rate
        {
            get
            {
                return _selectedRate;
            }
            set
            {
                _selectedRate = value;

                if (_control.IsPlaying)
                    UpdateRate();
            }
        }

        /// <summary>
        /// Volume is held by the Forms element; this view only forwards it.
        /// </summary>
        public double Volume
        {
            get
            {
                return _videoView.Volume;
            }
            set
            {
                _videoView.Volume = value;
            }
        }

        /// <summary>
        /// Applies the selected speed through PlaybackParams when the API level allows it and a
        /// player is prepared; otherwise nothing changes.
        /// </summary>
        private void UpdateRate()
        {
            if (SupportsPlaybackParams())
            {
                if (_mediaPlayer != null)
                {
                    PlaybackParams playbackParams = new PlaybackParams();
                    playbackParams.SetSpeed((float)Convert.ToSingle(_selectedRate));
                    _mediaPlayer.PlaybackParams = playbackParams;
                }
            }
        }

        public static bool SupportsPlaybackParams()
        {
            // PlaybackParams exist from Android API level 23.
            return ((int)Android.OS.Build.VERSION.SdkInt) >= 23;
        }

        public void Pause()
        {
            Pause(true);
        }

        /// <summary>
        /// Clears the play request, raises Paused unless told not to, and pauses the video view if
        /// it can.
        /// </summary>
        public void Pause(bool raiseEvent)
        {
            IsPlaying = false;

            if (raiseEvent && Paused != null)
                Paused(this, new EventArgs());

            PauseIfPossible();
        }

        private void PauseIfPossible()
        {
            if (_control.CanPause())
            {
                _control.Pause();
            }
        }

        public bool IsPlaying { get; set; }

        /// <summary>
        /// Routes to Play or Pause, so both paths raise their events.
        /// </summary>
        public void SetIsPlaying(bool play)
        {
            if (play)
            {
                Play();
            }
            else
            {
                Pause();
            }
        }

        /// <summary>
        /// Looks up an asset by file name without extension, e.g. a File of clips/match.mp4 uses
        /// key match; returns an empty string when the map, the source or the key is missing.
        /// </summary>
        public static string GetSrc(FileVideoSource source, Dictionary<string, MediaAsset> allVideoAssets)
        {
            string filePath = string.Empty;

            if (allVideoAssets != null && source != null)
            {
                var lookupFile = System.IO.Path.GetFileNameWithoutExtension(source.File);
                MediaAsset mediaAsset;
                if (allVideoAssets.TryGetValue(lookupFile, out mediaAsset))
                    filePath = mediaAsset.Path;
            }

            return filePath;
        }

        public VideoSource GetSrc()
        {
            return _currentSource;
        }

        /// <summary>
        /// Returns a task that resolves true when loaded and false otherwise: a source without URI
        /// ends at once with false, the URI already set resolves true without reloading, and a new
        /// URI shows the placeholder and waits for OnPrepared to raise OnDurationChanged or for an
        /// error to run _failPendingLoad.
        /// </summary>
        public Task<bool> SetSrc(VideoSource source)
        {
            var loadTask = new TaskCompletionSource<bool>();

            IsLoading = true;

            if (Loading != null)
            {
                Loading(this, new EventArgs());
            }

            DurationChangedEventHandler handler = null;
            // Runs once when the prepared player reports its duration: it detaches itself, ends
            // loading, sets the buffered fraction, hides the placeholder and requests layout
            // before recording the source.
            handler = (s, e) =>
            {
                OnDurationChanged -= handler;

                IsLoading = false;

                if (LoadingComplete != null)
                {
                    LoadingComplete(this, new TypedEventArgs<VideoSource>(_videoView.Source));
                }

                if (_control.SourceIsFile)
                {
                    _buffered = 1;
                }
                else
                {
                    _buffered = 0;
                }

                if (OnProgressChanged != null)
                    OnProgressChanged(this, new TypedEventArgs<double>(_buffered));

                _blankView.Visibility = Android.Views.ViewStates.Gone;

                RequestLayout();
                _currentSource = source;
                loadTask.TrySetResult(true);
            };

            var uri = GetUriFromSource(source, Assets);
            // Covers source types other than URI and file as well as file sources whose asset is
            // not found.
            if (string.IsNullOrEmpty(uri?.Uri))
            {
                if(LoadingComplete != null)
                {
                    LoadingComplete(this, new TypedEventArgs<VideoSource>(_videoView.Source));
                }

                PauseIfPossible();

                IsLoading = false;

                _currentSource = null;

                loadTask.TrySetResult(false);
            } 
            else
            {
                // Only a URI differing from the one on the video view triggers a reload.
                if (_control.Uri == null || _control.Uri.Path != uri.Uri)
                {
                    // Cleared so size, seek and speed code ignore the old player until OnPrepared
                    // stores the new one.
                    _mediaPlayer = null;

                    OnDurationChanged += handler;
                    // Lets the error handler fail this load's task and detach its duration
                    // handler.
                    _failPendingLoad = () =>
                    {
                        OnDurationChanged -= handler;
                        loadTask.TrySetResult(false);
                    };
                    _blankView.Visibility = Android.Views.ViewStates.Visible;
                    _control.SetVideoURI(Android.Net.Uri.Parse(uri.Uri), uri.IsFile);
                }
                else
                {
                    if (LoadingComplete != null)
                    {
                        LoadingComplete(this, new TypedEventArgs<VideoSource>(_videoView.Source));
                    }

                    IsLoading = false;

                    loadTask.TrySetResult(true);
                }
            }

            return loadTask.Task;
        }

        /// <summary>
        /// Turns a UriVideoSource into its URI text and a FileVideoSource into the asset path from
        /// GetSrc; any other source type gives null.
        /// </summary>
        public static DroidVideoSource GetUriFromSource(VideoSource source, Dictionary<string, MediaAsset> assets)
        {
            DroidVideoSource result = null;

            if (source is UriVideoSource)
            {
                result = new DroidVideoSource();
                result.Uri = ((UriVideoSource)source).Uri.ToString();
                result.IsFile = false;
            }
            else if (source is FileVideoSource)
            {
                result = new DroidVideoSource();
                result.Uri = GetSrc((FileVideoSource)source, assets);
                result.IsFile = true;
            }

            return result;
        }

        /// <summary>
        /// Guards the one-time full-size layout in ApplyLayout.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Called by the video view once its player is prepared: stores the player, keeps the
        /// screen on while playing, wires completion and buffering handlers, raises
        /// OnDurationChanged, which completes a pending SetSrc, then lays out for the video size.
        /// </summary>
        public void OnPrepared(MediaPlayer mp)
        {
            _mediaPlayer = mp;
            _mediaPlayer.SetScreenOnWhilePlaying(true);
            // Removing before adding keeps a single subscription if the same player is prepared
            // again.
            _mediaPlayer.Completion -= _mediaPlayer_Completion;
            _mediaPlayer.Completion += _mediaPlayer_Completion;
            _mediaPlayer.BufferingUpdate -= Mp_BufferingUpdate;
            _mediaPlayer.BufferingUpdate += Mp_BufferingUpdate;

            if (OnDurationChanged != null)
                OnDurationChanged(this, new EventArgs());

            UpdateLayoutParameters();
            ApplyLayout(Width, Height);
        }

        /// <summary>
        /// Returns one range from zero to the buffered fraction times the duration, e.g. 0.4 of 120
        /// seconds gives 0 to 48, or an empty list while the duration is not positive.
        /// </summary>
        public List<TimeRange> GetBuffer()
        {
            var result = new List<TimeRange>();

            if (_control.Duration > 0)
                result.Add(new TimeRange { Start = 0, End = _buffered * Duration });

            return result;
        }

        /// <summary>
        /// The natural end of the media raises the same ReachedEnd event as the forward end time.
        /// </summary>
        private void _mediaPlayer_Completion(object sender, EventArgs e)
        {
            // Concerned End Video
            DidReachEndTime();
        }

        /// <summary>
        /// Percent arrives as 0 to 100 and is stored as a fraction, e.g. 35 becomes 0.35.
        /// </summary>
        private void Mp_BufferingUpdate(object sender, MediaPlayer.BufferingUpdateEventArgs e)
        {
            _buffered = (double)e.Percent / 100;
            if (OnProgressChanged != null)
                OnProgressChanged(this, new TypedEventArgs<double>(_buffered));
        }

    }

}
