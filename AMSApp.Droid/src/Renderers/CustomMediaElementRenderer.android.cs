/*
 * Extends the toolkit MediaElement renderer so the playback controller stays hidden until the user
 * touches the video. It is shown on touch and hidden again whenever an enclosing CollectionView
 * scrolls. The touch handler is added in OnElementChanged and removed in ReleaseControl. The
 * scroll handler is added on attach to the window and removed on detach. A poster image, when set,
 * becomes a center-cropped background of the video view.
 */
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using Android.Widget;
using FenlaNor.AMS.Xamarin.Forms;
using ARelativeLayout = Android.Widget.RelativeLayout;
using AView = Android.Views.View;
using Application = Android.App.Application;
using AMSApp.Renderers;
using Color = Xamarin.Forms.Color;
using FormsApp = Xamarin.Forms.Application;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using Encoding = Android.Media.Encoding;
using FileSystem = Xamarin.Essentials.FileSystem;
using Orientation = Android.Content.Res.Orientation;
using View = Android.Views.View;
using ElementChangedEventArgs = Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.CommunityToolkit.UI.Views.MediaElement>;


namespace AMSApp.Droid.Renderers
{
    public class CustomMediaElementRenderer : MediaElementRenderer
    {
        /// <summary>
        /// Remembered only between attach and detach so that the scroll handler can be removed from
        /// the same instance.
        /// </summary>
        private Xamarin.Forms.CollectionView _collectionView;
        public CustomMediaElementXamarin CustomMediaElement
        {
            get { return MediaElement as CustomMediaElementXamarin; }
        }
        public object Debugcontroller { get; private set; }
        public CustomMediaElementRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            if (Element != null)
            {
                UpdateShowPlaybackControlsInternal();
                UpdatePosterImage();
                // Removing before adding keeps a renderer that gets several element changes from
                // firing the handler more than once.
                view.Touch -= View_Touch;
                view.Touch += View_Touch;
            }
        }
        /// <summary>
        /// Removes the touch handler before the base renderer releases the view it belongs to.
        /// </summary>
        protected override void ReleaseControl()
        {
            if (view != null)
            {
                view.Touch -= View_Touch;
            }
            base.ReleaseControl();
        }
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Taken at attach time because the ancestor chain may only be complete once the view
            // is in the window.
            _collectionView = VisualTreeHelper.GetAncestor<Xamarin.Forms.CollectionView>(CustomMediaElement);
            if (_collectionView != null)
            {
                _collectionView.Scrolled -= Parent_Scrolled;
                _collectionView.Scrolled += Parent_Scrolled;
            }
        }
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            if (_collectionView != null)
            {
                _collectionView.Scrolled -= Parent_Scrolled;
                _collectionView = null;
            }
        }
        private void Parent_Scrolled(object sender, Xamarin.Forms.ItemsViewScrolledEventArgs e)
        {
            // Hiding on scroll stops the controller overlay from staying on screen while the cell
            // moves away.
            controller?.Hide();
        }
        private void View_Touch(object sender, View.TouchEventArgs e)
        {
            // The base update runs first, and the controller is shown only once both it and the
            // player exist.
            UpdateShowPlaybackControls();
            if (controller != null && mediaPlayer != null)
                controller.Show();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CustomMediaElementXamarin.PosterImageProperty.PropertyName)
            {
                UpdatePosterImage();
            }

            if (e.PropertyName == MediaElement.ShowsPlaybackControlsProperty.PropertyName)
            {
                // Whatever the new ShowsPlaybackControls value is, the controller is set back to
                // Gone.
                UpdateShowPlaybackControlsInternal();
            }
        }

        void UpdateShowPlaybackControlsInternal()
        {
            if (controller == null || MediaElement == null)
            {
                return;
            }
            controller.Visibility = Android.Views.ViewStates.Gone;
        }

        void UpdatePosterImage()
        {
            if (CustomMediaElement.PosterImage != null)
            {
                // The poster becomes the view's background through CenterCropDrawable, so it fills
                // the view without stretching. A null poster leaves any earlier background as it
                // was.
                view.SetBackgroundDrawable(new CenterCropDrawable(DevExpress.XamarinForms.Core.Android.ImageConverter.ToDrawable(CustomMediaElement.PosterImage)));
            }
        }

        protected override void UpdateLayoutParameters()
        {
            base.UpdateLayoutParameters();

            if (view == null)
            {
                return;
            }

            // While the video size is still zero, for example before the media is prepared, the
            // view fills its parent. Once the size is known, the base layout is kept.
            if (view.VideoWidth == 0 || view.VideoHeight == 0)
            {
                view.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, GravityFlags.Fill);
                return;
            }
        }
    }
}
