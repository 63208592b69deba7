  /*
   * Builds the settings screen in code and places it under the XAML-declared content, with each
   * generated control bound by property path to a view model that is supplied as BindingContext
   * from outside. The constructor puts the XAML content and the generated sections into one
   * scrolling stack. CreateSettingsSections adds the notification, calendar, video, cache, about
   * and sync-progress groups in that order, and uses two static helpers for the repeated button
   * and caption/value shapes. Most controls show or hide according to boolean view-model
   * properties, so the layout changes as those values change.
   */
  using AMSApp.Helpers;
  using AMSApp.Renderers;
  using AMSApp.ViewModels;
  using FenlaNor.AMS.AMSData;
  using FenlaNor.AMS.App;
  using FenlaNor.AMS.SC;
  using System;
  using System.Collections.Generic;
  using Xamarin.CommunityToolkit.Behaviors;
  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;

  namespace AMSApp.Views
  {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\SettingsPage.xaml")]
    public partial class SettingsPage : FPContentPage
    {
      #region Previewing
      /// <summary>
      /// Each get returns EmptyPreviewItems rather than building a list for this page.
      /// </summary>
      public override IList<IPreviewActionItem> PreviewActionItems
      {
        get { return EmptyPreviewItems; }
      }
      #endregion
      #region Constructors
      public SettingsPage()
      {
        InitializeComponent();
        // The page content laid out in the XAML is kept, and the code-built views are placed after
        // it. All bindings resolve against the BindingContext set
        // from outside; until it is set, every control shows its default value.
        var xamlContent = Content;
        var sections = new StackLayout();
        // When the XAML sets no content, the scroll view holds only the generated sections.
        if (xamlContent != null)
          sections.Children.Add(xamlContent);
        sections.Children.Add(CreateSettingsSections());
        // The scroll view replaces the content that InitializeComponent set. The sections are
        // stacked vertically and can be taller than the screen, so they are wrapped here.
        Content = new ScrollView { Content = sections };
      }
      #endregion
      #region Overrides
      protected override async void OnAppearing()
      {
        base.OnAppearing();
      }
      #endregion
      #region Layout
      private View CreateSettingsSections()
      {
        var root = new StackLayout();

        // Notifications
        var notificationsButton = new Button { Text = "Notifications" };
        // Only the command is bound. The caption is a fixed literal, while most other captions on
        // this page come from the view model.
        notificationsButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.ManageNotificationsCommand));
        root.Children.Add(notificationsButton);

        // Calendar
        var calendarTitle = new Label();
        calendarTitle.SetBinding(Label.TextProperty, nameof(SettingsViewModel.CalendarText));
        root.Children.Add(calendarTitle);

        var calendarSettingsLabel = new Label();
        calendarSettingsLabel.SetBinding(Label.TextProperty, nameof(SettingsViewModel.SettingsText));
        var calendarTap = new TapGestureRecognizer();
        // A tap on the label runs CalendarSelectedCommand. The label is hidden when
        // SupportsCalendarSettings is false, which leaves nothing to tap in that state.
        calendarTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SettingsViewModel.CalendarSelectedCommand));
        calendarSettingsLabel.GestureRecognizers.Add(calendarTap);
        calendarSettingsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.SupportsCalendarSettings));
        root.Children.Add(calendarSettingsLabel);

        // StartAndExpand lets the label take the spare width, which pushes the switch to the right
        // edge of the row.
        var autoSyncLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center };
        autoSyncLabel.SetBinding(Label.TextProperty, nameof(SettingsViewModel.AutoSyncToDeviceOnAMSSyncText));
        var autoSyncSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
        // Switch.IsToggled binds two-way by default, so flipping the switch writes
        // SyncToDeviceCalendarIsEnabled back to the view model.
        autoSyncSwitch.SetBinding(Switch.IsToggledProperty, nameof(SettingsViewModel.SyncToDeviceCalendarIsEnabled));
        var autoSyncRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { autoSyncLabel, autoSyncSwitch } };
        autoSyncRow.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.SupportsSyncToNativeCalendar));
        root.Children.Add(autoSyncRow);

        var clearCalendarButton = new Button();
        clearCalendarButton.SetBinding(Button.TextProperty, nameof(SettingsViewModel.ClearCalendarText));
        clearCalendarButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.ClearCalendarCommand));
        // This button shares its visibility condition with the auto-sync row, so the two appear
        // and disappear together.
        clearCalendarButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.SupportsSyncToNativeCalendar));
        // The accessibility name repeats the button text, so screen readers announce the same
        // words that are shown.
        clearCalendarButton.SetBinding(AutomationProperties.NameProperty, nameof(SettingsViewModel.ClearCalendarText));
        root.Children.Add(clearCalendarButton);

        // Video
        var videoSection = new StackLayout();
        // Hiding this container also hides all of its children, whatever their own visibility
        // bindings say.
        videoSection.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.AppCanManageVideo));

        var videoTitle = new Label();
        videoTitle.SetBinding(Label.TextProperty, nameof(SettingsViewModel.ManageVideoTitle));
        videoSection.Children.Add(videoTitle);

        var localStorageLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center };
        localStorageLabel.SetBinding(Label.TextProperty, nameof(SettingsViewModel.EnableLocalStorageAsMediaSourceText));
        var localStorageSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
        localStorageSwitch.SetBinding(Switch.IsToggledProperty, nameof(SettingsViewModel.AppUseLocalStorageAsMediaSource));
        // Switch.Toggled fires whenever IsToggled changes, and that includes a change pushed in by
        // the binding. The command can therefore run when the view model sets the value, not only
        // after a user tap.
        var localStorageToggled = new EventToCommandBehavior { EventName = nameof(Switch.Toggled) };
        localStorageToggled.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SettingsViewModel.AppUseLocalStorageAsMediaSourceCommand));
        localStorageSwitch.Behaviors.Add(localStorageToggled);
        videoSection.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { localStorageLabel, localStorageSwitch } });

        var localVideoButton = new Button();
        localVideoButton.SetBinding(Button.TextProperty, nameof(SettingsViewModel.LocalVideoText));
        localVideoButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.ManageLocalVideoCommand));
        // The local-video button is visible only while local storage is enabled, so it follows the
        // switch above.
        localVideoButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.AppUseLocalStorageAsMediaSource));
        videoSection.Children.Add(localVideoButton);

        var remoteVideoButton = new Button();
        remoteVideoButton.SetBinding(Button.TextProperty, nameof(SettingsViewModel.RemoteVideoText));
        remoteVideoButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.ManageRemoteVideoCommand));
        // The remote-video button depends on a separate combined flag. Turning the switch on is
        // not enough to show it.
        remoteVideoButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.AppUseLocalStorageAsMediaSourceAndIsOnline));
        videoSection.Children.Add(remoteVideoButton);

        root.Children.Add(videoSection);

        // Cache
        var cacheTitle = new Label();
        cacheTitle.SetBinding(Label.TextProperty, nameof(SettingsViewModel.CacheText));
        root.Children.Add(cacheTitle);

        // Each cache button is shown only when its feature flag is true. The calendar-items and
        // schedule-items buttons both depend on SupportsCalendarSettings.
        root.Children.Add(CreateCommandButton("Clear medical cache", nameof(SettingsViewModel.ClearMedicalCacheCommand), nameof(SettingsViewModel.SupportsMedicalSettings)));
        root.Children.Add(CreateCommandButton("Clear assessment cache", nameof(SettingsViewModel.ClearAssessmentCacheCommand), nameof(SettingsViewModel.SupportsAssessmentSettings)));
        root.Children.Add(CreateCommandButton("Clear calendar items", nameof(SettingsViewModel.ClearCalendarItemsCommand), nameof(SettingsViewModel.SupportsCalendarSettings)));
        root.Children.Add(CreateCommandButton("Clear schedule items", nameof(SettingsViewModel.ClearScheduleItemsCommand), nameof(SettingsViewModel.SupportsCalendarSettings)));

        // About
        var aboutTitle = new Label();
        aboutTitle.SetBinding(Label.TextProperty, nameof(SettingsViewModel.AboutSectionTitle));
        root.Children.Add(aboutTitle);

        // Each call gives one row: the caption on the left and the value pushed to the right.
        root.Children.Add(CreateValueRow(nameof(SettingsViewModel.VersionText), nameof(SettingsViewModel.Version)));
        root.Children.Add(CreateValueRow(nameof(SettingsViewModel.LastSyncText), nameof(SettingsViewModel.LastSyncDateTime)));

        var privacyButton = new Button();
        privacyButton.SetBinding(Button.TextProperty, nameof(SettingsViewModel.PrivacyAndTermsOfUseText));
        privacyButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.PrivacyAndTermsOfUseCommand));
        root.Children.Add(privacyButton);

        // Sync progress
        var syncProgress = new ProgressBar();
        // The dotted path is followed through DALContainer, so the bar is visible only while that
        // container's IsSyncInProgress is true.
        syncProgress.SetBinding(VisualElement.IsVisibleProperty,
          $"{nameof(SettingsViewModel.DALContainer)}.{nameof(DbAccessLayerContainer.IsSyncInProgress)}");
        // The path reads Progress through Manager and ServiceIO. ProgressBar clamps Progress to
        // the range 0 to 1, so a value of 0.4 fills 40 percent of the bar.
        syncProgress.SetBinding(ProgressBar.ProgressProperty,
          $"{nameof(SettingsViewModel.DALContainer)}.{nameof(DbAccessLayerContainer.Manager)}.{nameof(DbAccessManager.ServiceIO)}.{nameof(DbServiceIO.Progress)}");
        root.Children.Add(syncProgress);

        return root;
      }

      /// <summary>
      /// Builds a button with fixed text and binds its command and visibility to the given paths.
      /// Those paths resolve against the button's inherited BindingContext.
      /// </summary>
      private static Button CreateCommandButton(string text, string commandPath, string visibilityPath)
      {
        var button = new Button { Text = text };
        button.SetBinding(Button.CommandProperty, commandPath);
        button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
        return button;
      }

      /// <summary>
      /// Both labels take their text from binding paths, so the caption and the value can each
      /// change independently at run time.
      /// </summary>
      private static View CreateValueRow(string captionPath, string valuePath)
      {
        var caption = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
        caption.SetBinding(Label.TextProperty, captionPath);
        var value = new Label { HorizontalOptions = LayoutOptions.End };
        value.SetBinding(Label.TextProperty, valuePath);
        return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { caption, value } };
      }
      #endregion
    }
  }
