                                                                      
/*
 * Code-behind for a resource dictionary whose entries are defined in its paired XAML, which is
 * compiled at build time rather than parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Renderers;
                                                                      
namespace AMSApp
                                                                      
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GenericStyles : ResourceDictionary
	{
		public GenericStyles()
		{
			// Loads the XAML-defined resources; without this call the dictionary stays empty.
			InitializeComponent();
		}
	}
}
