/*
 * Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using AMSApp.ViewModels;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }
    }
}
