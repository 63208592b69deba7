/*
 * Resource dictionary populated by InitializeComponent as soon as it is constructed.
 */
namespace DevExpress.XamarinForms.Scheduler.Themes {
    public partial class EditorDarkTheme : Xamarin.Forms.ResourceDictionary {
        public EditorDarkTheme() {
            this.InitializeComponent();
        }
    }
}
