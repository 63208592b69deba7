/*
 * Resource dictionary that fills itself with entries by calling InitializeComponent when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DevExpress.XamarinForms.Scheduler.Themes {
    public partial class CommonEditorStyles : ResourceDictionary {
        public CommonEditorStyles() {
            InitializeComponent();
        }
    }
}
