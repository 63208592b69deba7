/*
 * Code-behind for a Shell page that lists consultations. The constructor subscribes to Shell
 * navigation and to the sync banner's click event. When the user switches Shell tab or section,
 * the list scrolls back to the remembered index. Choosing an item routes by its event type, either
 * to the medical check page or to the patient details page, with the event Id in the query string.
 * The new-consultation button sets the view model's add type to clinical.
 */
using AMSApp.ViewModels;
using FenlaNor.Central.Models;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using Xamarin.Essentials;
using AMSApp.ViewModels.MedicalCheck.Views;
using AMSApp.ViewModels.TestPage;
using AMSApp.Views.ConsultationList;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultationListPage : FPContentPage
    {

        public ConsultationListPage()
        {
            InitializeComponent();

            // The Navigating event belongs to the app-wide Shell, so this handler also runs for
            // navigations started outside this page.
            Shell.Current.Navigating += Current_Navigating;
            ClearSelectedItem();


            SyncBanner.OnSyncClicked += SyncBanner_OnSyncClicked;
        }


        private async void SyncBanner_OnSyncClicked(object sender, EventArgs e)
        {
            bool canSync = true;
            // Sync needs both no sync already running and an online state; any other binding
            // context leaves canSync true.
            if (BindingContext is ConsultationListPageViewModel p)
                canSync = !p.DALContainer.IsSyncInProgress && p.IsOnline;
        }

        private void ClearSelectedItem()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        

        private void Current_Navigating(object sender, ShellNavigatingEventArgs e)
        {
            // Only tab or section switches reach this branch; route pushes such as those in
            // ItemSelected have a different source.
            if (e.Source == ShellNavigationSource.ShellItemChanged || e.Source == ShellNavigationSource.ShellSectionChanged)
            {
                // A negative index skips the scroll.
                if (LastSelectedIndex >= 0)
                    CollectionView2.ScrollTo(LastSelectedIndex);

                ClearSelectedItem();
            }
        }

        private int LastSelectedIndex;

        private void NewConsultationButton_Clicked(object sender, EventArgs e)
        {
            // If the binding context is not this view model, the click does nothing.
            if (BindingContext is ConsultationListPageViewModel cl)
                cl.AddActiveType = ConsultationType.Clinical;
        }

        private async void ItemSelected(ConsultationListItem selectedListItem)
        {
            ConsultationListItem selectedItem = (ConsultationListItem)selectedListItem;
            if (selectedItem != null)
            {
                MedicalListType type = selectedItem.Event.EventType;

                switch (type)
                {
                    case MedicalListType.MedicalCheck:
                        // For an event Id of 42, the route is "MedicalCheckPage?" plus the item-id
                        // property name and "=42", animated.
                        await Shell.Current.GoToAsync(nameof(MedicalCheckPage)
                            + "?" + AppConstants.ItemIdQueryProperty + "=" + selectedItem.Event.Id, true);
                        break;
                    default:
                        {
                            var validationReviewMetadataStore = App.DBAccessLayer?.GetValidationReviewMetadataStore();
                            // If the DB layer or the store is null, review is false, so the page
                            // opens editable.
                            bool review = (validationReviewMetadataStore != null && validationReviewMetadataStore.Contains(selectedItem.Event.Id));
                            // The bool is appended as text, "True" or "False".
                            await Shell.Current.GoToAsync(nameof(PatientDetailsPage) + "?" + nameof(PatientDetailsPage.Index) + "=" + selectedItem.Event.Id
                                + "&" + AppConstants.ReadOnlyQueryProperty + "=" + review);
                            break;
                        }
                }
            }
        }
    }
}
