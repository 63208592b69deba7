// Stands in for Xamarin.CommunityToolkit.UI.Views.MediaElement (Xamarin.CommunityToolkit). No platform
// player is here, so the element plays nothing on screen; it keeps the player's state as a platform
// player reports it: a new Source opens (MediaOpened), then plays when AutoPlay is set or waits
// stopped; Play and Pause move the state, and Position counts the time played from where it was set (a seek).
// Duration is the opened media's length, which the platform (stubs/AMSApp.Host) gives once it has read the media;
// once it is known, play stops at the media's end as a platform player's does: the time stays there, the state is Stopped.
using System;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class MediaElement : View
    {
        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(MediaElement), Aspect.AspectFit);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(MediaElement), true);

        public static readonly BindableProperty CurrentStateProperty =
            BindableProperty.Create(nameof(CurrentState), typeof(MediaElementState), typeof(MediaElement), MediaElementState.Closed);

        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(TimeSpan?), typeof(MediaElement), null);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(MediaElement), TimeSpan.Zero);

        public static readonly BindableProperty ShowsPlaybackControlsProperty =
            BindableProperty.Create(nameof(ShowsPlaybackControls), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MediaElement)bindable).OnSourceChanged());

        DateTime playingSince;

        public event EventHandler MediaOpened;

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public MediaElementState CurrentState
        {
            get => (MediaElementState)GetValue(CurrentStateProperty);
            private set => SetValue(CurrentStateProperty, value);
        }

        /// <summary>The opened media's length, as the platform's player reports it; null while none is known.</summary>
        public TimeSpan? Duration
        {
            get => (TimeSpan?)GetValue(DurationProperty);
            internal set => SetValue(DurationProperty, value);
        }

        /// <summary>The time reached, as a platform player reports its position when asked; set, the player seeks there.</summary>
        public TimeSpan Position
        {
            get
            {
                TimeSpan played = (TimeSpan)GetValue(PositionProperty) + (CurrentState == MediaElementState.Playing ? DateTime.UtcNow - playingSince : TimeSpan.Zero);
                return played > Duration && Duration > TimeSpan.Zero ? Duration.Value : played;
            }
            set
            {
                playingSince = DateTime.UtcNow;
                SetValue(PositionProperty, value);
            }
        }

        public bool ShowsPlaybackControls
        {
            get => (bool)GetValue(ShowsPlaybackControlsProperty);
            set => SetValue(ShowsPlaybackControlsProperty, value);
        }

        public MediaSource Source
        {
            get => (MediaSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>Starts or resumes playback of an opened source from its position.</summary>
        public void Play()
        {
            if (Source == null || CurrentState == MediaElementState.Playing)
                return;

            // A media played to its end plays again from its start, as a platform player's does.
            if (AtEnd)
                Position = TimeSpan.Zero;
            playingSince = DateTime.UtcNow;
            CurrentState = MediaElementState.Playing;
            Device.StartTimer(TimeSpan.FromMilliseconds(100), StopAtEnd);
        }

        /// <summary>Whether the time has reached the media's end (its length, once known).</summary>
        bool AtEnd => Duration > TimeSpan.Zero && Position >= Duration;

        /// <summary>While it plays, checks for the media's end: there the time stays and the state is Stopped.</summary>
        bool StopAtEnd()
        {
            if (CurrentState != MediaElementState.Playing)
                return false;
            if (!AtEnd)
                return true;
            Position = Duration.Value;
            CurrentState = MediaElementState.Stopped;
            return false;
        }

        /// <summary>Pauses playback; Position then holds the time played so far.</summary>
        public void Pause()
        {
            if (CurrentState != MediaElementState.Playing)
                return;

            TimeSpan played = Position;
            CurrentState = MediaElementState.Paused;
            Position = played;
        }

        void OnSourceChanged()
        {
            Position = TimeSpan.Zero;
            Duration = null;
            if (Source == null)
            {
                CurrentState = MediaElementState.Closed;
                return;
            }

            CurrentState = MediaElementState.Opening;
            MediaOpened?.Invoke(this, EventArgs.Empty);
            if (AutoPlay)
                Play();
            else
                CurrentState = MediaElementState.Stopped;
        }
    }
}
