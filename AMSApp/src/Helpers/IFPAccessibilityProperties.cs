using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// What screen readers say for a view: its description and hint, and whether its text scales
    /// with the device's font size.
    /// </summary>
    public interface IFPAccessibilityProperties
    {
        BindableProperty DescriptionProperty { get; }

        void SetDescription(BindableObject bindable, string value);

        void SetHint(BindableObject bindable, string value);

        void SetFontAutoScalingEnabled(View view, bool value);
    }
}
