/*
 * Acts as the app's startup and navigation coordinator. It shows a busy page, loads the
 * configuration and rebuilds a data-access container from the sign-in preferences. It then shows
 * sign-in, asks for biometric or passcode access, or builds the flyout main page. After the main
 * page exists, InitMainPage subscribes to the container's sync events, which switch the idle
 * timer, refresh the badge count and show sync errors. The first time the detail page appears, any
 * playlist or stored file handed over by the platform is opened. Static factories build tabbed,
 * carousel and filter pages for view models, with layouts that can differ between phone and other
 * idioms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AMSApp.Renderers;
using AMSApp.Settings;
using AMSApp.Shared;
using AMSApp.ViewModels;
using AMSApp.Views;
using Azure.Core;
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.MatchView;
using DalneTor.Metadata.Serialization;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Binding = Xamarin.Forms.Binding;
using DateTime = System.DateTime;
using MenuItem = Xamarin.Forms.MenuItem;
using Task = System.Threading.Tasks.Task;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Holds the current data-access container and preferences, and reads and replaces the
    /// application's root page. DALContainer and MainPage are the state that the startup flow, the
    /// sync handlers and the file-opening paths all share.
    /// </summary>
    public class AppHelper
    {
        private App _application;
        /// <summary>
        /// Set to true only at the end of HandleAccessAllowed, after the main page is shown and the
        /// last-sync check has finished.
        /// </summary>
        public bool IsLoaded { get; set; }
        /// <summary>
        /// Passed through to ShowSignIn and GetMainModel; nothing in this class assigns it.
        /// </summary>
        public static object UIParent { get; set; }
        /// <summary>
        /// Static slot read by SelectPersonPage_FiltersChanged to find the active container,
        /// because that handler is static and has no instance of its own.
        /// </summary>
        public static AppHelper FPCurrent { get; set; }
        public PreferencesHelper Preferences { get; set; }
        /// <summary>
        /// Null until StartAsync, InitMainPage or SetDALContainer assigns it; the sync handlers,
        /// OpenFile and OpenPlaylistFromEdl all read it.
        /// </summary>
        public DbAccessLayerContainer DALContainer { get; set; }
        public ProductParams ProductParams { get; set; }
        /// <summary>
        /// Used to marshal the sync-event UI work onto the main thread, because sync events may be
        /// raised from other threads.
        /// </summary>
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();
        private IPlatformApp _platformApp { get; set; } = Resolver.Resolve<IPlatformApp>();


        /// <summary>
        /// Builds Preferences from the user-preference store and the password-hasher services, so
        /// the preferences exist before StartAsync reads them.
        /// </summary>
        public AppHelper(App application)
        {
            _application = application;
            Preferences = new PreferencesHelper(DependencyService.Get<IUserPreferences>(), DependencyService.Get<IPasswordHasherHelper>(), Resolver.Resolve<IPasswordHasherFactory>());
        }

        /// <summary>
        /// nameof makes the value the identifier text itself, so renaming the constant also changes
        /// the string.
        /// </summary>
        public const string OpenPlaylist = nameof(OpenPlaylist);

        /// <summary>
        /// Makes a navigation page that wraps a busy page the root page, with its navigation bar
        /// hidden. Colors come from the sign-in resources, with Color.White and Color.Gray passed
        /// as the fallbacks for the lookups.
        /// </summary>
        public void Init()
        {
            int backColor = FPColor.White;
            int progressBarColor = FPColor.Black;


            // The resource Color is converted through ToUint and cast to int, because
            // BusyViewModel takes packed int colors.
            backColor = (int)LayoutBuilder.ToUint(BusyPage2.TryGetResourceByName("SignInPageBackgroundColor", Color.White));
            progressBarColor = (int)LayoutBuilder.ToUint(BusyPage2.TryGetResourceByName("SignInActivityIndicatorColor", Color.Gray));

            var busyViewModel = new BusyViewModel("", backColor, progressBarColor, null);
            var busyPage = new BusyPage2 { BindingContext = busyViewModel };
            NavigationPage.SetHasNavigationBar(busyPage, false);
            MainPage = new FPNavigationPage(busyPage) { BarTextColor = Color.White };

        }

        /// <summary>
        /// Reads and writes Application.Current.MainPage, so setting it replaces the root page of
        /// the whole window, and reading it returns whatever the app shows now.
        /// </summary>
        public Page MainPage
        {
            get
            {
                return Application.Current.MainPage;
            }
            set
            {
                Application.Current.MainPage = value;
            }
        }

        /// <summary>
        /// Attached to the detail page's Appearing event in HandleAccessAllowed, and used to run
        /// work that the platform queued at launch once the main UI is visible.
        /// </summary>
        internal void Detail_Appearing(object sender, EventArgs e)
        {
            var masterDetail = MainPage as FlyoutPage;
            if (masterDetail != null)
            {
                // Detaching first makes the queued launch work run on the first appearance only;
                // returning to the detail page later does not reopen the same playlist or file.
                masterDetail.Detail.Appearing -= Detail_Appearing;
            }

            // A non-null value means the platform was asked to open a playlist when the app
            // launched.
            PlaylistParams arg = _platformApp.GetPlaylistParams();
            if (arg != null)
            {
                OpenPlaylistFromEdl(arg);
            }

            // A non-null value means a stored file was requested (for example from a
            // notification), and it is opened by its id and file name.
            var filePathParam = _platformApp.GetStoredFileParams();
            if (filePathParam != null)
            {
                OpenFile(filePathParam.StoredFileId, filePathParam.FileName);
            }
        }

        /// <summary>
        /// Opens a stored file only when a network is available; offline it does nothing. A sync of
        /// the person folders and the site parameters must finish before the download can start.
        /// </summary>
        private async void OpenFile(int fileId, string fileName)
        {
            IFileViewer viewer = DependencyService.Get<IFileViewer>();
            IReachability reachability = Resolver.Resolve<IReachability>();
            IAMSStrings amsStrings = DependencyService.Get<IAMSStrings>();
            IFPFileStorage fileStorage = IFPFileStorageFactory.Get();

            if (reachability.IsNetworkAvailable)
            {
                SiteParametersContext store;
                SyncParams syncParams;
                // The data-access layer stays open only while the store colors and the sync
                // parameters are read. FetchTables is replaced with just PersonFolder and
                // SiteParams, so the sync before the download is narrower than a full sync.
                using (IAppDataAccess dal = DALContainer.OpenDAL())
                {
                    store = DALContainer.UserContext.GetStore();
                    syncParams = SyncParams.GetSyncAllSyncParams(dal);
                    syncParams.FetchTables = new DbTable[] { DbTable.PersonFolder, DbTable.SiteParams };
                }

                // The modal busy page is pushed on the navigation of the page that is current now,
                // and later dialogs attach to that same page.
                Page page = GetCurrentPage();
                IFPNavigation nav = FPNavigationFactory.Get(page.Navigation);
                // The busy message reads as the localized Downloading text, a space, then the file
                // name, shown in the store's assessment-entry colors. Its single button is
                // labelled with the Cancel string.
                BusyViewModel busyViewModel = new BusyViewModel(amsStrings.Downloading + " " + fileName, store.IOSAssessmentEntryAppContentBackgroundColor, store.IOSAssessmentEntryAppContentTextColor, null)
                {
                    OKText = amsStrings.Cancel
                };

                Page busyPage = await NavigationHelperMappings.Instance.GetPage<BusyViewModel>(busyViewModel);

                // The modal is pushed without animation before the sync starts, so the user sees
                // progress and can cancel during both the sync and the download.
                await nav.PushModalAsync(busyPage, false);
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                // Cancelling cancels the token that Download receives and closes the modal. The
                // ModalStack check avoids popping when no modal is open, for example when another
                // path has already popped it.
                busyViewModel.OnDone += async (s, e) =>
                {
                    cancellationTokenSource.Cancel();
                    if (nav.ModalStack.Count > 0)
                        await nav.PopModalAsync(false);
                };
                // The download starts only after this sync returns Succeeded; any other status
                // goes to the error alert.
                SyncResult syncResult = await SyncQueue.EnqueueMessage(syncParams, true, DALContainer);
                if (syncResult.Status == SyncResultStatus.Succeeded)
                {
                    FileHelper.OpenFileResponse response = await FileHelper.Download(DALContainer, fileStorage, fileId, fileName, null, store, cancellationTokenSource.Token, _platformApp);
                    // After a cancellation the OnDone handler has already closed the modal, so
                    // nothing more happens. For any other result the busy modal is popped if it is
                    // still there, and HandleOpenFileResult shows the file or reports the outcome.
                    if (response.Result != FileHelper.OpenFileResult.DownloadCancelled)
                    {
                        if (nav.ModalStack.Count > 0)
                            await nav.PopModalAsync(false);

                        await FileHelper.HandleOpenFileResult(DALContainer, viewer, new NavigationHelper(nav, NavigationHelperMappings.Instance), DialogFactory.Get(page), amsStrings, response, _platformApp);
                    }
                }
                else
                {
                    // The file name is appended to a fixed English message, and no download is
                    // attempted.
                    await page.DisplayAlert(amsStrings.Error, "An error has occurred trying to open " + fileName, amsStrings.OK);
                }
            }
        }

        /// <summary>
        /// Attached by GetTabbedViewModel to multi-tab pages. The casts throw if the sender is not
        /// an FPTabbedPage or its BindingContext is not a TabbedViewModel.
        /// </summary>
        private static void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            FPTabbedPage mainTab = (FPTabbedPage)sender;
            TabbedViewModel model = (TabbedViewModel)mainTab.BindingContext;
            model.RaiseChanged();
        }

        /// <summary>
        /// On phones, returns a generic FilterPage whose SelectableItemViewModel wraps the
        /// deliveries model's groupings. On other idioms, returns a SelectDeliveriesPage bound
        /// directly to the deliveries model.
        /// </summary>
        public static Page GetSelectDeliveriesViewModel(SelectDeliveriesViewModel playersEventsModel, IFPDevice device)
        {
            if (device.Idiom == AppTargetIdiom.Phone)
            {
                var filterPage = new FilterPage();
                filterPage.IconImageSource = "multiselect.png";
                SiteParametersContext store;
                // The data-access layer is opened only around GetStore, which the selectable-item
                // model needs for its styling values.
                using (playersEventsModel.DALContainer.OpenDAL())
                {
                    store = playersEventsModel.DALContainer.UserContext.GetStore();
                }

                var selectableItemViewModel = new SelectableItemViewModel(
                    playersEventsModel.ToGroupings(),
                    playersEventsModel.Title,
                    store,
                    Resolver.Resolve<IAMSStrings>().Apply);

                // Both the deliveries model and the selectable-item model get a NavigationManager
                // on the same filter page, so either one can navigate from it.
                playersEventsModel.NavigationManager = new NavigationManager(filterPage);
                // IsBusy is true while the deliveries model applies the chosen selection, and is
                // cleared once Apply completes.
                selectableItemViewModel.OnDone += async (s, e) =>
                {
                    ((SelectableItemViewModel)s).IsBusy = true;
                    await playersEventsModel.Apply();
                    ((SelectableItemViewModel)s).IsBusy = false;
                };
                selectableItemViewModel.NavigationManager = new NavigationManager(filterPage);
                filterPage.BindingContext = selectableItemViewModel;
                return filterPage;
            }
            else
            {
                var deliveriesPage = new SelectDeliveriesPage
                {
                    BindingContext = playersEventsModel
                };
                playersEventsModel.NavigationManager = new NavigationManager(deliveriesPage);
                return deliveriesPage;
            }

        }

        /// <summary>
        /// Returns six items with priorities 0 to 5: follow-up, edit, delete, cancel, save and
        /// save-all. Every binding path gets the prefix, so with the prefix
        /// "SelectedConsultationDetailsModel." the edit command binds to
        /// "SelectedConsultationDetailsModel.EditCommand". Save and save-all share one icon.
        /// </summary>
        public static List<ToolbarItem> GetConsultationDefaultToolbarItems(FPContentPage parent, string prefix, IFPDevice device)
        {
            return new List<ToolbarItem>
            {
                GetToolbarItem(parent, 0, "quickaction_icon_add.png", prefix + "FollowUpCommand", prefix + "FollowUpText", prefix + "IsFollowUpVisible", device),
                GetToolbarItem(parent, 1, "quickaction_icon_compose.png", prefix + "EditCommand", prefix + "EditText", prefix + "IsEditVisible", device),
                GetToolbarItem(parent, 2, "trash.png", prefix + "DeleteCommand", prefix + "DeleteText", prefix + "IsDeleteVisible", device),
                GetToolbarItem(parent, 3, "quickaction_icon_stop.png", prefix + "CancelCommand", prefix + "CancelText", prefix + "IsCancelVisible", device),
                GetToolbarItem(parent, 4, "quickaction_icon_confirmation.png", prefix + "SaveCommand", prefix + "SaveText", prefix + "IsSaveVisible", device),
                GetToolbarItem(parent, 5, "quickaction_icon_confirmation.png", prefix + "SaveAllCommand", prefix + "SaveAllText", prefix + "IsSaveAllVisible", device)
            };


        }

        /// <summary>
        /// Command, text and visibility are bound by path, not by value, so they follow the item's
        /// binding context as it changes. The icon is set only when the runtime platform equals the
        /// device's UWP value; elsewhere it is null and only the bound text shows.
        /// </summary>
        private static HideableToolbarItem GetToolbarItem(FPContentPage parent, int priority, string imageSource, string command, string text, string isVisible, IFPDevice device)
        {
            var tb = new HideableToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = priority,
                IconImageSource = device.RuntimePlatform == device.UWP ? imageSource : null,
                ToolbarItemParent = parent
            };
            tb.SetBinding(MenuItem.CommandProperty, command);
            tb.SetBinding(MenuItem.TextProperty, text);
            tb.SetBinding(HideableToolbarItem.IsVisibleProperty, isVisible);
            // Puts the item into the accessibility tree so screen readers can reach it.
            AutomationProperties.SetIsInAccessibleTree(tb, true);
            Resolver.Resolve<IFPAccessibilityProperties>().SetDescription(tb, text);
            return tb;
        }

        /// <summary>
        /// Builds a tabbed page with up to two tabs: a carousel of consultations when the list is
        /// not empty, and an injury layout page when InjuryModel is set. The tabbed page's title
        /// follows the current tab. A model that is not a ConsultationDefaultViewModel gives null
        /// from the as-cast, and the Title assignment then throws.
        /// </summary>
        public static Page ConsultationDefaultPage(object model)
        {
            ConsultationDefaultViewModel typedModel = model as ConsultationDefaultViewModel;
            IAMSStrings amsStrings = DependencyService.Get<IAMSStrings>();
            var consultationDefaultPage = new FPTabbedPage
            {
                Title = typedModel.Title
            };
            consultationDefaultPage.CurrentPageChanged += ConsultationDefaultPage_CurrentPageChanged;
            // Declared as null first so the lambda can refer to itself and unsubscribe when the
            // page is removed.
            FPTabbedPage.OnParentSetHandler onParentSetChanged = null;
            onParentSetChanged = (s, e) => {
                // A true value marks the page being removed from its parent; false marks it being
                // attached.
                bool isRemoving = e.Item;
                if (isRemoving)
                {
                    // On removal, every IDisposable carousel item is disposed and every LayoutPage
                    // child gets OnPopped. Both handlers are then detached, so the page keeps no
                    // subscriptions after it leaves the navigation stack.
                    foreach (Page child in consultationDefaultPage.Children)
                    {
                        if (child is FPCarouselPage carouselPage)
                        {
                            foreach (var item in carouselPage.Carousel.ItemsSource)
                            {
                                if (item is IDisposable disposableLayoutViewModel)
                                {
                                    disposableLayoutViewModel.Dispose();
                                }
                            }

                        }
                        if (child is LayoutPage layoutPage)
                        {
                            layoutPage.OnPopped();
                        }

                    }
                    consultationDefaultPage.CurrentPageChanged -= ConsultationDefaultPage_CurrentPageChanged;
                    consultationDefaultPage.OnParentSetChanged -= onParentSetChanged;
                }
                // Runs on both attach and removal, so the model learns about each change of
                // parent.
                typedModel.OnParentSet?.Invoke(typedModel, isRemoving);
            };
            consultationDefaultPage.OnParentSetChanged += onParentSetChanged;

            IFPDevice device = Resolver.Resolve<IFPDevice>();



            // The carousel tab is created only when there is at least one consultation. With an
            // empty list, only the injury tab (if any) is added.
            if (typedModel.ConsultationsByMedicalEventModel.Count > 0)
            {
                // The title uses a 1-based position. For example, a selected item at index 2 of 5
                // gives GetTitle(amsStrings, 3, 5). A selection missing from the list gives
                // IndexOf -1, which becomes position 0.
                var carouselPage = new FPCarouselPage
                {
                    BindingContext = typedModel,
                    IconImageSource = "consultations_20.png",
                    Title = ConsultationListPageViewModel.GetTitle(amsStrings, typedModel.ConsultationsByMedicalEventModel.IndexOf(typedModel.SelectedConsultationDetailsModel) + 1, typedModel.ConsultationsByMedicalEventModel.Count)
                };
                // The toolbar items bind through the carousel page's context, typedModel, into
                // whichever consultation is selected, so their commands always act on the visible
                // one.
                foreach (var item in GetConsultationDefaultToolbarItems(carouselPage, "SelectedConsultationDetailsModel.", device))
                    carouselPage.ToolbarItems.Add(item);
                // Gives every consultation a NavigationManager on the carousel page, so navigation
                // from any slide goes through the same page.
                Action<LayoutViewModel> show = cm =>
                {
                    cm.NavigationManager = new NavigationManager(carouselPage);
                    // Each consultation model is registered by instance, because the template
                    // selector looks templates up by the item object itself; the items are bound after.
                    carouselPage.DataTemplateSelector.Register(cm, new DataTemplate(typeof(LayoutView)));
                };
                foreach (LayoutViewModel cm in typedModel.ConsultationsByMedicalEventModel)
                    show(cm);
                // A follow-up saved from the page is added to it.
                typedModel.ConsultationsByMedicalEventModel.CollectionChanged += (s, e2) =>
                {
                    // Only the newly added items get a NavigationManager and a template; items
                    // that are already registered keep theirs.
                    foreach (LayoutViewModel cm in e2.NewItems)
                        show(cm);
                };
                // ItemsSource and SelectedItem resolve against typedModel, the carousel page's
                // binding context, so swiping changes the selected consultation that the toolbar
                // bindings use.
                carouselPage.Carousel.SetBinding(CarouselLayout.ItemsSourceProperty, "ConsultationsByMedicalEventModel");
                carouselPage.Carousel.SetBinding(CarouselLayout.SelectedItemProperty, "SelectedConsultationDetailsModel");
                consultationDefaultPage.Children.Add(carouselPage);
                // Swiping changes only the carousel's selected item, not the selected tab, so
                // CurrentPageChanged does not fire. The handler is called directly so the tabbed
                // page picks up the new position title.
                carouselPage.Carousel.PropertyChanged += (s, e2) =>
                {
                    if(e2.PropertyName == CarouselLayout.SelectedItemProperty.PropertyName)
                    {
                        carouselPage.Title = ConsultationListPageViewModel.GetTitle(amsStrings, typedModel.ConsultationsByMedicalEventModel.IndexOf(typedModel.SelectedConsultationDetailsModel) + 1, typedModel.ConsultationsByMedicalEventModel.Count);
                        ConsultationDefaultPage_CurrentPageChanged(consultationDefaultPage, EventArgs.Empty);
                    }
                };
            }
            // The injury tab gets its own NavigationManager, so the injury layout navigates from
            // its own page.
            if (typedModel.InjuryModel != null)
            {
                var injuryPage = new LayoutPage
                {
                    BindingContext = typedModel.InjuryModel
                };
                typedModel.InjuryModel.NavigationManager = new NavigationManager(injuryPage);
                injuryPage.IconImageSource = "bodychart2.png";
                injuryPage.Title = amsStrings.Injury;
                consultationDefaultPage.Children.Add(injuryPage);
            }
            // Called once after the tabs are added, so the tabbed page's title matches the first
            // tab before any change.
            ConsultationDefaultPage_CurrentPageChanged(consultationDefaultPage, EventArgs.Empty);


            return consultationDefaultPage;
        }

        /// <summary>
        /// The title is copied from the current tab; for the carousel this includes the position
        /// text. When there is no current page, the title is left unchanged.
        /// </summary>
        private static void ConsultationDefaultPage_CurrentPageChanged(object sender, EventArgs e)
        {
            FPTabbedPage page = (FPTabbedPage)sender;
            if(page.CurrentPage is FPCarouselPage carouselPage)
            {
                page.Title = carouselPage.Title;
            }
            else if (page.CurrentPage != null)
            {
                page.Title = page.CurrentPage.Title;
            }
        }
        /// <summary>
        /// A content page whose whole content is a CarouselLayout, with the horizontal scrollbar
        /// hidden. Each instance has its own template selector, so registrations never leak between
        /// pages.
        /// </summary>
        public class FPCarouselPage : FPContentPage
        {
            public RegisterableDataTemplateSelector DataTemplateSelector;
            public CarouselLayout Carousel { get; set; }

            public FPCarouselPage()
            {
                DataTemplateSelector = new RegisterableDataTemplateSelector();
                Content = Carousel = new CarouselLayout { ItemTemplate = DataTemplateSelector, HorizontalScrollBarVisibility = ScrollBarVisibility.Never };
            }

            /// <summary>
            /// Looks templates up per item with the dictionary's default comparer, so matching
            /// follows the item's Equals and GetHashCode. Registering the same item again replaces
            /// its template, and an item that was never registered gets a null template.
            /// </summary>
            public class RegisterableDataTemplateSelector : DataTemplateSelector
            {
                public void Register(object model, DataTemplate view)
                {
                    _dict[model] = view;
                }

                /// <summary>
                /// Keeps a reference to every registered model for as long as the selector lives.
                /// </summary>
                Dictionary<object, DataTemplate> _dict = new Dictionary<object, DataTemplate>();
                protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
                {
                    if (_dict.TryGetValue(item, out DataTemplate template))
                        return template;

                    return null;
                }
            }
        }
        /// <summary>
        /// Works like GetSelectDeliveriesViewModel, but on phones a tap on the Zones group opens a
        /// dedicated zone picker instead of the default item handling.
        /// </summary>
        public static Page GetPlayersEventsViewModel(PlayersEventsViewModel playersEventsModel, IFPDevice device)
        {

            if (device.Idiom == AppTargetIdiom.Phone)
            {
                IAMSStrings amsStrings = Resolver.Resolve<IAMSStrings>();
                var filterPage = new FilterPage();

                filterPage.IconImageSource = "multiselect.png";
                SiteParametersContext store;
                using (playersEventsModel.DALContainer.OpenDAL())
                {
                    store = playersEventsModel.DALContainer.UserContext.GetStore();
                }

                var selectableItemViewModel = new SelectableItemViewModel(
                    playersEventsModel.ToGroupings(),
                    playersEventsModel.Title,
                    store,
                    Resolver.Resolve<IAMSStrings>().Apply);
                // The group key is compared with the localized Zones string. Setting Handled keeps
                // the selectable-item model from processing the tap itself. The push uses the
                // players model's NavigationManager, which is assigned below before any tap can
                // happen.
                selectableItemViewModel.OnItemSelected += async (s, e) =>
                {
                    if (e.SelectedItem.Key == amsStrings.Zones)
                    {
                        e.Handled = true;
                        // The collection wraps only the tapped group, so the zone picker lists
                        // only zones.
                        RangeObservableCollection<Grouping<string, ICheckableItem>> fakeGrouping = new RangeObservableCollection<Grouping<string, ICheckableItem>>();
                        fakeGrouping.Add(e.SelectedItem);
                        ZonePickerViewModel zpvm = new ZonePickerViewModel(fakeGrouping, e.SelectedItem.Key, selectableItemViewModel.Store, amsStrings.Search);
                        await
                            playersEventsModel.NavigationManager.GetNavigation()
                                .PushAsync<ZonePickerViewModel>(zpvm, "SelectableItemPage");
                    }
                };

                playersEventsModel.NavigationManager = new NavigationManager(filterPage);
                selectableItemViewModel.OnDone += async (s, e) =>
                {
                    ((SelectableItemViewModel)s).IsBusy = true;
                    await playersEventsModel.Apply();
                    ((SelectableItemViewModel)s).IsBusy = false;
                };
                selectableItemViewModel.NavigationManager = new NavigationManager(filterPage);
                filterPage.BindingContext = selectableItemViewModel;
                return filterPage;
            }
            else
            {
                var playersEventsPage = new PlayersEventsPage
                {
                    BindingContext = playersEventsModel
                };
                playersEventsModel.NavigationManager = new NavigationManager(playersEventsPage);
                return playersEventsPage;
            }
        }

        /// <summary>
        /// With exactly one tab, that tab's page is returned on its own, without a tab bar.
        /// Otherwise an FPTabbedPage holds every tab page, and with zero tabs it is empty. Each tab
        /// is a model and a string that together select the page through NavigationHelperMappings.
        /// </summary>
        public static async System.Threading.Tasks.Task<Page> GetTabbedViewModel(object model)
        {
            Page returnVal = null;


            TabbedViewModel typedModel = model as TabbedViewModel;
            if (typedModel.Tabs.Count == 1)

            {
                Page page = await NavigationHelperMappings.Instance.GetPage(typedModel.Tabs[0].Item1, typedModel.Tabs[0].Item2);
                // Models that take a NavigationManager get one on their own page, so they navigate
                // inside their own tab.
                if (typedModel.Tabs[0].Item1 is ISupportNavigationManager nm)
                {
                    nm.NavigationManager = new NavigationManager(page);
                }
                returnVal = page;
            }
            else
            {

                FPTabbedPage mainTab = new FPTabbedPage
                {
                    UseSafeArea = typedModel.UseSafeArea,
                    TitleMatchesChild = typedModel.TitleMatchesChild,
                    Title = typedModel.Title,
                    BindingContext = typedModel
                };
                // Pages are built one after another with await, so the tab order matches the order
                // of Tabs.
                foreach (var t in typedModel.Tabs)
                {
                    Page page = await NavigationHelperMappings.Instance.GetPage(t.Item1, t.Item2);
                    if (t.Item1 is ISupportNavigationManager nm)
                    {
                        nm.NavigationManager = new NavigationManager(page);
                    }
                    mainTab.Children.Add(page);
                }
                // Tab changes notify the TabbedViewModel through RaiseChanged.
                mainTab.CurrentPageChanged += TabbedPage_CurrentPageChanged;
                returnVal = mainTab;
            }
            return returnVal;
        }

        /// <summary>
        /// Builds the flyout root page. IsPresented is bound two-way, so the model can open or
        /// close the menu and user swipes update the model. The detail page is chosen by SetPage
        /// from the selected menu item, which must not be null because its Value is read.
        /// </summary>
        public static async Task<Page> GetMenuPage(MenuViewModel model)
        {
            IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
            var mainPage = new FPMasterDetailPage();
            mainPage.SetBinding(FlyoutPage.IsPresentedProperty, "IsPresented", BindingMode.TwoWay);
            mainPage.BindingContext = model;
            mainPage.FlyoutLayoutBehavior = NavigationHelperMappings.GetMasterBehaviour();
            var menuPage = new MenuPage
            {
                BindingContext = model
            };
            mainPage.Flyout = menuPage;
            IAMSStrings amsStrings = Resolver.Resolve<IAMSStrings>();
            await NavigationHelperMappings.Instance.SetPage((FenlaNor.AMS.AMSData.MenuItem)model.SelectedMenuItem.Value, mainPage, model.DALContainer, _platformApp, amsStrings, model.Store);
            return mainPage;
        }

        /// <summary>
        /// Returns true after a successful biometric or passcode check, or in debug builds when no
        /// authentication method is available. Otherwise it shows an alert and returns false.
        /// </summary>
        public static async Task<bool> GetAccess(IDialog dialog, IAMSStrings amsStrings, IPlatformApp app)
        {
            bool allowed = false;

            var fingerprint = Resolver.Resolve<Plugin.Fingerprint.Abstractions.IFingerprint>();
            // Passing true asks Plugin.Fingerprint to count the device passcode as available, not
            // only fingerprint or face.
            var availability = await fingerprint.GetAvailabilityAsync(true);
            if (availability == Plugin.Fingerprint.Abstractions.FingerprintAvailability.Available)
            {
                // AllowAlternativeAuthentication lets the user fall back to the device passcode in
                // the system prompt.
                var request = new Plugin.Fingerprint.Abstractions.AuthenticationRequestConfiguration("Authentication required", "Enter your passcode or use your face/fingerprint to unlock")
                {
                    AllowAlternativeAuthentication = true
                };
                var newResult = await fingerprint.AuthenticateAsync(request);
                allowed = newResult.Authenticated;
            }
            else if (app.Debug)
            {
                allowed = true;
            }
            else
            {
                await dialog.DisplayAlert("Authentication " + amsStrings.Error, "No authentication types have been enabled.  Please enable either passcode, face or fingerprint authentication.", amsStrings.OK);
            }

            return allowed;
        }

        /// <summary>
        /// Startup order matters. The busy page is shown first, the configuration is loaded next,
        /// and only then is the container restored. The result decides between sign-in, a biometric
        /// lock screen, and going straight to the main page.
        /// </summary>
        public async Task StartAsync()
        {
            IFPNotificationStore notificationStore = DependencyService.Get<IFPNotificationStore>();
            IFPFileStorage fileStore = Resolver.Resolve<IFPFileStorage>();
            int backColor = FPColor.White;
            int progressBarColor = FPColor.Black;


            backColor = (int)LayoutBuilder.ToUint(BusyPage2.TryGetResourceByName("SignInPageBackgroundColor", Color.White));
            progressBarColor = (int)LayoutBuilder.ToUint(BusyPage2.TryGetResourceByName("SignInActivityIndicatorColor", Color.Gray));

            var busyViewModel = new BusyViewModel("", backColor, progressBarColor, null);
            Page busyPage = await NavigationHelperMappings.Instance.GetPage(busyViewModel);
            NavigationPage.SetHasNavigationBar(busyPage, false);
            MainPage = new FPNavigationPage(busyPage) { BarTextColor = Color.White };

            IConfiguration config = 
                await FileStorageHelper.Build(DependencyService.Get<IFileStorage>());
            // Must be set before GetDALContainer below, which passes OfflineApplicationType on to
            // the data-access manager.
            _platformApp.OfflineApplicationType = config.Infrastructure.AppType;

            DALContainer = GetDALContainer(Preferences, 
                _platformApp.OfflineApplicationType, 
                _platformApp.AppVersion, 
                _platformApp.Device, 
                _platformApp.OSVersion, 
                notificationStore);

            // A null container means the saved sign-in could not be restored; that case and an
            // expired role membership both send the user to sign-in and unregister remote
            // notifications.
            if (DALContainer == null || MenuViewModel.RoleMembershipIsExpired(DALContainer.UserContext))
            {
                await MenuViewModel.ShowSignIn(Preferences, UIParent);
                await _platformApp.UnregisterForRemoteNotificationsAsync();
            }
            else if (DALContainer.UserContext.GetStore().AppSupportsBiometricAuthentication)
            {
                IAMSStrings amsStrings = Resolver.Resolve<IAMSStrings>();
                // The busy page turns into a lock screen. Each tap runs the access check again,
                // and the prompt is also shown once right away. If that first prompt fails, the
                // screen stays until a tap succeeds.
                busyViewModel.Message = "Tap to unlock";
                busyViewModel.IsBusy = false;
                busyViewModel.Image = BusyPage2.TryGetResourceByName<string>("SignInLogoImage", null);
                busyViewModel.TapCommand = new Command(async () =>
                {
                    var allowed = await GetAccess(DialogFactory.Get(busyPage), amsStrings, _platformApp);
                    if(allowed)
                        await HandleAccessAllowed(DALContainer);
                });
                var tappedAllowed = await GetAccess(DialogFactory.Get(busyPage), amsStrings, _platformApp);
                if (tappedAllowed)
                    await HandleAccessAllowed(DALContainer);
            }
            else
            {
                await HandleAccessAllowed(DALContainer);
            }

        }

        /// <summary>
        /// Tracks the offline allowance. Once AppOfflineAllowedMinutes pass after the last sync,
        /// the current time is recorded as pastDate. A newer sync clears it, but if
        /// AppOfflineLogOutMinutes then pass after pastDate, the user is signed out. A null
        /// container does nothing.
        /// </summary>
        public static async System.Threading.Tasks.Task CheckLastSyncAsync(DbAccessLayerContainer dalContainer, IPlatformApp platformApp)
        {

            if (dalContainer != null)
            {
                UserContext userContext = dalContainer.UserContext;
                PreferencesHelper preferences = dalContainer.Preferences;
                DateTime now = System.DateTime.UtcNow;

                DateTime pastDate = preferences.GetPastAllowedSyncDate(userContext.RoleMembership);
                DateTime lastSyncTime = preferences.GetLastSyncDate(userContext.RoleMembership);

                // With no recorded pastDate, the allowance is checked. For example, with a last
                // sync at 10:00 UTC, 60 allowed minutes and now 11:30, 11:00 is before now, so
                // pastDate is set to 11:30.
                if (pastDate == FP.UnknownDate)
                {
                    if (lastSyncTime.AddMinutes(userContext.GetStore().AppOfflineAllowedMinutes) >= now)
                    {
                        preferences.SetPastAllowedSyncDate(userContext.RoleMembership, FP.UnknownDate);
                    }
                    else
                    {
                        preferences.SetPastAllowedSyncDate(userContext.RoleMembership, now);
                    }
                }
                else if (lastSyncTime > pastDate)
                {
                    preferences.SetPastAllowedSyncDate(userContext.RoleMembership, FP.UnknownDate);
                }
                else
                {
                    // Continuing the example with 30 log-out minutes: at 11:50 the limit of 12:00
                    // has not passed, so the method returns; at 12:10 the user is signed out.
                    if (pastDate.AddMinutes(userContext.GetStore().AppOfflineLogOutMinutes) >= now)
                    {
                        return;
                    }
                    else
                    {
                        await MenuViewModel.SignOut(dalContainer, platformApp);
                    }
                }
            }
        }

        /// <summary>
        /// The parameter shadows the DALContainer property. Detail_Appearing is hooked before the
        /// page becomes the root, so its first appearance is caught. The last-sync check runs after
        /// the page is shown and may still sign the user out, and IsLoaded is set only after that.
        /// </summary>
        private async Task HandleAccessAllowed(DbAccessLayerContainer DALContainer)
        {
            MenuViewModel menuViewModel = EnterPasswordViewModel.GetMainModel(DALContainer, _platformApp, true, UIParent);
            FlyoutPage mainPage = (await NavigationHelperMappings.Instance.GetPage(menuViewModel)) as FlyoutPage;
            mainPage.Detail.Appearing += Detail_Appearing;
            MainPage = mainPage;
            InitMainPage(DALContainer);
            await CheckLastSyncAsync(DALContainer, _platformApp);
            IsLoaded = true;
        }

        /// <summary>
        /// Stores the container and removes each sync handler before adding it again. If this runs
        /// twice for the same container, each handler is still attached only once, so alerts and
        /// badge updates do not repeat.
        /// </summary>
        internal void InitMainPage(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;
            DALContainer.SyncStarted -= DALContainer_SyncStarted;
            DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            DALContainer.SyncFailed -= DALContainer_SyncFailed;
            DALContainer.RowsFailedToSync -= DALContainer_RowsFailedToSync;

            DALContainer.RowsFailedToSync += DALContainer_RowsFailedToSync;
            DALContainer.SyncSucceeded += DALContainer_SyncSucceeded;
            DALContainer.SyncFailed += DALContainer_SyncFailed;
            DALContainer.SyncStarted += DALContainer_SyncStarted;
        }

        /// <summary>
        /// Works only when the root page is a flyout. It opens the playlist from the bytes handed
        /// over by the platform, passing whether a network is available, and then hands the result
        /// to HandleOpenFileResult on the current page.
        /// </summary>
        public async void OpenPlaylistFromEdl(PlaylistParams arg)
        {
            var mainPage = MainPage as FlyoutPage;

            if (mainPage != null)
            {
                Page currentPage = GetCurrentPage(mainPage);
                IAMSStrings amsStrings = DependencyService.Get<IAMSStrings>();
                IDialog dialog = DialogFactory.Get(currentPage);
                IFileViewer viewer = DependencyService.Get<IFileViewer>();
                IReachability reachability = Resolver.Resolve<IReachability>();
                // Both the app and the game-analysis data access stay open until
                // HandleOpenFileResult finishes, because it runs inside both using blocks.
                using (IAppDataAccess dal = DALContainer.OpenDAL())
                using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
                {

                    var store = DALContainer.UserContext.GetStore();
                    ProductParams productParams = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);
                    FileHelper.OpenFileResponse result = await FileHelper.OpenPlaylist(
                        dal,
                        gaDataAccess,
                        DALContainer.UserContext,
                        DALContainer.Preferences.GetStoredSiteUrl(),
                        productParams,
                        arg.Bytes,
                        arg.FileName,
                        reachability.IsNetworkAvailable,
                        AuditType.Unknown,
                        DALContainer.Preferences.GetExternalAuthParams(),
                        DALContainer.UserContext.GetStore(),
                        _platformApp);

                    await FileHelper.HandleOpenFileResult(DALContainer, viewer, new NavigationHelper(FPNavigationFactory.Get(currentPage.Navigation), NavigationHelperMappings.Instance), dialog, amsStrings, result, _platformApp);
                }

            }
        }

        /// <summary>
        /// Collects the detail page if it is itself a NavigationPage, or each NavigationPage child
        /// when the detail is a TabbedPage. A null main page, or a detail of any other type, gives
        /// an empty list.
        /// </summary>
        public static IEnumerable<NavigationPage> GetCurrentDetailNavigationPages(FlyoutPage mainPage)
        {
            var navPages = new List<NavigationPage>();
            if (mainPage != null)
            {
                NavigationPage detailPage = mainPage.Detail as NavigationPage;
                if (detailPage != null)
                {
                    navPages.Add(detailPage);
                }
                TabbedPage tabbedPage = mainPage.Detail as TabbedPage;
                if (tabbedPage != null)
                {
                    foreach (Page child in tabbedPage.Children)
                    {
                        if (child is NavigationPage)
                        {
                            navPages.Add((NavigationPage)child);
                        }
                    }
                }
            }
            return navPages;
        }

        /// <summary>
        /// Takes the current page of the first navigation page whose IsVisible is true. It returns
        /// null when no such page exists.
        /// </summary>
        public static Page GetCurrentPage(FlyoutPage mainPage)
        {
            Page returnVal = null;
            NavigationPage detailPage = GetCurrentDetailNavigationPages(mainPage).Where(x => x.IsVisible).FirstOrDefault();
            if (detailPage != null)
            {
                returnVal = detailPage.CurrentPage;
            }

            return returnVal;
        }

        /// <summary>
        /// Saves the person-filter options through the container in FPCurrent, then starts a save
        /// without waiting for it. When no container is set, the change is not stored.
        /// </summary>
        private static void SelectPersonPage_FiltersChanged(object sender, TypedEventArgs<PersonFilterOptions> e)
        {
            DbAccessLayerContainer dalContainer = FPCurrent.DALContainer;
            if (dalContainer != null)
            {
                using (IAppDataAccess dal = dalContainer.OpenDAL())
                {
                    CalendarViewModel.SetFilterPreferences(new PersonPreferenceHelper(dal, dalContainer.UserContext), e.Item);
                }
                dalContainer.Manager.SaveWithoutWaitingToComplete();
            }

        }

        /// <summary>
        /// Builds a full user context by looking up the role member for RoleMembership. Identity,
        /// password hashes and the refresh token come from the partial context; region, role and
        /// membership dates come from the role member.
        /// </summary>
        public static UserContext FromPartialUserContext(IDataAccess dal, PartialUserContext userContext)
        {
            var roleMember = new RoleMember();
            RoleMemberOrm.Find(roleMember, dal.Orm, userContext.RoleMembership, true);

            var returnVal = new UserContext
            {
                PasswordHash = userContext.PasswordHash,
                PasswordHashOld = userContext.PasswordHashOld,
                User = userContext.User,
                UserName = userContext.UserName,
                RoleMembership = userContext.RoleMembership,
                Region = roleMember.RegionId,
                Role = roleMember.RoleId,
                RoleMembershipEndDate = roleMember.DateEndCentral,
                RoleMembershipStartDate = roleMember.DateStartCentral,
                RefreshToken = userContext.RefreshToken
            };
            return returnVal;

        }

        /// <summary>
        /// Swaps the container on this object and on the menu model only when the root page is an
        /// FPMasterDetailPage whose flyout is bound to a MenuViewModel; otherwise nothing changes
        /// and false is returned. Sync event subscriptions are not changed here; InitMainPage
        /// handles those.
        /// </summary>
        public bool SetDALContainer(DbAccessLayerContainer dalContainer)
        {
            bool containerSet = false;

            FPMasterDetailPage transactionPage = MainPage as FPMasterDetailPage;
            if (transactionPage != null && transactionPage.Flyout != null)
            {
                MenuViewModel menuViewModel = transactionPage.Flyout.BindingContext as MenuViewModel;
                if (menuViewModel != null)
                {
                    DALContainer = dalContainer;
                    menuViewModel.DALContainer = dalContainer;
                    using (IAppDataAccess dal = dalContainer.OpenDAL())
                    {
                        menuViewModel.Store = dalContainer.UserContext.GetStore();
                        // With no selected menu item, SelectEvents is used, so the menu refresh
                        // always has an item to select.
                        var selectedMenu = (FenlaNor.AMS.AMSData.MenuItem)(menuViewModel.SelectedMenuItem == null ? (int)FenlaNor.AMS.AMSData.MenuItem.SelectEvents : menuViewModel.SelectedMenuItem.Value);
                        menuViewModel.RefreshMenuItems(dal, selectedMenu);
                    }

                    containerSet = true;
                }
            }
            return containerSet;
        }

        /// <summary>
        /// When authentication failed, the reason code is turned into text; otherwise the sync's
        /// own message is used.
        /// </summary>
        public static string GetErrorMessage(SyncFailedEventArgs e)
        {
            string message;
            if (e.AuthenticationFailed)
            {
                message = DbAccessLayerContainer.ReasonToString(e.Reason);
            }
            else
            {
                message = e.Message;
            }
            return message;
        }

        /// <summary>
        /// Creates the assessment-entry service for the stored site and user. It then fills the
        /// full user context, reloads region, layout-permission and site-parameter caches, clears
        /// the asset-access cache and refreshes reminders, all while one AMS data access is open.
        /// Only after that is the container built and the conversions run on it.
        /// </summary>
        public static DbAccessLayerContainer GetDALContainer(PreferencesHelper preferences, IFPNotificationStore notificationStore, IFPFileStorage fileStorage, PartialUserContext partialUserContext, DbAccessManager dataAccessManager)
        {
            IAssessmentEntryService svc =
                DependencyService.Get<IAssessmentEntryServiceFactory>()
                    .Get(
                        preferences.GetStoredSiteUrl(),
                        partialUserContext,
                        preferences.GetExternalAuthParams());

            UserContext userContext;
            using (var dal = dataAccessManager.GetAMSDAL())
            {
                userContext = FromPartialUserContext(dal, partialUserContext);
                RegionManager.LoadCacheFromDb(dal.Orm);
                AssetAccessManager.InvalidateCache();
                LayoutPermissionManager.LoadFromDb(dal.Orm);
                SiteParamManagerDal.LoadSiteParamsFromDal(dal.Orm,
                    SiteParamsOrm.FindAll(dal.Orm),
                    SiteHelper.SiteParamManager);
                Reminder.RefreshReminders(dal, userContext, DependencyService.Get<IFPNotificationStore>());
            }
            var returnVal = CacheHelper.GetDALContainerInternal(preferences, preferences.GetStoredSiteId(), preferences.GetStoredSiteUrl(), notificationStore, fileStorage, userContext, svc, dataAccessManager);

            Converts.RunConverts(returnVal);
            return returnVal;
        }

        /// <summary>
        /// Returns null and clears the stored sign-in settings when keep-me-signed-in is off, when
        /// no saved user context is found, or when no data-access manager can be created. Only when
        /// all three checks pass is a container built.
        /// </summary>
        public static DbAccessLayerContainer GetDALContainer(PreferencesHelper preferences, OfflineApplicationType appType, string appVersion, string device, string osVersion, IFPNotificationStore notificationStore)
        {
            DbAccessLayerContainer dalContainer = null;

            IFPFileStorage fileStore = IFPFileStorageFactory.Get();
            if (preferences.GetKeepMeSignedIn())
            {

                PartialUserContext userContext = SignInHelper.GetUserContext(preferences, fileStore);

                if (userContext == null)
                {
                    ClearSettings(preferences);
                }
                else
                {
                    // The final two true arguments and the preferences go straight to CacheHelper,
                    // which decides how the manager is created or reused.
                    XmlExportTransformFactory fact = new XmlExportTransformFactory();
                    DbAccessManager manager = CacheHelper.GetDataAccessManager(preferences.GetStoredSiteId(),
                        preferences.GetStoredSiteUrl(),
                        appType,
                        appVersion,
                        device,
                        osVersion,
                        fileStore,
                        userContext,
                        fact,
                        true,
                        true,
                        preferences,
                        preferences.GetExternalAuthParams());
                    if (manager == null)
                    {
                        ClearSettings(preferences);
                    }
                    else
                    {
                        dalContainer = GetDALContainer(preferences, notificationStore, fileStore, userContext, manager);
                    }
                }
            }
            else
            {
                ClearSettings(preferences);
            }
            return dalContainer;
        }

        /// <summary>
        /// Resets the stored site, refresh token, hash, tenant, user name and external-auth flag.
        /// The next startup then finds no saved user context and goes to sign-in.
        /// </summary>
        private static void ClearSettings(PreferencesHelper preferences)
        {
            preferences.SetStoredSiteInfo(FP.UnknownId, string.Empty, string.Empty, FP.UnknownId);
            preferences.SetRefreshToken(string.Empty);
            preferences.SetHash(string.Empty);
            preferences.SetTenantId(string.Empty);
            preferences.SetStoredUserName(string.Empty);
            preferences.SetIsUsingExternalAuthentication(false);
        }

        /// <summary>
        /// Inserts a pushed notification only if its id is not already stored, so repeated
        /// deliveries add no duplicates. For stored-file messages the stored file id is kept as the item
        /// id. The badge count is updated every time; a sync runs only when sync is currently
        /// allowed.
        /// </summary>
        public async Task SyncNotificationsIfAvailable(NotificationMessage msg)
        {
            var container = DALContainer;

            if (container != null)
            {
                using (IAppDataAccess dal = container.OpenDAL())
                {
                    //New notification
                    if (msg.NotificationId != FP.UnknownId)
                    {
                        if(!NotificationOrm.Find(
                                new Notification(),
                                dal.Orm,
                                msg.NotificationId,
                                false)
                            ) {
                            NotificationOrm.AddNew(
                                new Notification
                                {
                                    NotificationId = msg.NotificationId,
                                    Content = msg.Content,
                                    Subject = msg.Subject,
                                    DateSentUtc = msg.SendDateUTC,
                                    SenderId = msg.SenderId,
                                    ItemId = msg.Type == PushNotificationMessageType.StoreFile ? msg.StoredFileParams.StoredFileId : msg.ItemId
                                },
                                dal.Orm);
                        }
                    }

                    int badgeCount =
                        MenuViewModel.GetBadgeCount(dal, DALContainer.UserContext.GetStore(), DALContainer.UserContext);

                    _platformApp.ApplicationBadgeNumber = badgeCount;
                    BadgeHelper.SetBadge(badgeCount);

                    IPersonPreferenceHelper personPrefHelper = PersonPreferenceHelper.Create(dal, container.UserContext);
                    AllowSyncResult allowSyncResult =
                        SyncHelper.GetAllowSync(
                            Resolver.Resolve<IReachability>(),
                            personPrefHelper);

                    SyncParams sp = SyncParams.GetSyncAllSyncParams(dal);
                    if (allowSyncResult == AllowSyncResult.Allow)
                    {
                        List<DbTable> fetches = new List<DbTable>();
                        fetches.Add(DbTable.Notification);
                        // A stored-file message points at a file, so file tables are fetched
                        // together with notifications.
                        if (msg.Type == PushNotificationMessageType.StoreFile)
                        {
                            fetches.Add(DbTable.StoredFile);
                            fetches.Add(DbTable.PersonFolder);
                        }

                        // Notification is always fetched; StoredFile and PersonFolder are added
                        // only for stored-file messages.
                        sp.FetchTables = fetches.ToArray();
                        await SyncQueue.EnqueueMessage(sp, true, container);
                    }

                }
            }

        }
        /// <summary>
        /// Re-enables the idle timer, then shows a dialog only when the sync ran in the
        /// app-foreground context. The failed-row texts are joined with newlines. If rows are still
        /// waiting to be saved to the service, the alert offers View, which opens the pending-sync
        /// page; otherwise only Continue is offered.
        /// </summary>
        private void DALContainer_RowsFailedToSync(object sender, TypedEventArgs<DbSyncResults> e)
        {
            _platformApp.SetIdleTimerDisabled(false);

            if (DALContainer.SyncContext == SyncContext.AppForeground)
            {
                _device.BeginInvokeOnMainThread(async () =>
                {
                    DbSyncResults ret = e.Item;
                    IAMSStrings amsStrings = DependencyService.Get<IAMSStrings>();
                    IEnumerable<string> failedTextArray = SyncHelper.GetFailedRowText(ret, amsStrings);

                    FlyoutPage mainPage = MainPage as FlyoutPage;
                    if (mainPage != null)
                    {
                        int total = 0;
                        using (IAppDataAccess dal = DALContainer.OpenDAL())
                        {
                            total = SyncParams.GetSyncAllSyncParams(dal).GetNeedSaveToServiceCount();
                        }
                        if (total > 0)
                        {
                            if (await mainPage.DisplayAlert(amsStrings.Sync + " " + amsStrings.Error, string.Join("\n", failedTextArray), amsStrings.View, amsStrings.Continue))
                            {

                                // The pending-sync page is pushed on the navigation of the page
                                // that is current now, and its model gets a NavigationManager on
                                // that new page.
                                Page page = GetCurrentPage();
                                if (page != null)
                                {
                                    PendingSyncViewModel model = new PendingSyncViewModel(DALContainer);
                                    Page absqPage = (await NavigationHelperMappings.Instance.GetPage<PendingSyncViewModel>(model));
                                    model.NavigationManager = new NavigationManager(absqPage);
                                    IFPNavigation nav = FPNavigationFactory.Get(page.Navigation);
                                    await nav.PushAsync(absqPage);
                                }
                            }
                        }
                        else
                        {
                            await mainPage.DisplayAlert(amsStrings.Sync + " " + amsStrings.Error, string.Join("\n", failedTextArray), amsStrings.Continue);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Re-enables the idle timer and reacts only to syncs in the foreground context.
        /// Authentication failures go to HandleAuthenticationFailed. Other errors, except
        /// cancellation, are reported first, and then a Retry or Cancel prompt is shown.
        /// </summary>
        private void DALContainer_SyncFailed(object sender, SyncFailedEventArgs e)
        {
            _platformApp.SetIdleTimerDisabled(false);

            if (DALContainer != null && DALContainer.SyncContext == SyncContext.AppForeground)
            {
                _device.BeginInvokeOnMainThread(async () =>
                {
                    IAMSStrings amsStrings = DependencyService.Get<IAMSStrings>();
                    FlyoutPage mainPage = MainPage as FlyoutPage;
                    if (mainPage != null)
                    {
                        IDialog dialog = DialogFactory.Get(mainPage.Detail);
                        if (e.AuthenticationFailed)
                        {
                            IFPNavigation nav = FPNavigationFactory.Get(mainPage.Detail.Navigation);
                            await SyncHelper.HandleAuthenticationFailed(e.Reason, amsStrings, dialog, new NavigationHelper(nav, NavigationHelperMappings.Instance), DALContainer, _platformApp);
                        }
                        else
                        {
                            if (e.Exception != null && !(e.Exception is OperationCanceledException))
                            {
                                // The error report runs on a worker task so the reporter does not
                                // block the UI thread, and it is awaited before the retry prompt.
                                await Task.Factory.StartNew(() =>
                                {
                                    ErrorReporter.Report(e.Exception, DALContainer.UserContext.User, DALContainer.UserContext.RoleMembership, DALContainer.Preferences.GetStoredSiteId(),
                                        DALContainer.Preferences.GetStoredSiteUrl(), _platformApp.AppVersion, _platformApp.OSVersion);
                                });
                            }

                            if (dialog != null)
                            {
                                if (await dialog.DisplayAlert(amsStrings.Sync + " " + amsStrings.Error, e.Message + Environment.NewLine + "Do you want to try again?", "Retry", amsStrings.Cancel))
                                {
                                    // Retry queues a full sync in the foreground context, so a
                                    // second failure shows this prompt again.
                                    using (IAppDataAccess dal = DALContainer.OpenDAL())
                                    {
                                        SyncParams syncParams = SyncParams.GetSyncAllSyncParams(dal);
                                        await SyncQueue.EnqueueMessage(syncParams, true, DALContainer, SyncContext.AppForeground);
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns the root page itself when it is not a flyout; otherwise it returns the current
        /// page of the visible detail navigation page, which may be null.
        /// </summary>
        public Page GetCurrentPage()
        {
            var mainPage = MainPage as FlyoutPage;
            if (mainPage == null)
            {
                return MainPage;
            }
            return GetCurrentPage(mainPage);
        }

        /// <summary>
        /// Re-enables the idle timer, then on the main thread recomputes the badge count, applies
        /// it to both the app and the badge helper, and registers for remote notifications after
        /// each successful sync.
        /// </summary>
        private void DALContainer_SyncSucceeded(object sender, EventArgs e)
        {
            _platformApp.SetIdleTimerDisabled(false);
            if (DALContainer != null)
            {
                _device.BeginInvokeOnMainThread(() =>
                {
                    using (IAppDataAccess dal = DALContainer.OpenDAL())
                    {
                        int badgeCount =
                            MenuViewModel.GetBadgeCount(dal, DALContainer.UserContext.GetStore(), DALContainer.UserContext);
                        _platformApp.ApplicationBadgeNumber = badgeCount;
                        BadgeHelper.SetBadge(badgeCount);

                        _platformApp.RegisterForRemoteNotifications();

                    }
                });
            }
        }

        /// <summary>
        /// Disables the idle timer for the whole sync; the succeeded, failed and rows-failed
        /// handlers each enable it again.
        /// </summary>
        private void DALContainer_SyncStarted(object sender, EventArgs e)
        {
            _platformApp.SetIdleTimerDisabled(true);
        }
    }
}
