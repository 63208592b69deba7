/*
 * Resource dictionary whose constructor populates its entries through InitializeComponent.
 */
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler.Themes
{
	public partial class DarkTheme : ResourceDictionary
	{
		public DarkTheme()
		{
			this.InitializeComponent();
		}
	}
}
