using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Edits HTML as formatted text: a web view showing Html in an editable container. The page is
    /// rebuilt whenever Html is set. FocusCommand is handed to the view model; it puts the cursor
    /// in the editor.
    /// </summary>
    public class FPHtmlEditor : ExtendedWebView
    {
        public static readonly BindableProperty FocusCommandProperty =
            BindableProperty.Create(nameof(FocusCommand), typeof(ICommand), typeof(FPHtmlEditor), null, BindingMode.OneWayToSource,
                defaultValueCreator: b => new Command(() => ((FPHtmlEditor)b).Focus()));

        public FPHtmlEditor()
        {
            EnableEditing = true;
        }

        public ICommand FocusCommand
        {
            get => (ICommand)GetValue(FocusCommandProperty);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == HtmlProperty.PropertyName)
            {
                Update();
            }
        }
    }
}
