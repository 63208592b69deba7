/*
 * Two bindable singletons expose platform services to bindings. DeviceHelper holds the resolved
 * device display. KeyboardServiceHelper holds the resolved keyboard service and raises change
 * notifications for its two connection flags when the keyboard connects or disconnects. Each
 * instance is created in a static constructor, so Resolver is queried the first time the type is
 * used. FollowDisplay lets a page react to display changes without the display keeping that page
 * alive.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public class DeviceHelper : BindableObject
    {
        /// <summary>
        /// Backed by a bindable property, so bindings update when Display is replaced.
        /// </summary>
        public static readonly BindableProperty DisplayProperty =
            BindableProperty.Create("Display", typeof(IDisplay), typeof(DeviceHelper), null);
        public IDisplay Display
        {
            get => (IDisplay)GetValue(DisplayProperty);
            set => SetValue(DisplayProperty, value);
        }
        
        public static DeviceHelper Instance { get; private set; }

        static DeviceHelper()
        {
            // IDevice must already be registered with Resolver when this type is first touched.
            Instance = new DeviceHelper
            {
                Display = Resolver.Resolve<IDevice>().Display
            };
        }

        /// <summary>
        /// Calls onChanged for each display change while holding target weakly: once target is
        /// collected, the next change removes the handler, so the long-lived display keeps no
        /// closed page alive. Returns the handler, for removing it earlier.
        /// </summary>
        public static PropertyChangedEventHandler FollowDisplay<T>(IDisplay display, T target, Action<T, object, PropertyChangedEventArgs> onChanged) where T : class
        {
            var weakTarget = new WeakReference<T>(target);
            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            PropertyChangedEventHandler handler = null;
            handler = (s, e) =>
            {
                if (weakTarget.TryGetTarget(out var alive))
                    onChanged(alive, s, e);
                else
                    display.PropertyChanged -= handler;
            };
            display.PropertyChanged += handler;
            return handler;
        }
    }

    public class KeyboardServiceHelper : BindableObject
    {
        public static readonly BindableProperty KeyboardServiceProperty =
            BindableProperty.Create("KeyboardService", typeof(IKeyboardService), typeof(KeyboardServiceHelper), null);
        public IKeyboardService KeyboardService
        {
            get => (IKeyboardService)GetValue(KeyboardServiceProperty);
            set => SetValue(KeyboardServiceProperty, value);
        }
        
        public static KeyboardServiceHelper Instance { get; private set; }
        /// <summary>
        /// Both flags are read live from the service through Instance and are not stored here.
        /// </summary>
        public bool IsConnected => Instance.KeyboardService.IsConnected;
        public bool IsNotConnected => !Instance.KeyboardService.IsConnected;

        static KeyboardServiceHelper()
        {
            System.Console.Error.WriteLine("DEBUGPRINT[5]: DeviceHelper.cs:65 (after static KeyboardServiceHelper())");
            Instance = new KeyboardServiceHelper
            {
                KeyboardService = Resolver.Resolve<IKeyboardService>()
            };
            // Subscribed once in the static constructor and never removed, so these handlers live
            // as long as the service.
            Instance.KeyboardService.DidConnect += Instance.DidConnectHandler;
            Instance.KeyboardService.DidDisconnect += Instance.DidDisconnectHandler;
        }

        private void DidConnectHandler(object sender, System.EventArgs e)
        {
            System.Console.Error.WriteLine($"DEBUGPRINT[6]: DeviceHelper.cs:76: IsKeyboardShown={IsConnected}");
            // Both names are raised because both properties derive from the same service flag.
            OnPropertyChanged(nameof(IsConnected));
            OnPropertyChanged(nameof(IsNotConnected));
        }

        private void DidDisconnectHandler(object sender, System.EventArgs e)
        {
            System.Console.Error.WriteLine($"DEBUGPRINT[7]: DeviceHelper.cs:82: IsKeyboardShown={IsConnected}");
            OnPropertyChanged(nameof(IsConnected));
            OnPropertyChanged(nameof(IsNotConnected));
        }
    }
}
