/*
 * Builds the page from its XAML, binds it to the given view model, and exposes two named stack
 * layouts as public properties.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace AMSApp.Views {
	public partial class InjuryCodePage : FPContentPage {
		
		public StackLayout ControlsStackLayout { get; set; }
		
		public StackLayout MedicalControlStackLayout { get; set; }

		public InjuryCodePage(InjuryCodeViewModel model) {
			this.InitializeComponent ();
			this.BindingContext = model;
			// These lookups must follow InitializeComponent, because the named elements exist only
			// after the XAML loads.
			ControlsStackLayout = this.FindByName<StackLayout>("injuryControlsStackLayout");
			MedicalControlStackLayout = this.FindByName<StackLayout>("medicalControlStackLayout");
		}
	}
}
