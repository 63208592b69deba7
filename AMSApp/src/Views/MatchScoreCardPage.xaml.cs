/*
 * Code-behind for a compiled XAML page that takes its data from the MatchScoreCardViewModel its
 * caller passes in.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using AMSApp.Views;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchScoreCardPage : FPContentPage
    {
        public MatchScoreCardPage(MatchScoreCardViewModel model)
        {
            InitializeComponent();

            // Set after InitializeComponent, so the newly built XAML elements inherit this model
            // as their binding source.
            this.BindingContext = model;
        }
    }
}
