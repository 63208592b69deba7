/*
 * Builds the page from its XAML and binds it to the supplied view model.
 */
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    public partial class AssessmentOptionsPage
    {
        public AssessmentOptionsPage(AssessmentOptionsViewModel model)
        {
            InitializeComponent();

            BindingContext = model;
        }
    }
}
