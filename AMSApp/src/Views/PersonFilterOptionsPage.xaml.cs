/*
 * Code-behind page whose constructor only builds the layout declared in its XAML.
 */
using AMSApp.Renderers;

using FenlaNor.AMS.App;



using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class PersonFilterOptionsPage : FPContentPage
    {
        public PersonFilterOptionsPage ()
        {
            // Creates the XAML-declared controls, which don't exist until this runs.
            InitializeComponent ();
        }
    }
}
