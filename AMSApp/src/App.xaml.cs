/*
 * Sets up the application: it initializes the DevExpress scheduler, loads the XAML, then fills a
 * shared registry that maps each view-model type to a factory that builds its page. Navigation
 * code can then turn a model into a page without knowing the page class. Each factory receives the
 * model and a string, and a few factories use that string to choose between two pages. The class
 * also routes incoming app links to a handler, but only when a data container exists, and checks
 * the last sync whenever the app resumes. Two private builders assemble tabbed pages by asking the
 * same registry for their child pages, so they depend on those child types being registered.
 */
using System;
using System.Threading.Tasks;
using DalneTor;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using AMSApp.Views;
using AMSApp.Helpers;
using DevExpress.XamarinForms.Scheduler;
using AMSApp.ViewModels;
using AMSApp.Renderers;

namespace AMSApp
{
    public partial class App : Application
    {      
        public App()
        {
            // The scheduler is initialized before InitializeComponent and Setup, so its controls
            // are ready before any XAML or page factory that might use them runs.
            DevExpress.XamarinForms.Scheduler.Initializer.Init();

            InitializeComponent();
            // Setup runs in the constructor, so every view-model-to-page mapping is in place
            // before the first navigation request.
            Setup();
        }
        /// <summary>
        /// Path names for app links are kept here as constants, and "video-library" is the only
        /// entry.
        /// </summary>
        public static class AppLinkRequestPath
        {
            public const string VideoLibrary = "video-library";
        }

        /// <summary>
        /// The base member returns void, so this override is async void. The dialog or handler call
        /// finishes after the override has already returned, and an exception thrown there is not
        /// passed back to the caller.
        /// </summary>
        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            // The container is read from the current app state. A null container is treated as
            // "not signed in", and the link is refused.
            var amsContainer = AppHelper.FPCurrent.DALContainer;

            // The navigation manager is built on the page now showing, so the alert or any
            // navigation the handler starts appears over what the user sees. The other services
            // are resolved here, before the check, even though the sign-in branch only uses the
            // strings.
            var navManager = new NavigationManager(AppHelper.FPCurrent.GetCurrentPage());
            var connectivity = Resolver.Resolve<IReachability>();
            IAMSStrings amsStrings = Resolver.Resolve<IAMSStrings>();

