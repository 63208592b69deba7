/*
 * Adds an iOS platform-specific UpdateMode setting for DatePicker, stored as a bindable property
 * that defaults to Immediately. Static GetUpdateMode and SetUpdateMode read and write it on any
 * element. The extension methods expose it in the fluent On<iOS>() style, so a call such as
 * On<iOS>().SetUpdateMode(value) writes the setting to the wrapped element.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using DatePicker = Xamarin.Forms.DatePicker;

namespace AMSApp.Extensions
{
    public static class DatePickerExtensions
    {
        /// <summary>
        /// Created with Create rather than CreateAttached, and owned by DatePicker, so it is a
        /// plain bindable property that code sets through these helpers.
        /// </summary>
        public static readonly BindableProperty UpdateModeProperty =
            BindableProperty.Create("UpdateMode", typeof(UpdateMode), typeof(DatePicker), Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.Immediately);

        public static UpdateMode GetUpdateMode(BindableObject element)
        {
            return (UpdateMode)element.GetValue(UpdateModeProperty);
        }

        public static void SetUpdateMode(BindableObject element, UpdateMode value)
        {
            element.SetValue(UpdateModeProperty, value);
        }

        public static UpdateMode UpdateMode(this IPlatformElementConfiguration<Xamarin.Forms.PlatformConfiguration.iOS,
                DatePicker> config)
        {
            return GetUpdateMode(config.Element);
        }

        /// <summary>
        /// Returns the same config so that further platform-specific calls can be chained.
        /// </summary>
        public static IPlatformElementConfiguration<Xamarin.Forms.PlatformConfiguration.iOS, DatePicker> SetUpdateMode(
            this IPlatformElementConfiguration<Xamarin.Forms.PlatformConfiguration.iOS, DatePicker> config, UpdateMode value)
        {
            SetUpdateMode(config.Element, value);
            return config;
        }
    }
}
