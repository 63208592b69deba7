/*
 * Supplies a parameterless constructor for the partial session page class, which derives from
 * FPContentPage and has its XAML compiled ahead of time.
 */
using System.Runtime.CompilerServices;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Grid;
using FenlaNor.AMS.App;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SCPersonSessionPage : FPContentPage
	{
        /// <summary>
        /// The body is empty, so this constructor runs only field initializers and the base
        /// constructor, with no setup of its own.
        /// </summary>
        public SCPersonSessionPage()
        {

        }
    }
}
