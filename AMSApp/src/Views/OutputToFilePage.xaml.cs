using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;


namespace AMSApp.Views
{
    public partial class OutputToFilePage : FPContentPage
    {
        public OutputToFilePage()
        {
            InitializeComponent();                    
        }
        
        /// <summary>
        /// On Android, BindingContext must be an OutputToFileViewModel or this cast throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //Can't be sure what app state has been left in, so cancel the action.

            if(_device.RuntimePlatform == Device.Android)
            {
                ((OutputToFileViewModel)BindingContext).Cancel();
            }

            // The base result, not the cancel, decides whether back navigation proceeds.
            return base.OnBackButtonPressed();
        }
    }
}
