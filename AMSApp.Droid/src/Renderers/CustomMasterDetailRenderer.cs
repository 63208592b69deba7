/*
 * Android renderer for a flyout page that stops the drawer from being swiped open while the page's
 * gesture setting is off. On each element change it moves its property-changed handler from the
 * old page to the new one and copies IsGestureEnabled into a cached flag. Later changes to that
 * property refresh the flag. Both touch overrides read the flag and drop events while swiping is
 * off and the start drawer is not visible, so a drawer that is already open still takes touches.
 */
using AMSApp.Renderers;

using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{

    public class CustomMasterDetailRenderer : FlyoutPageRenderer
    {
        /// <summary>
        /// Page captured in OnElementChanged; Dispose unsubscribes from it, so it is not cleared
        /// there.
        /// </summary>
        FlyoutPage _masterDetailPage;
        /// <summary>
        /// Cached copy of IsGestureEnabled, read on every touch event so the page property is not
        /// queried per event.
        /// </summary>
        bool _isSwipeOpenEnabled;
        public CustomMasterDetailRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);

            // unsubscribe from events
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnMasterDetailPagePropertyChanged;
            }

            // subscribe to events
            if (newElement != null)
            {
                _masterDetailPage = (FlyoutPage)newElement;
                _masterDetailPage.PropertyChanged += OnMasterDetailPagePropertyChanged;
                UpdateIsSwipeOpenEnabled();
            }
        }

        /// <summary>
        /// Base disposal runs first, then the handler is removed from the cached page so it cannot
        /// keep calling into a disposed renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // unsubscribe from event
            if (_masterDetailPage != null)
            {
                _masterDetailPage.PropertyChanged -= OnMasterDetailPagePropertyChanged;
            }
        }

        private void OnMasterDetailPagePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == FlyoutPage.IsGestureEnabledProperty.PropertyName)
            {
                UpdateIsSwipeOpenEnabled();
            }
        }

        /// <summary>
        /// Expects _masterDetailPage to be set, which OnElementChanged does before the first call.
        /// </summary>
        private void UpdateIsSwipeOpenEnabled()
        {
            _isSwipeOpenEnabled = _masterDetailPage.IsGestureEnabled;
            if (!_masterDetailPage.IsGestureEnabled)
            {
                SetDrawerLockMode(LockModeUnlocked);
            }
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // If swiping the drawerlayout is disabled and the page is closed, ignore the event
            if (!_isSwipeOpenEnabled && !IsDrawerVisible((int)GravityFlags.Start))
                return false;

            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // If swiping the drawerlayout is disabled and the page is closed, ignore the event
            if (!_isSwipeOpenEnabled && !IsDrawerVisible((int)GravityFlags.Start))
                return false;

            return base.OnTouchEvent(e);
        }
    }
}
