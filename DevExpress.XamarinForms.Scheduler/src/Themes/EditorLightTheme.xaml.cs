/*
 * Resource dictionary that loads its entries via InitializeComponent on construction.
 */
namespace DevExpress.XamarinForms.Scheduler.Themes {
    public partial class EditorLightTheme : Xamarin.Forms.ResourceDictionary {
        public EditorLightTheme() {
            this.InitializeComponent();
        }
    }
}
