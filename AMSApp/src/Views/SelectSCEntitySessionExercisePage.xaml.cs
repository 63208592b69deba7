/*
 * Code-behind for a XAML page whose constructor only builds the controls declared in its markup.
 */
using AMSApp.ViewModels;
using FenlaNor.AMS.DataAccess;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectSCEntitySessionExercisePage
	{
		public SelectSCEntitySessionExercisePage()
		{
			// Builds the markup's elements; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
