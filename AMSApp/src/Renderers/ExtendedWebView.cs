/*
 * A web view that renders the Html property inside a root div, made editable when EnableEditing is
 * true, and hands every navigation to the system launcher instead of loading it in place.
 * Navigation can come from the view's own Navigating event or from DroidNavigating, which is
 * raised through SendDroidNavigating. The content is rebuilt only by Update, which runs on each
 * binding context change and through the UpdateCommand that the view assigns to itself.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class ExtendedWebView : WebView
    {
        /// <summary>
        /// Raised only from SendDroidNavigating; OnBindingContextChanged attaches the same handler
        /// used for Navigating.
        /// </summary>
        public event System.EventHandler<WebNavigatingEventArgs> DroidNavigating;

        public static readonly BindableProperty EnableEditingProperty = BindableProperty.Create("EnableEditing", typeof(bool), typeof(ExtendedWebView), false, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty HtmlProperty = BindableProperty.Create("Html", typeof(string), typeof(ExtendedWebView), string.Empty, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty UseHtmlProperty = BindableProperty.Create("UseHtml", typeof(bool), typeof(ExtendedWebView), false, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty AutoGrowProperty = BindableProperty.Create("AutoGrow", typeof(bool), typeof(ExtendedWebView), false, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The view writes this property itself in OnBindingContextChanged; with two-way binding, a
        /// bound source receives a command that re-renders the content.
        /// </summary>
        public static readonly BindableProperty UpdateCommandProperty = BindableProperty.Create("UpdateCommand", typeof(System.Windows.Input.ICommand), typeof(ExtendedWebView), default(System.Windows.Input.ICommand), defaultBindingMode: BindingMode.TwoWay, propertyChanged: default, propertyChanging: default, coerceValue: default, defaultValueCreator: default);

        public System.Windows.Input.ICommand UpdateCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(UpdateCommandProperty); }
            set { SetValue(UpdateCommandProperty, value); }
        }

        public bool EnableEditing
        {
            get { return (bool)GetValue(EnableEditingProperty); }
            set { SetValue(EnableEditingProperty, value); }
        }

        public bool AutoGrow
        {
            get { return (bool)GetValue(AutoGrowProperty); }
            set { SetValue(AutoGrowProperty, value); }
        }

        public string Html
        {
            get { return (string)GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        public bool UseHtml
        {
            get { return (bool)GetValue(UseHtmlProperty); }
            set { SetValue(UseHtmlProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Each handler is removed before it is added, so repeated binding context changes
            // leave it attached only once.
            Navigating -= ExtendedWebView_Navigating;
            Navigating += ExtendedWebView_Navigating;

            DroidNavigating -= ExtendedWebView_Navigating;
            DroidNavigating += ExtendedWebView_Navigating;

            Update();
            UpdateCommand = new Command(execute: o =>
            {
                Update();
            });
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Reads Html and EnableEditing at call time; changing those properties later has no
        /// visible effect until Update runs again.
        /// </summary>
        public void Update()
        {
            Source = new HtmlWebViewSource { Html = GetContainer(Html, EnableEditing, BackgroundColor) };
        }

        public void SendDroidNavigating(WebNavigatingEventArgs args)
        {
            DroidNavigating?.Invoke(this, args);
        }

        public static string GetContainer(string result, bool contentEditable, Color backgroundColor)
        {
            // The content is inserted into the div unescaped. For example, with contentEditable
            // false the style has an empty min-height part and contenteditable="false".
            return "<div id='root' style='font-family:Arial, \"Helvetica Neue\", Helvetica, sans-serif;" + (contentEditable ? "min-height:100%" : string.Empty) + ";' contenteditable =\"" + (contentEditable ? "true" : "false") + "\">" + result + "</div>";
        }

        private async void ExtendedWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Every navigation is cancelled inside the view. The URL is opened externally, and any
            // exception from building the Uri or launching it is discarded.
            e.Cancel = true;
            try
            {
                await Launcher.OpenAsync(new System.Uri(e.Url));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
