/*
 * Switches a view's HeightRequest and VerticalOptions between portrait and landscape values as the
 * device display changes. The four value properties hold the per-orientation settings and are read
 * back from the view. When AttachBehavior is set true, it takes the IDisplay from the resolved
 * IDevice, applies the values once for the current orientation, and registers a handler through
 * DeviceHelper.FollowDisplay that reapplies them on later updates. The handler is stored on the
 * view in the private DisplayHandler property, so any later change of the flag first unhooks it
 * from display.PropertyChanged.
 */
using System.ComponentModel;
using AMSApp.Helpers;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public static class OrientationBehaviour
    {
        /// <summary>
        /// The -1.0 default matches Xamarin.Forms' own default for HeightRequest, so an orientation
        /// left unset hands the height back to the layout.
        /// </summary>
        public static readonly BindableProperty LandscapeHeightRequestProperty = BindableProperty.Create(
            "LandscapeHeightRequest", typeof(double), typeof(OrientationBehaviour), -1.0, BindingMode.OneWay);

        public static readonly BindableProperty PortraitHeightRequestProperty = BindableProperty.Create(
            "PortraitHeightRequest", typeof(double), typeof(OrientationBehaviour), -1.0, BindingMode.OneWay);

        public static readonly BindableProperty LandscapeVerticalOptionsProperty = BindableProperty.Create(
            "LandscapeVerticalOptions", typeof(LayoutOptions), typeof(OrientationBehaviour), LayoutOptions.Fill,
            BindingMode.OneWay);

        public static readonly BindableProperty PortraitVerticalOptionsProperty = BindableProperty.Create(
            "PortraitVerticalOptions", typeof(LayoutOptions), typeof(OrientationBehaviour), LayoutOptions.Fill,
            BindingMode.OneWay);

        public static readonly BindableProperty AttachBehaviorProperty =
            BindableProperty.CreateAttached("AttachBehavior", typeof(bool), typeof(OrientationBehaviour),
                false,
                propertyChanged: OnAttachBehaviorChanged);

        /// <summary>
        /// Private per-view slot holding the handler returned by FollowDisplay; null means nothing
        /// is hooked up.
        /// </summary>
        static readonly BindableProperty DisplayHandlerProperty =
            BindableProperty.CreateAttached("DisplayHandler", typeof(PropertyChangedEventHandler),
                typeof(OrientationBehaviour), null);

        public static bool GetAttachBehavior(BindableObject view)
        {
            return (bool)view.GetValue(AttachBehaviorProperty);
        }

        public static LayoutOptions GetPortraitVerticalOptions(BindableObject view)
        {
            return (LayoutOptions)view.GetValue(PortraitVerticalOptionsProperty);
        }

        public static LayoutOptions GetLandscapeVerticalOptions(BindableObject view)
        {
            return (LayoutOptions)view.GetValue(LandscapeVerticalOptionsProperty);
        }

        public static double GetPortraitHeightRequest(BindableObject view)
        {
            return (double)view.GetValue(PortraitHeightRequestProperty);
        }

        public static double GetLandscapeHeightRequest(BindableObject view)
        {
            return (double)view.GetValue(LandscapeHeightRequestProperty);
        }

        public static void SetAttachBehavior(BindableObject view, bool value)
        {
            view.SetValue(AttachBehaviorProperty, value);
        }

        static void OnAttachBehaviorChanged(BindableObject view, object oldValue, object newValue)
        {
            var entry = view as View;
            if (entry == null)
            {
                return;
            }

            var display = Resolver.Resolve<IDevice>().Display;
            bool attachBehavior = (bool)newValue;
            // Any previous handler is removed whatever the new value is, so setting true twice
            // leaves a single handler on the display.
            var existing = (PropertyChangedEventHandler)entry.GetValue(DisplayHandlerProperty);
            if (existing != null)
            {
                display.PropertyChanged -= existing;
                entry.ClearValue(DisplayHandlerProperty);
            }
            // False stops further updates but does not undo values already applied.
            if (attachBehavior)
            {
                var handler = DeviceHelper.FollowDisplay(display, entry, (target, s, e) => Update(target, display));
                entry.SetValue(DisplayHandlerProperty, handler);
                // Applies the values immediately rather than waiting for the display to change.
                Update(entry, display);
            }
        }

        static void Update(View entry, IDisplay display)
        {
            // For example, with PortraitHeightRequest 200 and the landscape value unset, a
            // portrait display gives HeightRequest 200, and rotating to landscape gives -1.
            entry.HeightRequest = display.Portrait ? GetPortraitHeightRequest(entry) : GetLandscapeHeightRequest(entry);
            entry.VerticalOptions = display.Portrait ? GetPortraitVerticalOptions(entry) : GetLandscapeVerticalOptions(entry);
        }
    }
}
