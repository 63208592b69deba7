namespace AMSApp.Views
{
    public partial class EnterPasswordPage : AMSApp.Renderers.FPContentPage
    {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private AMSApp.Renderers.FPContentPage @this;
        
        public EnterPasswordPage()
        {
            InitializeComponent();
        }

        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(EnterPasswordPage));
            this.@this = Xamarin.Forms.NameScopeExtensions.FindByName<AMSApp.Renderers.FPContentPage>(this, "this");
        }

        /// <summary>
        /// One external sign-in button per provider in Response. Each button's BindingContext is
        /// its provider, so the page's own state is reached through root.
        /// </summary>
        private sealed class ProviderTemplate
        {
            internal object[] parentValues;
            internal EnterPasswordPage root;

            internal object LoadDataTemplate()
            {
                var imageConverter = root.Resources["storedFileIdToImageSourceConverter"] as Xamarin.Forms.IValueConverter;
                var colorConverter = root.Resources["intToColorConverter"] as Xamarin.Forms.IValueConverter;

                var button = new FenlaNor.AMS.Xamarin.Forms.FPButtonView();
                button.SetBinding(Xamarin.Forms.Button.ImageSourceProperty, new Xamarin.Forms.Binding("IconUrl", converter: imageConverter));
                button.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, new Xamarin.Forms.Binding("BindingContext.AllowSignIn", source: root));
                button.SetBinding(Xamarin.Forms.Button.TextProperty, new Xamarin.Forms.Binding("Name"));
                button.SetBinding(Xamarin.Forms.Button.CommandProperty, new Xamarin.Forms.Binding("BindingContext.LoginExternalCommand", source: root));
                // The provider itself is the parameter, so one command serves every button.
                button.SetBinding(Xamarin.Forms.Button.CommandParameterProperty, new Xamarin.Forms.Binding("."));
                button.FontSize = 14d;
                button.HeightRequest = 44d;
                button.SetBinding(Xamarin.Forms.Button.TextColorProperty, new Xamarin.Forms.Binding("ForegroundColorArgb", converter: colorConverter));
                button.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, new Xamarin.Forms.Binding("BackgroundColorArgb", converter: colorConverter));
                button.CornerRadius = 2;
                button.BorderWidth = 0d;
                return button;
            }
        }
    }
}
