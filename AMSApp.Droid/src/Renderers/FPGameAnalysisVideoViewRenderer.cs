/*
 * Connects a cross-platform FPVideoView to a native GameAnalysisVideoRendererView on Android. On
 * first attach it creates the native view, replaces the element's command and delegate members
 * with closures over that view, and subscribes to its events. It may then load offline media
 * assets before applying the initial source. Native events flow back as element property updates
 * and command calls, most followed by Update, which copies the rate and playback-speed support
 * onto the element. Source, rate and volume changes flow from element to control, and Dispose
 * unhooks the handlers attached on attach.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using AMSApp.Droid.Helpers;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    public class FPGameAnalysisVideoViewRenderer : ViewRenderer<FPVideoView, GameAnalysisVideoRendererView>
    {
        /// <summary>
        /// Set only on the disposing path; once true, element property changes are ignored, because
        /// the native control may already be cleaned up.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// True while a seek is being awaited, so time-observer ticks raised mid-seek do not run
        /// TimeUpdateCommand with intermediate positions.
        /// </summary>
        private bool _ignoreTimeChange;

        /// <summary>
        /// Resolved once per renderer and used only to decide whether offline video assets can be
        /// loaded.
        /// </summary>
        private IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();

        public FPGameAnalysisVideoViewRenderer(Context context)
            : base(context)
        {
            // Turns off the base renderer's automatic packaging of child element renderers.
            AutoPackage = false;
        }

        /// <summary>
        /// async void, so the awaited SetSrc can finish after this handler has returned to the
        /// caller.
        /// </summary>
        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_isDisposed)
            {
                base.OnElementPropertyChanged(sender, e);

                if (e.PropertyName == FPVideoView.SourceProperty.PropertyName)
                {
                    await Control.SetSrc(Element.Source);
                }
                else if (e.PropertyName == FPVideoView.RateProperty.PropertyName)
                {
                    UpdateRate();
                }
                else if (e.PropertyName == FPVideoView.VolumeProperty.PropertyName)
                {
                    UpdateVolume();
                }
            }
        }

        private void UpdateVolume()
        {
            Control.Volume = Element.Volume;
        }

        private void UpdateRate()
        {
            Control.Rate = Element.Rate;
        }

        public async Task Seek(SeekParams seekParams)
        {
            // The flag is cleared only after the native seek completes, covering every time
            // callback raised in between.
            _ignoreTimeChange = true;
            await Control.Seek(seekParams.Time, seekParams.IgnoreIfSeeking);
            _ignoreTimeChange = false;
        }

        protected override async void OnElementChanged(ElementChangedEventArgs<FPVideoView> e)
        {
            base.OnElementChanged(e);

            // Setup runs once, when there is an element but no native control yet; a later element
            // swap reuses the existing control and does not rewire the commands.
            if (Control == null && Element != null)
            {
                SetNativeControl(new GameAnalysisVideoRendererView(Context, Element));

                //We need to update some of the methods with ones specific to this rendered instance.
                Element.PlayCommand = new Command(o => Control.Play());
                Element.PauseCommand = new Command(o => Control.Pause());
                // The command parameter is cast to SeekParams, so any other parameter type throws
                // InvalidCastException.
                Element.SeekCommand = new AsyncCommand(o => Seek((SeekParams)o));
                Element.SetSourceCommand = new AsyncCommand<VideoSource, bool>(o => Control.SetSrc(o));
                Element.GetSource = () => Control.GetSrc();
                Element.GetBuffer = () => Control.GetBuffer();
                // Reads the native position on every call rather than caching it.
                Element.CurrentTime = () => Control.CurrentTime;
                Element.SetForwardPlaybackEndTimeCommand = new Command<double>(o => Control.SetForwardPlaybackEndTime(o));

                Control.OnProgressChanged += Player_OnProgressChanged;
                Control.Playing += Player_Playing;
                // Paused reuses the Playing handler because both just copy Control.IsPlaying to
                // the element.
                Control.Paused += Player_Playing;
                Control.TimeObserver += Player_TimeObserver;
                Control.OnDurationChanged += Player_OnDurationChanged;
                Control.Loading += Player_Loading;
                Control.LoadingComplete += Player_LoadingComplete;
                // Native errors are routed to the element's own ErrorCommand instance, not a
                // wrapper.
                Control.ErrorCommand = Element.ErrorCommand;
                Control.ReachedEnd += Control_ReachedEnd;
                // Offline assets are loaded only when the platform supports offline video and the
                // access request then succeeds.
                var offlineAccessAuthourised = _platformApp.SupportsOfflineVideo;
                if (offlineAccessAuthourised)
                {
                  offlineAccessAuthourised = await _platformApp.RequestManageVideoAccess();
                }

                if (offlineAccessAuthourised)
                {
                    var downloader = new MediaService();
                    var assets = downloader.GetMediaAssets();
                    // Assets are keyed by file name without extension; names that collide, such as
                    // clip.mp4 and clip.mov both giving clip, keep only the first of the group, so
                    // ToDictionary never meets a duplicate key.
                    Control.Assets = assets.GroupBy(x => Path.GetFileNameWithoutExtension(x.Name)).Select(x => x.First()).ToDictionary(x => Path.GetFileNameWithoutExtension(x.Name));
                }

                // The initial source is applied last, after handlers and assets are in place, so
                // any events it raises reach the handlers above.
                if (Element.Source != null)
                {
                    await Control.SetSrc(Element.Source);
                }
            }
        }

        /// <summary>
        /// Runs after most native events; all four speed flags take the same value from one static
        /// capability check.
        /// </summary>
        private void Update()
        {
            Element.Rate = Control.Rate;

            var ssupportRateControl = GameAnalysisVideoRendererView.SupportsPlaybackParams();

            Element.CanPlayFastForward = ssupportRateControl;
            Element.CanPlayFastReverse = ssupportRateControl;
            Element.CanPlaySlowForward = ssupportRateControl;
            Element.CanPlaySlowReverse = ssupportRateControl;
        }

        private void Control_ReachedEnd(object sender, System.EventArgs e)
        {
            Element.PlayerItemDidReachEndCommand.Execute(null);
            Update();
        }

        private void Player_OnProgressChanged(object sender, TypedEventArgs<double> e)
        {
            // Only this handler checks Control and Element for null before using them.
            if (Control != null && Element != null)
            {
                Element.Progress = e.Item;
                Update();
            }
        }

        private void Player_LoadingComplete(object sender, TypedEventArgs<VideoSource> e)
        {
            Element.IsLoading = false;
            // IsLoading is cleared either way, but Update runs only when a load-complete command
            // is set.
            if (Element.LoadCompleteCommand != null)
            {
                Element.LoadCompleteCommand.Execute(e.Item);
                Update();
            }
        }

        private void Player_Loading(object sender, EventArgs e)
        {
            Element.IsLoading = true;
            Update();
        }

        private void Player_OnDurationChanged(object sender, System.EventArgs e)
        {
            double duration = Control.Duration;
            // Keeps Element.Duration from ever being 0: a native duration of 0 becomes 1, any
            // other value passes through unchanged.
            duration = duration == 0 ? 1 : duration;
            Element.Duration = duration;
            Element.VideoWidth = Control.VideoWidth;
            Element.VideoHeight = Control.VideoHeight;
            Update();
        }

        private void Player_TimeObserver(object sender, System.EventArgs e)
        {
            if (!_ignoreTimeChange)
            {
              Element.TimeUpdateCommand.Execute(Control.CurrentTime);
            }
            Update();
        }

        private void Player_Playing(object sender, EventArgs e)
        {
            Element.IsPlaying = Control.IsPlaying;
            Update();
        }

        protected override void Dispose(bool disposing)
        {
            // The control is cleaned up and unhooked on both disposing and finalizer paths; only
            // the disposed flag depends on disposing. The base removes and disposes the control.
            if (Control != null)
            {
                Control.CleanUp();
                Control.ErrorCommand = null;
                Control.OnProgressChanged -= Player_OnProgressChanged;
                Control.Playing -= Player_Playing;
                Control.Paused -= Player_Playing;
                Control.TimeObserver -= Player_TimeObserver;
                Control.OnDurationChanged -= Player_OnDurationChanged;
                Control.Loading -= Player_Loading;
                Control.LoadingComplete -= Player_LoadingComplete;
                Control.ReachedEnd -= Control_ReachedEnd;
            }

            if (disposing)
            {
                // The flag is set only when disposing is true, so a finalizer-path dispose does
                // not block later property handling.
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
