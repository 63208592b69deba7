/*
 * Loads this resource dictionary's contents at runtime from the XAML that is bound to the
 * UIThemeCore type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DevExpress.XamarinForms.Scheduler.Themes {
	public partial class UIThemeCore : ResourceDictionary {
		void __InitComponentRuntime() {
			Extensions.LoadFromXaml(this, typeof(UIThemeCore));
		}
	}
}
