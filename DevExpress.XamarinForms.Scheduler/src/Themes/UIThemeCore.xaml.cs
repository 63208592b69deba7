/*
 * Resource dictionary whose contents come from its paired XAML markup.
 */
using Xamarin.Forms.Xaml;
namespace DevExpress.XamarinForms.Scheduler.Themes {
	public partial class UIThemeCore : Xamarin.Forms.ResourceDictionary {
		public UIThemeCore() {
			// Without this call the dictionary holds none of the XAML-declared resources.
			InitializeComponent();
		}
	}
}
