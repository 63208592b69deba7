/*
 * Hosts two alternative views, one for portrait and one for landscape, stacked at full size, and
 * shows only the one matching the shared display's Portrait value. The constructor subscribes to
 * display changes. OnBindingContextChanged adds both children and sets their initial visibility,
 * and the change handler flips visibility on each later orientation change.
 */
using AMSApp.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class OrientationView : AbsoluteLayout
    {
        public static readonly BindableProperty OnPortraitProperty = BindableProperty.Create(nameof(OnPortrait), typeof(View), typeof(OrientationView), new ContentView(), BindingMode.TwoWay);
        public static readonly BindableProperty OnLandscapeProperty = BindableProperty.Create(nameof(OnLandscape), typeof(View), typeof(OrientationView), new ContentView(), BindingMode.TwoWay);

        /// <summary>
        /// Display object taken from DeviceHelper at construction. Both the initial visibility and
        /// every later switch read its Portrait value.
        /// </summary>
        IDisplay _display;

        public View OnPortrait
        {
            get { return (View)GetValue(OnPortraitProperty); }
            set { SetValue(OnPortraitProperty, value); }
        }

        public View OnLandscape
        {
            get { return (View)GetValue(OnLandscapeProperty); }
            set { SetValue(OnLandscapeProperty, value); }
        }

        public OrientationView()
        {
            _display=DeviceHelper.Instance.Display;

            // The view follows the shared display object for its whole lifetime. The handler holds
            // the view weakly and removes itself once the view is collected.
            DeviceHelper.FollowDisplay(_display, this, (view, s, e) => view.OrientationView_PropertyChanged(s, e));
        }

        private void OrientationView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Portrait changes matter, and other display properties are ignored. Afterwards
            // exactly one of the two views is visible.
            if (e.PropertyName == nameof(IDisplay.Portrait))
            {
                OnPortrait.IsVisible=_display.Portrait;
                OnLandscape.IsVisible=!_display.Portrait;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The empty-children check stops later binding context changes from adding the two
            // views a second time.
            if (Children.Count() == 0)
            {
                Children.Add(OnPortrait);
                Children.Add(OnLandscape);

                OnPortrait.IsVisible=_display.Portrait;
                OnLandscape.IsVisible=!_display.Portrait;

                // The All flags with bounds (0, 0, 1, 1) make each view fill the whole layout, so
                // the hidden view sits exactly behind the visible one.
                AbsoluteLayout.SetLayoutFlags(OnPortrait, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutFlags(OnLandscape, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutBounds(OnPortrait, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutBounds(OnLandscape, new Rectangle(0, 0, 1, 1));
            }
        }
    }
}
