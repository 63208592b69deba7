/*
 * Xamarin.Forms page code-behind whose constructor only builds the XAML-declared layout through
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace AMSApp.Views
{
	public partial class ProcessLegalAgreementPage
	{
		public ProcessLegalAgreementPage()
		{
			InitializeComponent();
		}
	}
}
