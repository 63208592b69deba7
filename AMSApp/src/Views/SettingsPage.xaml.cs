/*
 * Switches the app to a user role chosen on the settings screen. The constructor hands the view
 * model a navigation manager for this page, subscribes to its RoleSelected event and binds the
 * page to it. When a role is picked, the event's user context and data access container go to
 * SetDAL, which applies the switch.
 */
using System;

using Xamarin.Forms;
using FenlaNor.AMS.App;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.DataAccess;
using AMSApp.ViewModels;
using AMSApp.Settings;

using DalneTor;
using DalneTor.Utilities;

namespace AMSApp.Views
{
    public partial class SettingsPage : FPContentPage
    {
        public SettingsPage (SettingsViewModel model)
        {
            InitializeComponent();

            model.NavigationManager = new NavigationManager(this);
            model.RoleSelected += new SettingsViewModel.RoleSelectedEventHandler(Page_ItemSelected);
            this.BindingContext = model;
        }

        private void Page_ItemSelected(object sender, TypedEventArgs<Tuple<UserContext, DbAccessLayerContainer>> e)
        {
            // Item1 of the tuple is the user context and Item2 the container; SetDAL's error
            // string is dropped here.
            SetDAL(e.Item.Item1, AppHelper.FPCurrent, BindingContext as SettingsViewModel, e.Item.Item2);
        }

        private static string SetDAL(UserContext userContext, AppHelper app, SettingsViewModel model, DbAccessLayerContainer dalContainer)
        {
            string error = string.Empty;

            // Only if the app accepts the container are the file queue and role token cleared,
            // stored site and auth values re-saved with the new user context, and the main page
            // rebuilt.
            if (app.SetDALContainer(dalContainer))
            {
                AppFileHandler.ClearQueue();
                RoleMembershipTokenManager.ClearToken();

                SignInHelper.SaveUserPreferences(app.Preferences.GetStoredSiteId(), app.Preferences.GetStoredSiteName(), app.Preferences.GetStoredSiteUrl(), userContext,
                    app.Preferences, app.Preferences.GetHash(), app.Preferences.GetHashOld(), app.Preferences.GetExternalAuthParams(), app.Preferences.GetRefreshToken());

                AppHelper.FPCurrent.InitMainPage(dalContainer);
                model.SetDALContainer (dalContainer);
            }
            else
            {
                error = model.AMSStrings.AnErrorOccurredWhileSigningIn;
            }

            // An empty string means success; otherwise it holds the model's sign-in error text.
            return error;
        }
    }
}
