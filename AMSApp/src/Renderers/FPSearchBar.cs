/*
 * Adds one bindable color for the search bar's text field to the Forms SearchBar. The class only
 * stores the value through its BindableProperty and applies nothing itself.
 */
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Provides DalneTor specific customizations for the native system SearchBar
    /// </summary>
    public class FPSearchBar : SearchBar
    {
        /// <summary>
        /// The default comes from NamedColors.Default, so a bar that never sets the color reports
        /// that value.
        /// </summary>
        public static readonly BindableProperty SearchTextFieldBackgroundColorProperty =
            BindableProperty.Create(nameof(SearchTextFieldBackgroundColor),
                                    typeof(Xamarin.Forms.Color),
                                    typeof(FPSearchBar),
                                    NamedColors.Default);
        public Xamarin.Forms.Color SearchTextFieldBackgroundColor
        {
            get => (Xamarin.Forms.Color)GetValue(SearchTextFieldBackgroundColorProperty);
            set => SetValue(SearchTextFieldBackgroundColorProperty, value);
        }
    }
}
