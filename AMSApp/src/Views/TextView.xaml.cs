/*
 * Defines a Border-based view with three bindable properties, a disclosure flag, a text and a
 * description, stored through the Xamarin.Forms property system so bindings and styles can set
 * them; its constructor loads the XAML compiled at build time.
 */
using Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TextView : Border
    {
        /// <summary>
        /// Defaults to false and binds one-way, so bindings update the view but never receive
        /// changes back.
        /// </summary>
        public static readonly BindableProperty ShowDisclosureProperty = BindableProperty.Create(nameof(ShowDisclosure), typeof(bool), typeof(TextView), false, BindingMode.OneWay, null, null, null, null, null);
        public bool ShowDisclosure
        {
            get => (bool)GetValue(ShowDisclosureProperty);
            set => SetValue(ShowDisclosureProperty, value);
        }

        /// <summary>
        /// Defaults to string.Empty rather than null, though a binding may still assign null.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextView), string.Empty, BindingMode.OneWay, null, null, null, null, null);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }


        /// <summary>
        /// Same one-way, empty-default setup as Text.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(TextView), string.Empty, BindingMode.OneWay, null, null, null, null, null);
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
        public TextView()
        {
            // Must run before anything declared in the XAML is used.
            InitializeComponent();
        }
    }
}
