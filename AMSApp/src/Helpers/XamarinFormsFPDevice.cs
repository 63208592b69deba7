/*
 * Adapts Xamarin.Forms static services to the app's platform interfaces so core code can reach
 * them without depending on Forms directly. The device adapter forwards UI-thread checks,
 * invocation, the runtime platform and the idiom to Device, and supplies platform name strings to
 * compare against. The accessibility adapter maps description and hint onto AutomationProperties.
 * Both classes are created only through their static Create methods.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Core;
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Helpers
{
    public class XamarinFormsFPDevice : IFPDevice
    {
        private XamarinFormsFPDevice() { }

        public static XamarinFormsFPDevice Create()
        {
            return new XamarinFormsFPDevice();
        }
        /// <summary>
        /// True when the caller is off the UI thread, so UI work must be marshalled through one of
        /// the two invoke methods below.
        /// </summary>
        public bool IsInvokeRequired
        {
            get { return Device.IsInvokeRequired; }
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once without waiting for it to run.
        /// </summary>
        public void BeginInvokeOnMainThread(System.Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Unlike BeginInvokeOnMainThread, the returned task completes only after the action has
        /// run on the UI thread.
        /// </summary>
        public Task InvokeOnMainThreadAsync(System.Action action)
        {
            return Device.InvokeOnMainThreadAsync(action);
        }

        public string RuntimePlatform
        {
            get { return Device.RuntimePlatform; }
        }

        /// <summary>
        /// Unlike the other platform names, this one is read from the core library's DeviceHelper
        /// rather than written as a literal.
        /// </summary>
        public string macOS
        {
            get { return FenlaNor.AMS.Xamarin.Core.DeviceHelper.Mac; }
        }

        public string UWP
        {
            get { return "UWP"; }
        }

        public string MacCatalyst
        {
            get { return "MacCatalyst"; }
        }

        public string iOS
        {
            get { return "iOS"; }
        }

        public string Android
        {
            get { return "Android"; }
        }

        /// <summary>
        /// Translates the Forms Device.Idiom into the app's own AppTargetIdiom through
        /// RuntimePlatform.GetAppTargetIdiom.
        /// </summary>
        public FenlaNor.AMS.Metadata.AppTargetIdiom Idiom
        {
            get
            {
                return AMSApp.Helpers.RuntimePlatform.GetAppTargetIdiom(Device.Idiom);
            }
        }
    }

    public class XamarinFormsFPAccessibilityProperties : IFPAccessibilityProperties
    {
        private XamarinFormsFPAccessibilityProperties() { }

        public static XamarinFormsFPAccessibilityProperties Create()
        {
            return new XamarinFormsFPAccessibilityProperties();
        }
        /// <summary>
        /// Description maps to the automation Name and hint to HelpText, so screen readers read
        /// these values.
        /// </summary>
        public void SetDescription(BindableObject bindable, string value)
        {
            AutomationProperties.SetName(bindable, value);
        }
        public string GetDescription(BindableObject bindable)
        {
            return AutomationProperties.GetName(bindable);
        }
        public void SetFontAutoScalingEnabled(View view, bool value)
        {
        }
        public void SetHint(BindableObject bindable, string value)
        {
            AutomationProperties.SetHelpText(bindable, value);
        }
        public string GetHint(BindableObject bindable)
        {
            return AutomationProperties.GetHelpText(bindable);
        }
        /// <summary>
        /// Exposes the bindable Name property so callers can bind the description rather than set
        /// it once.
        /// </summary>
        public BindableProperty DescriptionProperty
        {
            get { return AutomationProperties.NameProperty; }
        }
    }
}
