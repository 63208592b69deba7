/*
 * Builds the settings screen in code: a scrolling stack of sync controls followed by account and
 * preferences sections, with texts, commands and visibility bound by path string to the page's
 * binding context. Two static helpers create the section titles and rows, so each row gets the
 * same padding.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : FPContentPage
    {
        /// <summary>
        /// The order of the outer stack's children is the on-screen order; controls added to a row
        /// with EndAndExpand sit at its right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, "Title");

            var syncIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "DALContainer.IsSyncInProgress");

            var syncButton = new Button { Margin = new Thickness(16, 8) };
            syncButton.SetBinding(Button.CommandProperty, "Sync");
            syncButton.SetBinding(Button.TextProperty, "SyncText");

            var syncStatusLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            syncStatusLabel.SetBinding(VisualElement.IsVisibleProperty, "DALContainer.IsSyncInProgress");
            syncStatusLabel.SetBinding(Label.TextProperty, "SyncText");

            var syncHelpLabel = new Label { FontSize = 12, Margin = new Thickness(16, 0) };
            syncHelpLabel.SetBinding(Label.TextProperty, "SyncHelpText");

            var usernameCaption = new Label { VerticalOptions = LayoutOptions.Center };
            usernameCaption.SetBinding(Label.TextProperty, "UsernameText");
            var usernameLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
            usernameLabel.SetBinding(Label.TextProperty, "Username");
            var usernameRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 12),
                Children = { usernameCaption, usernameLabel }
            };

            var roleCaption = new Label { VerticalOptions = LayoutOptions.Center };
            roleCaption.SetBinding(Label.TextProperty, "RoleText");
            var rolePicker = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand };
            rolePicker.SetBinding(Picker.ItemsSourceProperty, "RoleMembers");
            rolePicker.SetBinding(Picker.SelectedItemProperty, "SelectedRoleMember");
            var roleChangedBehavior = new EventToCommandBehavior { EventName = "SelectedIndexChanged" };
            roleChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "RoleMemberChangedCommand");
            rolePicker.Behaviors.Add(roleChangedBehavior);
            var roleRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 12),
                Children = { roleCaption, rolePicker }
            };

            var pendingUploadsRow = CreateItem("PendingUploadsText", "PendingUploadsCommand");

            var localCacheRow = CreateItem("LocalCacheItemCountText", null, "CanViewLocalCache");
            var pendingItemsIndicator = new BoxView
            {
                Color = Color.Orange,
                WidthRequest = 10,
                HeightRequest = 10,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            pendingItemsIndicator.SetBinding(VisualElement.IsVisibleProperty, "LocalCacheHasPendingItems");
            localCacheRow.Children.Add(pendingItemsIndicator);

            var signOutButton = new Button { Margin = new Thickness(16, 8) };
            signOutButton.SetBinding(Button.TextProperty, "SignOutText");
            signOutButton.SetBinding(Button.CommandProperty, "SignOutCommand");

            var remindersRow = CreateItem("RemindersText", "RemindersSelectedCommand", "SupportsReminders");

            var groupsRow = CreateItem("GroupsText", "GroupsSelectedCommand");
            var groupsCountLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
            groupsCountLabel.SetBinding(Label.TextProperty, "GroupsCountText");
            groupsRow.Children.Add(groupsCountLabel);

            var dataRow = CreateItem("DataText", "DataSelectedCommand");
            var medicalRow = CreateItem("MedicalText", "MedicalSelectedCommand", "SupportsMedicalSettings");
            var resourcesRow = CreateItem("ResourcesText", "ResourcesSelectedCommand", "SupportsResourceSettings");
            var videoLibraryRow = CreateItem("AMSStrings.VideoLibrary", "VideoLibrarySelectedCommand", "SupportsVideoLibrarySettings");

            var keepMeSignedInRow = CreateItem("KeepMeSignedInText", null);
            var keepMeSignedInSwitch = new Switch { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
            keepMeSignedInSwitch.SetBinding(Switch.IsToggledProperty, "KeepMeSignedIn");
            keepMeSignedInRow.Children.Add(keepMeSignedInSwitch);

            var healthDataRow = CreateItem("HealthDataSectionTitle", "NavigateToHealthData", "AppUseHealthData");
            var notificationsRow = CreateItem("NotificationsText", null, "SupportsNotifications");

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        syncIndicator,
                        syncButton,
                        syncStatusLabel,
                        syncHelpLabel,
                        CreateSectionTitle("AccountSectionTitle"),
                        usernameRow,
                        roleRow,
                        pendingUploadsRow,
                        localCacheRow,
                        signOutButton,
                        CreateSectionTitle("PreferencesSectionTitle"),
                        remindersRow,
                        groupsRow,
                        dataRow,
                        medicalRow,
                        resourcesRow,
                        videoLibraryRow,
                        keepMeSignedInRow,
                        healthDataRow,
                        notificationsRow
                    }
                }
            };
        }

        private static Label CreateSectionTitle(string textPath)
        {
            var label = new Label { FontAttributes = FontAttributes.Bold, Margin = new Thickness(16, 24, 16, 8) };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private static StackLayout CreateItem(string textPath, string commandPath, string visiblePath = null)
        {
            var label = new Label { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, textPath);

            var item = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 12),
                Children = { label }
            };

            // A null command path leaves the row without a tap recognizer, so rows such as
            // keep-me-signed-in only host their added control.
            if (commandPath != null)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                item.GestureRecognizers.Add(tap);
            }

            // Without a visibility path the row stays visible.
            if (visiblePath != null)
                item.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

            return item;
        }
    }
}
