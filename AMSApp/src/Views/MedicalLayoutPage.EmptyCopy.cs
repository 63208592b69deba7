using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalLayoutPage
    {
    }
}
