using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.Helpers;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// MediaElement that exposes play, pause, its sources, a seek and an end time as bindable commands, so a bound view model can
    /// drive playback, and runs its end handling and hands it its playing state.
    /// </summary>
    public class CustomMediaElementXamarin : MediaElement
    {
        public static readonly BindableProperty PosterImageProperty = BindableProperty.CreateAttached(nameof(PosterImage), typeof(ImageSource), typeof(CustomMediaElementXamarin), default(string));
        public ImageSource PosterImage
        {
            get => (ImageSource)GetValue(PosterImageProperty);
            set => SetValue(PosterImageProperty, value);
        }

        public static readonly BindableProperty ParentViewProperty =
            BindableProperty.CreateAttached("ParentView", typeof(VisualElement), typeof(CustomMediaElementXamarin), null);
        public VisualElement ParentView
        {
            get => (VisualElement)GetValue(ParentViewProperty);
            set => SetValue(ParentViewProperty, value);
        }

        System.DateTime _start;
        /// <summary>
        /// TwoWay because the element creates the command itself and writes it back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty PlayCommandProperty =
            BindableProperty.Create("PlayCommand", typeof(System.Windows.Input.ICommand), typeof(CustomMediaElementXamarin), default(System.Windows.Input.ICommand), BindingMode.TwoWay);

        public System.Windows.Input.ICommand PlayCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(PlayCommandProperty);
            set => SetValue(PlayCommandProperty, value);
        }

        public static readonly BindableProperty PauseCommandProperty =
            BindableProperty.Create("PauseCommand", typeof(System.Windows.Input.ICommand), typeof(CustomMediaElementXamarin), default(System.Windows.Input.ICommand), BindingMode.TwoWay);

        public System.Windows.Input.ICommand PauseCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(PauseCommandProperty);
            set => SetValue(PauseCommandProperty, value);
        }

        /// <summary>
        /// Run by the platform's player with its position in seconds while it plays.
        /// </summary>
        public static readonly BindableProperty TimeUpdateCommandProperty =
            BindableProperty.Create("TimeUpdateCommand", typeof(System.Windows.Input.ICommand), typeof(CustomMediaElementXamarin), null);

        public System.Windows.Input.ICommand TimeUpdateCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(TimeUpdateCommandProperty);
            set => SetValue(TimeUpdateCommandProperty, value);
        }

        /// <summary>
        /// Both commands are recreated on every binding-context change, so the new context receives
        /// them through the TwoWay bindings.
        /// </summary>
        /// <summary>
        /// Opens the sources of a clip, by angle: one element plays one angle, the first given. True when it opened one.
        /// </summary>
        public static readonly BindableProperty SetSourcesCommandProperty =
            BindableProperty.Create("SetSourcesCommand", typeof(IAsyncCommand<Dictionary<string, VideoSource>, bool>), typeof(CustomMediaElementXamarin), null, BindingMode.TwoWay);

        public IAsyncCommand<Dictionary<string, VideoSource>, bool> SetSourcesCommand
        {
            get => (IAsyncCommand<Dictionary<string, VideoSource>, bool>)GetValue(SetSourcesCommandProperty);
            set => SetValue(SetSourcesCommandProperty, value);
        }

        /// <summary>Moves the angle that the element plays to its time, in seconds.</summary>
        public static readonly BindableProperty SeekToTimesCommandProperty =
            BindableProperty.Create("SeekToTimesCommand", typeof(IAsyncCommand<Dictionary<string, SeekParams>, bool>), typeof(CustomMediaElementXamarin), null, BindingMode.TwoWay);

        public IAsyncCommand<Dictionary<string, SeekParams>, bool> SeekToTimesCommand
        {
            get => (IAsyncCommand<Dictionary<string, SeekParams>, bool>)GetValue(SeekToTimesCommandProperty);
            set => SetValue(SeekToTimesCommandProperty, value);
        }

        /// <summary>Where the played angle stops, in seconds (infinity: it plays on).</summary>
        public static readonly BindableProperty SetForwardPlaybackEndTimesCommandProperty =
            BindableProperty.Create("SetForwardPlaybackEndTimesCommand", typeof(System.Windows.Input.ICommand), typeof(CustomMediaElementXamarin), null, BindingMode.TwoWay);

        public System.Windows.Input.ICommand SetForwardPlaybackEndTimesCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(SetForwardPlaybackEndTimesCommandProperty);
            set => SetValue(SetForwardPlaybackEndTimesCommandProperty, value);
        }

        /// <summary>Run at the played angle's end time, as the platform's player runs it at a clip's end.</summary>
        public static readonly BindableProperty PlayerItemDidReachEndCommandProperty =
            BindableProperty.Create("PlayerItemDidReachEndCommand", typeof(System.Windows.Input.ICommand), typeof(CustomMediaElementXamarin), null);

        public System.Windows.Input.ICommand PlayerItemDidReachEndCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(PlayerItemDidReachEndCommandProperty);
            set => SetValue(PlayerItemDidReachEndCommandProperty, value);
        }

        /// <summary>Whether it plays: set as the platform's player reports playing and paused, so a bound model's state follows it.</summary>
        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create("IsPlaying", typeof(bool), typeof(CustomMediaElementXamarin), false, BindingMode.TwoWay);

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == CurrentStateProperty.PropertyName && (CurrentState == MediaElementState.Playing || CurrentState == MediaElementState.Paused))
                IsPlaying = CurrentState == MediaElementState.Playing;
        }

        string _angle;
        int _endTimesSet;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            UpdatePlayCommand();
            UpdatePauseCommand();
            SetSourcesCommand = new AsyncCommand<Dictionary<string, VideoSource>, bool>(sources =>
            {
                _angle = sources.Keys.FirstOrDefault();
                var source = sources.Values.FirstOrDefault();
                Source = source is FileVideoSource file ? MediaSource.FromFile(file.File) : source is UriVideoSource uri ? MediaSource.FromUri(uri.Uri) : null;
                return Task.FromResult(Source != null);
            });
            SeekToTimesCommand = new AsyncCommand<Dictionary<string, SeekParams>, bool>(times =>
            {
                bool seek = _angle != null && times.ContainsKey(_angle);
                if (seek)
                    Position = System.TimeSpan.FromSeconds(times[_angle].Time);
                return Task.FromResult(seek);
            });
            // As the platform's player does, a time check runs the end handling at the angle's end time; a new end time ends the last check.
            SetForwardPlaybackEndTimesCommand = new Command<Dictionary<string, double>>(ends =>
            {
                int set = ++_endTimesSet;
                if (_angle != null && ends.TryGetValue(_angle, out double end) && !double.IsInfinity(end))
                    Device.StartTimer(System.TimeSpan.FromMilliseconds(100), () =>
                    {
                        if (set != _endTimesSet)
                            return false;
                        if (CurrentState != MediaElementState.Playing || Position.TotalSeconds < end)
                            return true;
                        PlayerItemDidReachEndCommand?.Execute(null);
                        return false;
                    });
            });
        }

        private void UpdatePlayCommand()
        {
            // A fresh Command is assigned each time, so a binding source sees a new instance after
            // each context change.
            PlayCommand = new Command(() =>
            {
                _start = System.DateTime.Now;
                Play();
            });
        }

        private void UpdatePauseCommand()
        {
            PauseCommand = new Command(() =>
            {
                Pause();
            });
        }
    }
}
