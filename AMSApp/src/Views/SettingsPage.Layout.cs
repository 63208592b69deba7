/*
 * Builds the settings page in code: a sync toolbar button, table cells bound to view-model
 * properties by name, and a sync progress bar.
 */
using Xamarin.Forms;
using AMSApp.Converters;
using AMSApp.Renderers;
using FPForms = FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views {

    /// <summary>
    /// SettingsPage
    /// </summary>
    public partial class SettingsPage : FPContentPage {

        private SettingsPage @this;

        private void InitializeComponent() {
            var toUpperCaseConverter = new ToUpperCaseConverter();
            var useIsBusyConverter = new UseIsBusyConverter();
            Resources = new ResourceDictionary();
            Resources.Add("notStringIsNullOrEmptyConverter", new NotStringIsNullOrEmptyConverter());
            Resources.Add("textConverter", new ListControlValueTextConverter());
            Resources.Add("backgroundColorConverter", new ListControlValueBackgroundColorConverter());
            Resources.Add("foregroundColorConverter", new ListControlValueForegroundColorConverter());
            Resources.Add("selectedBackgroundColorConverter", new ListControlValueSelectedBackgroundColorConverter());
            Resources.Add("selectedForegroundColorConverter", new ListControlValueSelectedForegroundColorConverter());
            Resources.Add("toUpperCaseConverter", toUpperCaseConverter);
            Resources.Add("cnvInvert", new InvertBoolenConverter());
            Resources.Add("useIsBusyConverter", useIsBusyConverter);
            @this = this;

            this.SetBinding(Page.TitleProperty, "Title");
            this.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.FromHex("#F2F2F2"), Color.FromHex("#010101"));
            SetBinding(Page.IsBusyProperty, new Binding("DALContainer.IsSyncInProgress", converter: useIsBusyConverter));
            SetValue(FPContentPage.StatusBarStyleProperty, StatusBarStyleConstants.StatusBarStyle);

            var syncItem = new HideableToolbarItem();
            syncItem.Order = ToolbarItemOrder.Primary;
            syncItem.Priority = 0;
            syncItem.SetBinding(MenuItem.CommandProperty, "Sync");
            syncItem.SetValue(MenuItem.IconProperty, (FileImageSource)"refresh.png");
            syncItem.SetBinding(MenuItem.TextProperty, "SyncText");
            syncItem.SetValue(HideableToolbarItem.IsVisibleProperty, true);
            syncItem.SetBinding(HideableToolbarItem.IsRotatingProperty, "DALContainer.IsSyncInProgress");
            syncItem.ToolbarItemParent = this;
            AutomationProperties.SetIsInAccessibleTree(syncItem, true);
            syncItem.SetBinding(AutomationProperties.NameProperty, "SyncText");
            syncItem.SetBinding(AutomationProperties.HelpTextProperty, "SyncHelpText");
            ToolbarItems.Add(syncItem);

            var layout = new AbsoluteLayout();
            layout.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            layout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

            var tableView = new FPTableView();
            tableView.Intent = TableIntent.Settings;
            AbsoluteLayout.SetLayoutBounds(tableView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(tableView, AbsoluteLayoutFlags.All);
            tableView.SetValue(TableView.HasUnevenRowsProperty, true);
            var root = new TableRoot();

            // Account
            var accountSection = new TableSection();
            accountSection.SetBinding(TableSectionBase.TitleProperty, new Binding("AccountSectionTitle", converter: toUpperCaseConverter));

            var usernameCell = new FPForms.ExtendedTextCell();
            usernameCell.SetBinding(TextCell.TextProperty, "UsernameText");
            usernameCell.SetBinding(TextCell.DetailProperty, "Username");
            usernameCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            usernameCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, false);
            accountSection.Add(usernameCell);

            var roleCell = new FPForms.AccessoryViewCell();
            roleCell.SetBinding(FPForms.AccessoryViewCell.TextProperty, "RoleText");
            var rolePicker = new FPPickerView();
            rolePicker.SetBinding(FPPickerView.ItemsSourceProperty, "RoleMembers");
            rolePicker.SetBinding(FPPickerView.SelectedItemProperty, "SelectedRoleMember");
            rolePicker.SetBinding(FPPickerView.SelectedItemChangedCommandProperty, "RoleMemberChangedCommand");
            rolePicker.SetValue(FPForms.FPButtonView.HorizontalTextAlignmentProperty, TextAlignment.End);
            rolePicker.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            roleCell.SetValue(FPForms.AccessoryViewCell.AccessoryViewProperty, rolePicker);
            accountSection.Add(roleCell);

            var pendingUploadsCell = new FPForms.ExtendedTextCell();
            pendingUploadsCell.SetBinding(TextCell.TextProperty, "PendingUploadsText");
            pendingUploadsCell.SetBinding(TextCell.CommandProperty, "PendingUploadsCommand");
            pendingUploadsCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            pendingUploadsCell.SetBinding(TextCell.DetailProperty, "LocalCacheItemCountText");
            pendingUploadsCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "CanViewLocalCache");
            pendingUploadsCell.SetBinding(FPForms.ExtendedTextCell.ShowDisclousureProperty, "LocalCacheHasPendingItems");
            accountSection.Add(pendingUploadsCell);

            var signOutCell = new FPForms.ExtendedTextCell();
            signOutCell.SetBinding(TextCell.TextProperty, "SignOutText");
            signOutCell.SetBinding(TextCell.CommandProperty, "SignOutCommand");
            accountSection.Add(signOutCell);
            root.Add(accountSection);

            // Preferences
            var preferencesSection = new TableSection();
            preferencesSection.SetBinding(TableSectionBase.TitleProperty, new Binding("PreferencesSectionTitle", converter: toUpperCaseConverter));

            var remindersCell = new FPForms.ExtendedTextCell();
            remindersCell.SetBinding(TextCell.TextProperty, "RemindersText");
            remindersCell.SetBinding(TextCell.CommandProperty, "RemindersSelectedCommand");
            remindersCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsReminders");
            preferencesSection.Add(remindersCell);

            var groupsCell = new FPForms.ExtendedTextCell();
            groupsCell.SetBinding(TextCell.TextProperty, "GroupsText");
            groupsCell.SetBinding(TextCell.CommandProperty, "GroupsSelectedCommand");
            groupsCell.SetBinding(TextCell.DetailProperty, "GroupsCountText");
            groupsCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            preferencesSection.Add(groupsCell);

            var dataCell = new FPForms.ExtendedTextCell();
            dataCell.SetBinding(TextCell.TextProperty, "DataText");
            dataCell.SetBinding(TextCell.CommandProperty, "DataSelectedCommand");
            preferencesSection.Add(dataCell);

            var medicalCell = new FPForms.ExtendedTextCell();
            medicalCell.SetBinding(TextCell.TextProperty, "MedicalText");
            medicalCell.SetBinding(TextCell.CommandProperty, "MedicalSelectedCommand");
            medicalCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsMedicalSettings");
            preferencesSection.Add(medicalCell);

            var resourcesCell = new FPForms.ExtendedTextCell();
            resourcesCell.SetBinding(TextCell.TextProperty, "ResourcesText");
            resourcesCell.SetBinding(TextCell.CommandProperty, "ResourcesSelectedCommand");
            resourcesCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsResourceSettings");
            preferencesSection.Add(resourcesCell);

            var videoLibraryCell = new FPForms.ExtendedTextCell();
            videoLibraryCell.SetBinding(TextCell.TextProperty, "AMSStrings.VideoLibrary");
            videoLibraryCell.SetBinding(TextCell.CommandProperty, "VideoLibrarySelectedCommand");
            videoLibraryCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsVideoLibrarySettings");
            preferencesSection.Add(videoLibraryCell);

            var keepMeSignedInCell = new ExtendedSwitchCell();
            keepMeSignedInCell.SetBinding(SwitchCell.TextProperty, "KeepMeSignedInText");
            keepMeSignedInCell.SetBinding(SwitchCell.OnProperty, "KeepMeSignedIn");
            preferencesSection.Add(keepMeSignedInCell);

            var healthDataCell = new FPForms.ExtendedTextCell();
            healthDataCell.SetBinding(TextCell.TextProperty, "HealthDataSectionTitle");
            healthDataCell.SetBinding(TextCell.CommandProperty, "NavigateToHealthData");
            healthDataCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "AppUseHealthData");
            healthDataCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            preferencesSection.Add(healthDataCell);

            var notificationsCell = new FPForms.ExtendedTextCell();
            notificationsCell.SetBinding(TextCell.TextProperty, "NotificationsText");
            notificationsCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsNotifications");
            notificationsCell.SetBinding(TextCell.CommandProperty, "ManageNotificationsCommand");
            notificationsCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            notificationsCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            preferencesSection.Add(notificationsCell);
            root.Add(preferencesSection);

            // Calendar
            var calendarSection = new TableSection();
            calendarSection.SetBinding(TableSectionBase.TitleProperty, "CalendarText");

            var calendarSettingsCell = new FPForms.ExtendedTextCell();
            calendarSettingsCell.SetBinding(TextCell.TextProperty, "SettingsText");
            calendarSettingsCell.SetBinding(TextCell.CommandProperty, "CalendarSelectedCommand");
            calendarSettingsCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsCalendarSettings");
            calendarSection.Add(calendarSettingsCell);

            var autoSyncCell = new ExtendedSwitchCell();
            autoSyncCell.SetBinding(SwitchCell.TextProperty, "AutoSyncToDeviceOnAMSSyncText");
            autoSyncCell.SetBinding(SwitchCell.OnProperty, "SyncToDeviceCalendarIsEnabled");
            autoSyncCell.SetBinding(ExtendedSwitchCell.IsVisibleProperty, "SupportsSyncToNativeCalendar");
            calendarSection.Add(autoSyncCell);

            var clearCalendarCell = new FPForms.ExtendedTextCell();
            clearCalendarCell.SetBinding(TextCell.TextProperty, "ClearCalendarText");
            clearCalendarCell.SetBinding(TextCell.CommandProperty, "ClearCalendarCommand");
            clearCalendarCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsSyncToNativeCalendar");
            clearCalendarCell.SetValue(FPForms.ExtendedTextCell.DisclousureImageProperty, "remove.png");
            clearCalendarCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            AutomationProperties.SetIsInAccessibleTree(clearCalendarCell, true);
            clearCalendarCell.SetBinding(AutomationProperties.NameProperty, "ClearCalendarText");
            calendarSection.Add(clearCalendarCell);
            root.Add(calendarSection);

            // Manage video
            var manageVideoSection = new TableSection();
            manageVideoSection.SetBinding(TableSectionBase.TitleProperty, new Binding("ManageVideoTitle", converter: toUpperCaseConverter));

            var localStorageCell = new ExtendedSwitchCell();
            localStorageCell.SetBinding(ExtendedSwitchCell.IsVisibleProperty, "AppCanManageVideo");
            localStorageCell.SetBinding(SwitchCell.TextProperty, "EnableLocalStorageAsMediaSourceText");
            localStorageCell.SetBinding(SwitchCell.OnProperty, "AppUseLocalStorageAsMediaSource");
            localStorageCell.SetBinding(ExtendedSwitchCell.OnChangeCommandProperty, "AppUseLocalStorageAsMediaSourceCommand");
            manageVideoSection.Add(localStorageCell);

            var localVideoCell = new FPForms.ExtendedTextCell();
            localVideoCell.SetBinding(TextCell.TextProperty, "LocalVideoText");
            localVideoCell.SetBinding(TextCell.CommandProperty, "ManageLocalVideoCommand");
            localVideoCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            localVideoCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "AppUseLocalStorageAsMediaSource");
            manageVideoSection.Add(localVideoCell);

            var remoteVideoCell = new FPForms.ExtendedTextCell();
            remoteVideoCell.SetBinding(TextCell.TextProperty, "RemoteVideoText");
            remoteVideoCell.SetBinding(TextCell.CommandProperty, "ManageRemoteVideoCommand");
            remoteVideoCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            remoteVideoCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "AppUseLocalStorageAsMediaSourceAndIsOnline");
            manageVideoSection.Add(remoteVideoCell);
            root.Add(manageVideoSection);

            // Cache
            var cacheSection = new TableSection();
            cacheSection.SetBinding(TableSectionBase.TitleProperty, new Binding("CacheText", converter: toUpperCaseConverter));

            var medicalCacheCell = new FPForms.ExtendedTextCell();
            medicalCacheCell.SetValue(TextCell.TextProperty, "Medical");
            medicalCacheCell.SetBinding(TextCell.CommandProperty, "ClearMedicalCacheCommand");
            medicalCacheCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            medicalCacheCell.SetValue(FPForms.ExtendedTextCell.DisclousureImageProperty, "trash.png");
            medicalCacheCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsMedicalSettings");
            cacheSection.Add(medicalCacheCell);

            var assessmentCacheCell = new FPForms.ExtendedTextCell();
            assessmentCacheCell.SetValue(TextCell.TextProperty, "Assessments");
            assessmentCacheCell.SetBinding(TextCell.CommandProperty, "ClearAssessmentCacheCommand");
            assessmentCacheCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            assessmentCacheCell.SetValue(FPForms.ExtendedTextCell.DisclousureImageProperty, "trash.png");
            assessmentCacheCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsAssessmentSettings");
            cacheSection.Add(assessmentCacheCell);

            var sessionsCacheCell = new FPForms.ExtendedTextCell();
            sessionsCacheCell.SetValue(TextCell.TextProperty, "Sessions");
            sessionsCacheCell.SetBinding(TextCell.CommandProperty, "ClearCalendarItemsCommand");
            sessionsCacheCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            sessionsCacheCell.SetValue(FPForms.ExtendedTextCell.DisclousureImageProperty, "trash.png");
            sessionsCacheCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsCalendarSettings");
            cacheSection.Add(sessionsCacheCell);

            var scheduleCacheCell = new FPForms.ExtendedTextCell();
            scheduleCacheCell.SetValue(TextCell.TextProperty, "Schedule items");
            scheduleCacheCell.SetBinding(TextCell.CommandProperty, "ClearScheduleItemsCommand");
            scheduleCacheCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            scheduleCacheCell.SetValue(FPForms.ExtendedTextCell.DisclousureImageProperty, "trash.png");
            scheduleCacheCell.SetBinding(FPForms.ExtendedTextCell.IsVisibleProperty, "SupportsCalendarSettings");
            cacheSection.Add(scheduleCacheCell);
            root.Add(cacheSection);

            // About
            var aboutSection = new TableSection();
            aboutSection.SetBinding(TableSectionBase.TitleProperty, new Binding("AboutSectionTitle", converter: toUpperCaseConverter));

            var versionCell = new FPForms.ExtendedTextCell();
            versionCell.SetBinding(TextCell.TextProperty, "VersionText");
            versionCell.SetBinding(TextCell.DetailProperty, "Version");
            versionCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            versionCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, false);
            aboutSection.Add(versionCell);

            var lastSyncCell = new FPForms.ExtendedTextCell();
            lastSyncCell.SetBinding(TextCell.TextProperty, "LastSyncText");
            lastSyncCell.SetBinding(TextCell.DetailProperty, "LastSyncDateTime");
            lastSyncCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            lastSyncCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, false);
            aboutSection.Add(lastSyncCell);

            var privacyCell = new FPForms.ExtendedTextCell();
            privacyCell.SetBinding(TextCell.TextProperty, "PrivacyAndTermsOfUseText");
            privacyCell.SetBinding(TextCell.CommandProperty, "PrivacyAndTermsOfUseCommand");
            privacyCell.SetValue(FPForms.ExtendedTextCell.DetailLocationProperty, FPForms.TextCellDetailLocation.Right);
            privacyCell.SetValue(FPForms.ExtendedTextCell.ShowDisclousureProperty, true);
            aboutSection.Add(privacyCell);
            root.Add(aboutSection);

            tableView.Root = root;
            layout.Children.Add(tableView);

            var progressBar = new FPProgressBar();
            progressBar.SetBinding(VisualElement.IsVisibleProperty, "DALContainer.IsSyncInProgress");
            progressBar.SetBinding(ProgressBar.ProgressProperty, "DALContainer.Manager.ServiceIO.Progress");
            AbsoluteLayout.SetLayoutBounds(progressBar, new Rectangle(0d, 0d, 1d, 5d));
            AbsoluteLayout.SetLayoutFlags(progressBar, AbsoluteLayoutFlags.WidthProportional);
            layout.Children.Add(progressBar);

            SetValue(ContentPage.ContentProperty, layout);
        }
    }
}
