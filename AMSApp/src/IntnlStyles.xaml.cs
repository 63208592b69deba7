/*
 * Code-behind for another XAML-compiled resource dictionary, filled by InitializeComponent when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Renderers;

namespace AMSApp
{
 [XamlCompilation(XamlCompilationOptions.Compile)]
 public partial class CricketStyles : ResourceDictionary
 {
  public CricketStyles()
  {
   InitializeComponent();
  }
 }
}
