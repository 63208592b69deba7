/*
 * Prepares the stored consultation list-item layout before the page initializes. Each child of the
 * saved layout is paired by position with an item property and a template-view property, and gets
 * a style if it has none.
 */
using System.Linq;
using FenlaNor.AMS.Genius;
using FenlaNor.AMS.Core;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Renderers;
using AMSApp.Views;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.Factories;
using AMSApp.ViewModels;
using AMSApp.Locale;
using AMSApp.Controls;
using AMSApp.Services;
using FenlaNor.Common.Core;
using FFImageLoading.Forms;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultationListPage : FPContentPage
    {
        public ConsultationListPage()
        {
            InitializeComponent();

            SetMoreLayoutValues();
            this.InitializePage();
        }

        private void SetMoreLayoutValues()
        {
            var l = LayoutHelper.LoadListItemLayout(typeof(ConsultationListItem).Name);

            // The item properties are listed in the same order as the view properties in nam, so
            // index i of both describes one child; for example, child 2 binds Information to
            // TitleLabel.
            var oai = FenlaNor.Common.Generic.GetList(
                nameof(ConsultationListItem.ID),
                nameof(ConsultationListItem.BackgroundColorArgb),
                nameof(ConsultationListItem.Information),
                nameof(ConsultationListItem.Date),
                nameof(ConsultationListItem.ConsultedBy)).ToArray();

            var nam = new[]
            {
                nameof(ConsultationListItemTemplateView.ID),
                nameof(ConsultationListItemTemplateView.BackgroundColor),
                nameof(ConsultationListItemTemplateView.TitleLabel),
                nameof(ConsultationListItemTemplateView.TimeLabel),
                nameof(ConsultationListItemTemplateView.SubtitleLabel)
            };
            // Children are matched to the five names by position, so the stored layout must hold
            // at most five children.
            for(int i = 0; i < l.ChildrenLayouts.Count; i++)
            {
                // An existing style is kept, and only a missing one is created from the item
                // property name.
                if (l.ChildrenLayouts[i].LStyle == null)
                {
                    l.ChildrenLayouts[i].LStyle = new AMSStyle(oai[i]);
                }
                // For the fourth child, this gives ConsultationListItem.Date.
                l.ChildrenLayouts[i].Source.OwnerName = typeof(ConsultationListItem).Name + "." + oai[i];
                l.ChildrenLayouts[i].Source.PropertyName = nam[i];
            }
        }
    }
}
