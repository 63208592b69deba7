/*
 * Resource dictionary whose entries are defined in XAML markup and loaded at construction.
 */
namespace DevExpress.XamarinForms.Scheduler.Themes {
    using Xamarin.Forms.Xaml;

    [XamlFilePath("ColorThemes/CommonEditorStyles.xaml")]
    public partial class CommonEditorStyles : Xamarin.Forms.ResourceDictionary {
        public CommonEditorStyles() {
            // Without this call the dictionary stays empty, because its XAML-declared resources
            // never load.
            this.InitializeComponent();
        }
    }
}