            if(amsContainer is null)
            {
                // The title and button text come from the localized strings, but the message
                // itself is a fixed English literal.
                await navManager.GetDialog().DisplayAlert(amsStrings.Error, "You must be signed in to open links", amsStrings.OK);
            }
            else
            {
                // The handler gets the container, navigation, reachability service and strings, so
                // it can navigate, check connectivity or report errors itself.
                await AppLinkRequestHandler.OnReceived(uri, amsContainer, navManager, connectivity, amsStrings);
            }


        }
        public void Setup()
        {
            // The device is resolved once and captured by the factories that pass it to AppHelper
            // for the players-events and select-deliveries pages.
            var device = Resolver.Resolve<IFPDevice>();
            // The registry is a shared instance, so these registrations are also what GetPage uses
            // in the tabbed-page builders below.
            var navPageCacheManager = NavigationHelperMappings.Instance;



            // In every factory, x is the model and y is the string passed with the request. Most
            // factories ignore y and set the model as BindingContext.
            navPageCacheManager.Register(typeof(GameAnalysisVideoViewerViewModel), (x,y) => new GameAnalysisVideoViewerPage { BindingContext = x });
            // The string picks the page. With "EditExercisePage", the edit page is built and bound
            // to the model. With any other value, including null, SCExercisePage is built with the
            // model passed to its constructor.
            navPageCacheManager.Register(typeof(ExerciseViewModel), (x, y) => y == "EditExercisePage" ? new EditExercisePage() { BindingContext = x } : new SCExercisePage(x as ExerciseViewModel));
            // "SelectExercisePage" gives the exercise picker. Every other string opens the
            // video-library item picker on the same model.
            navPageCacheManager.Register(typeof(SelectExerciseViewModel), (x, y) => y == "SelectExercisePage" ? new SelectExercisePage() { BindingContext = x } : new SelectVideoLibraryItemPage() { BindingContext = x });
            // The same model type backs two pages. "SelectableItemPage" selects the list page, and
            // anything else gives FilterPage.
            navPageCacheManager.Register(typeof(SelectableItemViewModel), (x, y) => y == "SelectableItemPage" ? new SelectableItemPage() { BindingContext = x } : new FilterPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(VideoLibraryItemViewModel), (x, y) => new ViewVideoLibraryItemPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SCPersonSessionViewModel), (x, y) => new SCPersonSessionPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SCPersonSessionDetailViewModel), (x, y) => new SCPersonSessionDetailPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SignInViewModel), (x, y) => new SignInPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SelectSiteViewModel), (x, y) => new SelectSitePage() { BindingContext = x });
            // The direct cast throws InvalidCastException if x is not that type. The `as` casts
            // used elsewhere pass null to the page instead.
            navPageCacheManager.Register(typeof(AssessmentOptionsViewModel), (x, y) => new AssessmentOptionsPage((AssessmentOptionsViewModel)x));
            navPageCacheManager.Register(typeof(SelectRoleMemberViewModel), (x, y) => new SelectRoleMemberPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ImageViewModelContainer), (x, y) => new ImagePage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SelectAssessmentViewModel), (x, y) => new SelectAssessmentPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(EnterPasswordViewModel), (x, y) => new EnterPasswordPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SelectMatchViewModel), (x, y) => new SelectMatchPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ConversationListViewModel), (x, y) => new ConversationListPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SelectPersonViewModel), (x, y) => new SelectPersonPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(RemoteVideoViewModel), (x, y) => new RemoteVideoPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SelectItemViewModel), (x, y) => new SelectItemPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SelectSCEntitySessionExerciseViewModel), (x, y) => new SelectSCEntitySessionExercisePage() { BindingContext = x });
            navPageCacheManager.Register(typeof(DownloadTacticalVideoViewModel), (x, y) => new DownloadTacticalVideoPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(AllNotificationsListViewModel), (x, y) => new AllNotificationListPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(PendingSyncViewModel), (x, y) => new PendingSyncPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(DownloadQueueViewModel), (x, y) => new DownloadQueuePage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ProcessLegalAgreementViewModel), (x, y) => new ProcessLegalAgreementPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ReportViewModel), (x, y) => new ReportPage() { BindingContext = x});
            navPageCacheManager.Register(typeof(PersonScheduleItemViewModel), (x, y) => new PersonScheduleItemPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(WizardModel), (x, y) => new WizardLayoutPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ResetPasswordViewModel), (x, y) => new ResetPasswordPage() { BindingContext =x});
            navPageCacheManager.Register(typeof(NewPasswordViewModel), (x, y) => new NewPasswordPage(x as NewPasswordViewModel));
            navPageCacheManager.Register(typeof(FileExplorerViewModel), (x, y) => new FileExplorerPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(BusyViewModel), (x, y) => new BusyPage2() { BindingContext = x });
            navPageCacheManager.Register(typeof(ManageHealthDataViewModel), (x, y) => new ManageHealthDataPage() { BindingContext = x});
            navPageCacheManager.Register(typeof(CalendarViewModel), (x, y) => new CalendarPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(DataSettingsViewModel), (x, y) => new DataSettingsPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(NotificationSettingsViewModel), (x, y) => new NotificationSettingsPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(SettingsViewModel), (x, y) => new SettingsPage(x as SettingsViewModel));
            navPageCacheManager.Register(typeof(LocalAssetBrowser), (x, y) => new LocalAssetBrowserPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ConversationListViewModel), (x, y) => new ConversationListPage() { BindingContext = x });
            // This page is built by AppHelper from the model and the device rather than
            // constructed here.
            navPageCacheManager.Register(typeof(PlayersEventsViewModel), (x, y) => AppHelper.GetPlayersEventsViewModel(x as PlayersEventsViewModel, device));
            navPageCacheManager.Register(typeof(PersonNotificationsViewModel), (x, y) => new PersonNotificationsPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(LayoutViewModel), (x, y) => new LayoutPage { BindingContext = x });
            navPageCacheManager.Register(typeof(MatchViewViewModel), (x, y) => new MatchViewPage { BindingContext = x });
            navPageCacheManager.Register(typeof(MatchScoreCardViewModel), (x, y) => new MatchScoreCardPage(x as MatchScoreCardViewModel));
            navPageCacheManager.Register(typeof(SelectRemindersViewModel), (x, y) => new SelectReminderPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ReminderViewModel), (x, y) => new ReminderPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(FileUploadProgressViewModel), (x, y) => new FileUploadProgressPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(MedicalDashboardViewModel), (x, y) => new MedicalDashboardPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(GroupSettingsViewModel), (x, y) => new GroupSettingsPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ViewModels.ConsultationListPageViewModel), (x, y) => new ConsultationListPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(MedicalLayoutPageViewModel), (x, y) => new MedicalLayoutPage() { BindingContext = x });
            // Only the exact string "SCEntitySessionExerciseViewPage" gives the view page. Every
            // other value gives the editing page.
            navPageCacheManager.Register(typeof(SCEntitySessionExerciseViewModel), (x, y) => y == "SCEntitySessionExerciseViewPage"?  new SCEntitySessionExerciseViewPage() { BindingContext = x } :  new SCEntitySessionExercisePage() { BindingContext = x });
            navPageCacheManager.Register(typeof(HtmlEditorViewModel), (x, y) => new HtmlEditorPage() { BindingContext = x }); ;
            // This factory and the next return the async builders' Task<Page> instead of a Page
            // built inline.
            navPageCacheManager.Register(typeof(SelectEventsViewModel), (x, y) => GetSelectEventsPage(x));
            navPageCacheManager.Register(typeof(SelectMatchOrConversationViewModel), (x, y) => GetSelectMatchOrConversationPage(x));
            // The tabbed, deliveries, menu and consultation-default pages are assembled by
            // AppHelper, so their layout is defined there.
            navPageCacheManager.Register(typeof(TabbedViewModel), (x, y) => AppHelper.GetTabbedViewModel(x));
            navPageCacheManager.Register(typeof(SelectDeliveriesViewModel), (x, y) => AppHelper.GetSelectDeliveriesViewModel(x as SelectDeliveriesViewModel, device));
            navPageCacheManager.Register(typeof(MenuViewModel), (x, y) => AppHelper.GetMenuPage(x as MenuViewModel));
            navPageCacheManager.Register(typeof(LayoutDashboardViewModel), (x, y)=> new LayoutDashboardPage() { BindingContext = x});
            navPageCacheManager.Register(typeof(OutputToFileViewModel), (x, y) => new OutputToFilePage() { BindingContext = x });
            navPageCacheManager.Register(typeof(PersonFilterOptionsViewModel), (x, y) => new PersonFilterOptionsPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ZonePickerViewModel), (x, y) => new ZonePickerPage() { BindingContext = x });
            navPageCacheManager.Register(typeof(ConsultationDefaultViewModel), (x, y) => AppHelper.ConsultationDefaultPage(x));
            navPageCacheManager.Register(typeof(ManageHealthDataViewModel), (x, y) => new ManageHealthDataPage() { BindingContext = x});
            // The model is given to the constructor and also set as BindingContext after
            // construction.
            navPageCacheManager.Register(typeof(ViewListItemsViewModel), (x,y) => new ViewListItemsPage(x as ViewListItemsViewModel) {BindingContext = x });
        }

        /// <summary>
        /// The base handler runs first. The container is then resolved from the resolver rather
        /// than read from the current app state as the link handler does.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            var amsContainer = Resolver.Resolve<DbAccessLayerContainer>();
            var platformApp = Resolver.Resolve<IPlatformApp>();

            // The sync check is awaited, but because the method is async void, the resume itself
            // does not wait for it.
            await AppHelper.CheckLastSyncAsync(amsContainer, platformApp);
            

        }
        private async Task<Page> GetSelectMatchOrConversationPage(object model)
        {
            // With `as`, a model of the wrong type becomes null, and the next property access
            // throws NullReferenceException.
            var typedModel = model as SelectMatchOrConversationViewModel;
            // No title is set here, unlike the events page, which sets Title from the model and
            // turns TitleMatchesChild off.
            FPTabbedPage tabbedPage = new FPTabbedPage() { TitleMatchesChild = true };
            // The children are awaited one after the other, so the match tab is added first and
            // the conversation tab second. Both child pages come from the factories registered for
            // SelectMatchViewModel and ConversationListViewModel.
            tabbedPage.Children.Add(await NavigationHelperMappings.Instance.GetPage<SelectMatchViewModel>(typedModel.SelectMatchViewModel));
            tabbedPage.Children.Add(await NavigationHelperMappings.Instance.GetPage<ConversationListViewModel>(typedModel.ConversationListViewModel));

            return tabbedPage;
        }
        private async Task<Page> GetSelectEventsPage(object model)
        {
            // A null or wrong-typed model fails on the Title read in the next line.
            var typedModel = model as SelectEventsViewModel;
            FPTabbedPage tabbedPage = new FPTabbedPage() { TitleMatchesChild = false, Title = typedModel.Title };
            tabbedPage.Children.Add(await NavigationHelperMappings.Instance.GetPage<SelectMatchViewModel>(typedModel.SelectMatchViewModel));
            // The second tab goes through the PlayersEventsViewModel factory, so it is built by
            // AppHelper with the captured device.
            tabbedPage.Children.Add(await NavigationHelperMappings.Instance.GetPage<PlayersEventsViewModel>(typedModel.SelectPlayersEventsViewModel));

            return tabbedPage;
        }
    }
}
