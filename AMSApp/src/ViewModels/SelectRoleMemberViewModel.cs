using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Settings;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.Central.Sync;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Lists the user's role memberships on a site when there is more than one; choosing one signs
    /// in to it. SignInAsync is the sign-in itself, shared with the password page (one membership)
    /// and with Settings (switching role).
    /// </summary>
    public class SelectRoleMemberViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _selectCommand;
        private bool _isBusy;
        private DbAccessLayerContainer _dalContainer;
        private string _passwordHash;
        private string _passwordHashOld;
        private string _refreshToken;
        private ExternalAuthParams _externalAuthParams;
        private bool _keepMeSignedIn;
        private object _uiParent;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public PreferencesHelper Preferences { get; private set; }

        public string Title { get { return AMSStrings.Select + " " + AMSStrings.Role; } }
        public string BackText { get { return AMSStrings.Back; } }

        public ServiceHelper.SiteToRoleMembers SiteToMembers { get; private set; }

        /// <summary>
        /// The container of the membership being signed in to, once it exists: the page shows the
        /// first download's progress from it.
        /// </summary>
        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            private set { _dalContainer = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public SelectRoleMemberViewModel(PreferencesHelper preferences, ServiceHelper.SiteToRoleMembers siteToMembers, string passwordHash, string passwordHashOld, string refreshToken, ExternalAuthParams externalAuthParams, bool keepMeSignedIn, object uiParent)
        {
            Preferences = preferences;
            SiteToMembers = siteToMembers;
            _passwordHash = passwordHash;
            _passwordHashOld = passwordHashOld;
            _refreshToken = refreshToken;
            _externalAuthParams = externalAuthParams;
            _keepMeSignedIn = keepMeSignedIn;
            _uiParent = uiParent;
        }

        /// <summary>
        /// Signs in to the membership tapped (the command parameter).
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ?? (_selectCommand = _commandFactory.Create(async parameter =>
                {
                    ExternalUserContext member = parameter as ExternalUserContext;
                    if (IsBusy || member == null)
                        return;

                    IsBusy = true;
                    try
                    {
                        UserContext userContext = ServiceHelper.GetUserContext(member, _passwordHash, _passwordHashOld, _refreshToken);
                        await SignInAsync(NavigationManager, Preferences, SiteToMembers.Site, userContext, _externalAuthParams, _keepMeSignedIn, _uiParent, x => DALContainer = x);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }));
            }
        }

        /// <summary>
        /// For switching role from Settings: the signed-in user's role memberships on the stored
        /// site, fetched with the stored credentials; null when the site cannot be reached or
        /// does not accept them.
        /// </summary>
        public static async Task<SelectRoleMemberViewModel> GetForSwitchRole(DbAccessLayerContainer dalContainer, object uiParent)
        {
            PreferencesHelper preferences = dalContainer.Preferences;
            UserContext userContext = dalContainer.UserContext;
            ExternalAuthParams externalAuthParams = preferences.GetExternalAuthParams();
            var site = new SiteReferenceExternal
            {
                SiteReferenceId = preferences.GetStoredSiteId(),
                Description = preferences.GetStoredSiteName(),
                Name = preferences.GetStoredSiteUrl(),
                IsActive = true
            };

            try
            {
                GetOpenIDTokenResponse token = await BearerAuthTokenManager.GetTokenResponse(new BearerAuthTokenManager.GetTokenParameters
                {
                    ExternalAuthParams = externalAuthParams,
                    SiteUrl = site.Name,
                    Username = userContext.UserName,
                    RefreshToken = preferences.GetRefreshToken()
                });
                if (string.IsNullOrEmpty(token?.access_token))
                    return null;

                ServiceHelper.SiteToRoleMembers siteToMembers = await ServiceHelper.GetRoleMembers(site, Resolver.Resolve<IPlatformApp>().OfflineApplicationType, token);
                if (siteToMembers.UserContexts == null || siteToMembers.UserContexts.Length == 0)
                    return null;

                return new SelectRoleMemberViewModel(preferences, siteToMembers, userContext.PasswordHash, userContext.PasswordHashOld, token.refresh_token ?? preferences.GetRefreshToken(),
                    externalAuthParams, preferences.GetKeepMeSignedIn(), uiParent);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Signs in to one role membership: refuses an expired membership, stores the site and
        /// credentials, opens the membership's local store (a fresh one when the stored one cannot
        /// be opened with these credentials), downloads the user's data, asks for any legal
        /// agreements due and shows the main menu. An expired password is renewed on the way.
        /// Returns the signed-in container, or null when the sign-in stopped (the user has then
        /// been told why).
        /// </summary>
        public static async Task<DbAccessLayerContainer> SignInAsync(INavigationManager navigationManager, PreferencesHelper preferences, SiteReferenceExternal site, UserContext userContext, ExternalAuthParams externalAuthParams, bool keepMeSignedIn, object uiParent, Action<DbAccessLayerContainer> containerCreated)
        {
            IAMSStrings amsStrings = Resolver.Resolve<IAMSStrings>();
            IPlatformApp platformApp = Resolver.Resolve<IPlatformApp>();
            IDialog dialog = navigationManager.GetDialog();

            if (MenuViewModel.RoleMembershipIsExpired(userContext))
            {
                await dialog.DisplayAlert(amsStrings.Error, DbAccessLayerContainer.ReasonToString(AppAuthenticationStatusCode.RoleMembershipExpired), amsStrings.OK);
                return null;
            }

            IFPFileStorage fileStorage = IFPFileStorageFactory.Get();
            IFPNotificationStore notificationStore = DependencyService.Get<IFPNotificationStore>();

            SignInHelper.SaveUserPreferences(preferences, site, userContext, userContext.PasswordHash, userContext.PasswordHashOld, externalAuthParams, userContext.RefreshToken);
            preferences.SetIsUsingExternalAuthentication(externalAuthParams.External);
            preferences.SetKeepMeSignedIn(keepMeSignedIn);

            PartialUserContext partialUserContext = new PartialUserContext
            {
                User = userContext.User,
                RoleMembership = userContext.RoleMembership,
                UserName = userContext.UserName,
                PasswordHash = userContext.PasswordHash,
                PasswordHashOld = userContext.PasswordHashOld,
                RefreshToken = userContext.RefreshToken
            };

            XmlExportTransformFactory transformFactory = new XmlExportTransformFactory();
            DbAccessManager manager = CacheHelper.GetDataAccessManager(site.SiteReferenceId, site.Name, platformApp.OfflineApplicationType, platformApp.AppVersion, platformApp.Device, platformApp.OSVersion,
                fileStorage, partialUserContext, transformFactory, true, true, preferences, externalAuthParams);
            if (manager == null)
            {
                // The stored data of this membership was saved under other credentials and cannot
                // be read with these: an empty store replaces it, and the download fills it.
                manager = CacheHelper.GetDataAccessManager(site.SiteReferenceId, site.Name, platformApp.OfflineApplicationType, platformApp.AppVersion, platformApp.Device, platformApp.OSVersion,
                    fileStorage, partialUserContext, transformFactory, false, false, preferences, externalAuthParams);
            }

            IAssessmentEntryService service = DependencyService.Get<IAssessmentEntryServiceFactory>().Get(site.Name, partialUserContext, externalAuthParams);
            DbAccessLayerContainer dalContainer = CacheHelper.GetDALContainerInternal(preferences, site.SiteReferenceId, site.Name, notificationStore, fileStorage, userContext, service, manager);
            containerCreated?.Invoke(dalContainer);

            SyncResult result = await DownloadAsync(dalContainer);
            if (IsPasswordExpired(result))
            {
                NewPasswordViewModel model;
                using (IAppDataAccess dal = dalContainer.OpenDAL())
                {
                    model = new NewPasswordViewModel(NewPasswordViewModel.NewPasswordViewModelParams.Create(dal, dalContainer.UserContext, preferences));
                }
                if (await SyncHelper.HandlePasswordExpired(model, navigationManager.GetNavigation()))
                {
                    model.UpdateDALContainer(dalContainer);
                    result = await DownloadAsync(dalContainer);
                }
            }

            if (result.Status == SyncResultStatus.RowsFailedToSync)
            {
                // Rows the server refused stay queued locally; the user is told and goes on.
                await dialog.DisplayAlert(amsStrings.Sync + " " + amsStrings.Error, string.Join("\n", SyncHelper.GetFailedRowText(result.Results, amsStrings)), amsStrings.Continue);
            }
            else if (result.Status != SyncResultStatus.Succeeded)
            {
                string message = result.FailedArgs == null ? amsStrings.AnErrorOccurredWhileSigningIn : AppHelper.GetErrorMessage(result.FailedArgs);
                await dialog.DisplayAlert(amsStrings.Error, message, amsStrings.OK);
                return null;
            }

            Converts.RunConverts(dalContainer);

            IList<LegalAgreement> pendingLegalAgreements;
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                pendingLegalAgreements = ProcessLegalAgreementViewModel.GetPendingLegalAgreements(dal, dalContainer.UserContext.User, DateTime.UtcNow);
            }

            if (pendingLegalAgreements.Count > 0)
            {
                var legalAgreementModel = new ProcessLegalAgreementViewModel(dalContainer, pendingLegalAgreements, true);
                var accepted = new TaskCompletionSource<bool>();
                legalAgreementModel.OnCompleted += (s, e) => accepted.TrySetResult(e.Item);
                await navigationManager.GetNavigation().PushAsync(legalAgreementModel);
                // Declining any agreement signs out again; the sign-in page is shown.
                if (!await accepted.Task)
                {
                    await MenuViewModel.SignOut(dalContainer, platformApp);
                    return null;
                }
            }

            await ShowMainAsync(navigationManager, dalContainer, platformApp, uiParent);
            return dalContainer;
        }

        /// <summary>
        /// The first download of the signed-in membership: every pending upload, then all the
        /// user's data.
        /// </summary>
        private static async Task<SyncResult> DownloadAsync(DbAccessLayerContainer dalContainer)
        {
            SyncParams syncParams;
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                syncParams = SyncParams.GetSyncAllSyncParams(dal);
            }
            return await SyncQueue.EnqueueMessage(syncParams, true, dalContainer);
        }

        private static bool IsPasswordExpired(SyncResult result)
        {
            return result.Status == SyncResultStatus.Failed && result.FailedArgs != null && result.FailedArgs.AuthenticationFailed
                && result.FailedArgs.Reason == AppAuthenticationStatusCode.PasswordExpired;
        }

        /// <summary>
        /// The signed-in container becomes the app's, and the main menu its main page.
        /// </summary>
        private static async Task ShowMainAsync(INavigationManager navigationManager, DbAccessLayerContainer dalContainer, IPlatformApp platformApp, object uiParent)
        {
            AppHelper.FPCurrent.InitMainPage(dalContainer);
            MenuViewModel menuViewModel = EnterPasswordViewModel.GetMainModel(dalContainer, platformApp, false, uiParent);
            await navigationManager.GetNavigation().SetMainPage(menuViewModel);
            // A playlist file that the app was opened with opens once the menu's page appears.
            if (Application.Current.MainPage is FlyoutPage mainPage)
                mainPage.Detail.Appearing += AppHelper.FPCurrent.Detail_Appearing;
            AppHelper.FPCurrent.IsLoaded = true;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
