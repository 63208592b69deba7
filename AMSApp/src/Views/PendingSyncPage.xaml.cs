/*
 * Code-behind for a compiled XAML Xamarin.Forms page whose constructor just loads its markup.
 */
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PendingSyncPage
  {
    public PendingSyncPage()
    {
      InitializeComponent();
    }

  }
}
