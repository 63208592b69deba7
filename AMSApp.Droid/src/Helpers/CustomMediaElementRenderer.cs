/*
 * Plays video inside Forms layouts while keeping the native playback controller out of the way.
 * The controller is hidden when the element is set up and whenever ShowsPlaybackControls changes,
 * is shown again when the user touches the video, and is hidden when an enclosing CollectionView
 * scrolls. A touch handler is tied to the native view from element change until ReleaseControl,
 * and a Scrolled handler is tied to the ancestor CollectionView from attach until detach. The
 * source is loaded only while the element is visible, an optional poster image becomes the view
 * background, and the view fills its parent until the video's dimensions are known.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AMSApp.Droid.Renderers;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.PlatformConfiguration;
using DevExpress.XamarinForms.Core.Android;
using Android.Graphics.Drawables;
using CollectionView = Xamarin.Forms.CollectionView;
using MediaElement = Xamarin.CommunityToolkit.UI.Views.MediaElement;
using android_View = Android.Views.View;
using Android.Widget;

namespace AMSApp.Droid.Helpers
{
    /// <summary>
    /// CustomMediaElementRenderer
    /// </summary>
    public class CustomMediaElementRenderer : MediaElementRenderer
    {
        /// <summary>
        /// Ancestor list found on attach, kept so that the Scrolled handler can be removed from the
        /// same instance on detach.
        /// </summary>
        private CollectionView _collectionView;

        /// <summary>
        /// CustomMediaElement
        /// </summary>
        public CustomMediaElementXamarin CustomMediaElement => MediaElement as CustomMediaElementXamarin;

        /// <summary>
        /// Debugcontroller
        /// </summary>
        public object Debugcontroller { get; private set; }

        /// <summary>
        /// Instantiate
        /// </summary>
        public CustomMediaElementRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// init
        /// </summary>
        /// <param name="e"></param>
        protected override async void OnElementChanged(ElementChangedEventArgs<MediaElement> e)
        {
            // Element is null when the renderer is being torn down, so the handlers and the poster
            // are set up only for a new element.
            base.OnElementChanged(e);
            if (Element != null)
            {
                UpdateShowPlaybackControlsInternal();
                //Remove existing handler for avoiding multiple handler registration.
                view.Touch -= View_Touch;
                //Add touch event handler
                view.Touch += View_Touch;
                // This comes last because the method is async void: anything after the await would
                // run only after OnElementChanged has already returned to its caller.
                await UpdatePosterImageAsync();
            }
        }

        /// <summary>
        /// ReleaseControl
        /// </summary>
        protected override void ReleaseControl()
        {
            if (view != null)
            {
                // Undoes the subscription made in OnElementChanged so the released view raises no
                // further touch callbacks into this renderer.
                view.Touch -= View_Touch;
            }
            base.ReleaseControl();
        }

        /// <summary>
        /// AttachedToWindow
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            _collectionView = VisualTreeHelper.GetAncestor<CollectionView>(CustomMediaElement);

            if (_collectionView != null)
            {
                _collectionView.Scrolled -= Parent_Scrolled;
                // Removing the handler first keeps a single subscription if the view is attached
                // more than once.
                _collectionView.Scrolled += Parent_Scrolled;
            }
        }

        protected override void UpdateSource()
        {
            // The cast selects the Forms IsVisible; while the element is hidden, the native player
            // is not given the new source.
            if (((global::Xamarin.Forms.VisualElement)CustomMediaElement).IsVisible)
            {
                base.UpdateSource();
            }
        }

        /// <summary>
        /// DetachedFromWindow
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            if (_collectionView != null)
            {
                _collectionView.Scrolled -= Parent_Scrolled;
                _collectionView = null;
            }
        }

        /// <summary>
        /// Parent_Scrolled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Parent_Scrolled(object sender, Xamarin.Forms.ItemsViewScrolledEventArgs e)
        {
            //Hide the controller if it is visible.
            controller.Hide();
        }

        /// <summary>
        /// View_Touch
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void View_Touch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // The base update runs first and the controller is then shown explicitly, so a touch
            // brings it back even after UpdateShowPlaybackControlsInternal has set it to Gone.
            UpdateShowPlaybackControls();

            if (controller != null && mediaPlayer != null)
            {
                controller.Show();
            }
        }

        /// <summary>
        /// ElementPropertyChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CustomMediaElementXamarin.PosterImageProperty.PropertyName)
            {
                await UpdatePosterImageAsync();
            }
            else if (e.PropertyName == MediaElement.ShowsPlaybackControlsProperty.PropertyName)
            {
                UpdateShowPlaybackControlsInternal();
            }
        }

        /// <summary>
        /// UpdateShowPlaybackControls
        /// </summary>
        void UpdateShowPlaybackControlsInternal()
        {
            //Hide Playback Controls
            if (controller == null || MediaElement == null)
            {
                return;
            }

            // This applies whatever the new ShowsPlaybackControls value is, so the controller
            // stays Gone until the next touch.
            controller.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// UpdatePosterImage
        /// </summary>
        async Task UpdatePosterImageAsync()
        {
            if (CustomMediaElement.PosterImage != null)
            {
                Drawable drawable;
                drawable = await ImageConverter.ToDrawableAsync(CustomMediaElement.PosterImage);

                // The renderer may have been released while the image was converting, so the view
                // is checked after the await before its background is set.
                if (!view.IsDisposed())
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    view.SetBackgroundDrawable(new CenterCropDrawable(drawable));
#pragma warning restore CS0618 // Type or member is obsolete
                }
            }
        }

        /// <summary>
        /// UpdateLayoutParameters
        /// </summary>
        protected override void UpdateLayoutParameters()
        {
            base.UpdateLayoutParameters();

            if (view == null)
            {
                return;
            }

            // Width or height is 0 until the video reports its size, and the view then fills its
            // parent; once both are known, the base layout stands.
            if (view.VideoWidth == 0 || view.VideoHeight == 0)
            {
                view.LayoutParameters = new FrameLayout.LayoutParams(
                   LayoutParams.MatchParent,
                   LayoutParams.MatchParent,
                   GravityFlags.Fill);
                return;
            }
        }
    }
}
