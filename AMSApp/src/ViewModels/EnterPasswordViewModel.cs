/*
 * Runs the sign-in page for one username on one chosen site, either by the site's own password or
 * through one of its external identity providers. OnAppearing asks the site once whether it has
 * external providers, and the answer decides whether the password entry or the provider buttons
 * show. Both sign-in commands get a bearer token, cache it under the site name, derive two
 * credential hashes and pass them to ContinueSignIn, which fetches the role memberships and either
 * signs in at once or opens the role member page. IsBusy stays set for the whole of each sign-in
 * and is cleared in a finally block, so a second tap is ignored while one runs. The static helpers
 * build the main menu, decide whether a sync starts and build the MSAL client that the external
 * sign-in uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Authentication;
using AMSApp.Settings;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.Central.Sync;
using Microsoft.Identity.Client;
using Xamarin.Forms;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Second step of sign-in: the password for the chosen site, or one of the site's external
    /// identity providers. The token opens the site's list of the user's role memberships; one
    /// membership signs in at once, several are offered for choice.
    /// </summary>
    public class EnterPasswordViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        /// <summary>
        /// These services are resolved from the Resolver when the instance is created, before the
        /// constructor body runs, and are kept for the lifetime of the view model.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        /// <summary>
        /// Each command is created on the first read of its property and then cached, so every
        /// binding gets the same instance.
        /// </summary>
        private ICommand _signInCommand;
        private ICommand _forgotYourPasswordCommand;
        private ICommand _toggleShowLocalSignInCommand;
        private ICommand _loginExternalCommand;
        private SiteReferenceExternal _site;
        private string _username;
        /// <summary>
        /// This object is passed on to MSAL as the parent activity or window of the interactive
        /// sign-in, and on to the sign-in or role member page.
        /// </summary>
        private object _uiParent;
        private string _password;
        private bool _isBusy;
        private bool _keepMeSignedIn;
        private bool _showDownloading;
        /// <summary>
        /// The value flips with ToggleShowLocalSignInCommand and only matters while the site offers
        /// external providers.
        /// </summary>
        private bool _showLocalSignIn;
        private bool _siteSupportsExternalProviders;
        /// <summary>
        /// This flag stops the provider query from running again on later appearances, even when
        /// the first query failed or was skipped offline.
        /// </summary>
        private bool _externalProvidersLoaded;
        private string _internalSignInText;
        /// <summary>
        /// The list starts empty rather than null, so the provider list binding has something to
        /// show before the query answers.
        /// </summary>
        private IList<ExternalIdentityProviderData> _response = new List<ExternalIdentityProviderData>();
        private DbAccessLayerContainer _dalContainer;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public PreferencesHelper Preferences { get; private set; }

        public string BackText { get { return AMSStrings.Back; } }
        /// <summary>
        /// The two localised words are joined with a single space.
        /// </summary>
        public string EnterPasswordText { get { return AMSStrings.Enter + " " + AMSStrings.Password; } }
        public string PasswordText { get { return AMSStrings.Password; } }
        public string SignInText { get { return AMSStrings.SignIn; } }
        public string KeepMeSignedInText { get { return AMSStrings.KeepMeSignedIn; } }
        public string ForgotYourPasswordText { get { return AMSStrings.ForgotYourPassword; } }
        public string DownloadingMessage { get { return AMSStrings.DownloadingUpdates; } }

        /// <summary>
        /// Set by the password entry (one way to source), so a wrong or missing password puts the
        /// cursor back into it.
        /// </summary>
        public ICommand FocusPasswordCommand { get; set; }

        /// <summary>
        /// The container of the membership being signed in to, once it exists: the page shows the
        /// first download's progress from it.
        /// </summary>
        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            private set { _dalContainer = value; OnPropertyChanged(); }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged(); }
        }

        public bool KeepMeSignedIn
        {
            get { return _keepMeSignedIn; }
            set { _keepMeSignedIn = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            // AllowSignIn is derived from this field, so its change is raised here as well.
            set { _isBusy = value; OnPropertyChanged(); OnPropertyChanged(nameof(AllowSignIn)); }
        }

        /// <summary>
        /// The sign-in controls are disabled for as long as a sign-in is running.
        /// </summary>
        public bool AllowSignIn { get { return !_isBusy; } }

        public bool ShowDownloading
        {
            get { return _showDownloading; }
            set { _showDownloading = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The site's external identity providers, one button each.
        /// </summary>
        public IList<ExternalIdentityProviderData> Response
        {
            get { return _response; }
            private set { _response = value; OnPropertyChanged(); }
        }

        public bool SiteSupportsExternalProviders
        {
            get { return _siteSupportsExternalProviders; }
            // ShowAMSAccountSignIn depends on this value, so its change is raised too.
            private set { _siteSupportsExternalProviders = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowAMSAccountSignIn)); }
        }

        /// <summary>
        /// The password entry shows on a site without external providers, or once the user asks
        /// for the site's own account sign-in.
        /// </summary>
        public bool ShowAMSAccountSignIn { get { return !_siteSupportsExternalProviders || _showLocalSignIn; } }

        public string InternalSignInText
        {
            get { return _internalSignInText; }
            private set { _internalSignInText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The fields are assigned directly, so no change events fire. The keep-me-signed-in choice
        /// starts from the stored preference, and the sign-in label starts as the standard text
        /// until the site supplies its own.
        /// </summary>
        public EnterPasswordViewModel(PreferencesHelper preferences, string username, SiteReferenceExternal site, object uiParent)
        {
            Preferences = preferences;
            _username = username;
            _site = site;
            _uiParent = uiParent;
            _keepMeSignedIn = preferences.GetKeepMeSignedIn();
            _internalSignInText = AMSStrings.SignIn;
        }

        /// <summary>
        /// Asks the site once whether it offers external identity providers. A site that cannot
        /// answer is treated as offering none, so its own password sign-in shows.
        /// </summary>
        public async Task OnAppearing()
        {
            if (_externalProvidersLoaded)
                return;
            // The flag is set before the first await, so an appearance that happens while the
            // query is still running does not start a second query.
            _externalProvidersLoaded = true;

            // When the device is offline, nothing is asked and both flags stay false, so only the
            // password entry shows, and later appearances do not retry.
            if (_reachability.IsNetworkAvailable)
            {
                try
                {
                    AuthenticationServiceClient.GetSiteSupportsExternalProvidersResponse data = await AuthenticationServiceClient.GetSiteSupportsExternalProvidersData(_site.Name);
                    // A null answer, or one that reports no support, leaves the page unchanged.
                    if (data != null && data.ExternalProvidersSupported)
                    {
                        IList<ExternalIdentityProviderData> providers = await AuthenticationServiceClient.GetExternalIdentityProviders(_site.Name);
                        if (!string.IsNullOrEmpty(data.SignInText))
                        {
                            InternalSignInText = data.SignInText;
                        }
                        // A null provider list becomes an empty one, and an empty list means the
                        // site counts as not supporting providers, so the password entry shows.
                        Response = providers ?? new List<ExternalIdentityProviderData>();
                        SiteSupportsExternalProviders = Response.Count > 0;
                    }
                }
                catch (Exception)
                {
                    // Both awaited calls happen before Response and InternalSignInText are set, so
                    // a failure leaves them unchanged and only the provider flag is cleared.
                    SiteSupportsExternalProviders = false;
                }
            }
        }

        public ICommand ToggleShowLocalSignInCommand
        {
            get
            {
                // The command parameter is ignored.
                return _toggleShowLocalSignInCommand ?? (_toggleShowLocalSignInCommand = _commandFactory.Create(nothing =>
                {
                    _showLocalSignIn = !_showLocalSignIn;
                    OnPropertyChanged(nameof(ShowAMSAccountSignIn));
                    // Focus moves to the password entry only when it is being shown, not when it
                    // is hidden.
                    if (_showLocalSignIn)
                    {
                        FocusPasswordCommand?.Execute(null);
                    }
                }));
            }
        }

        public ICommand ForgotYourPasswordCommand
        {
            get
            {
                return _forgotYourPasswordCommand ?? (_forgotYourPasswordCommand = _commandFactory.Create(async nothing =>
                {
                    // The reset page gets the site name and the username entered on the previous
                    // step.
                    await NavigationManager.GetNavigation().PushAsync(new ResetPasswordViewModel(_site.Name, _username));
                }));
            }
        }

        public ICommand SignInCommand
        {
            get
            {
                return _signInCommand ?? (_signInCommand = _commandFactory.Create(async nothing =>
                {
                    // A tap that comes while another sign-in is running is ignored.
                    if (IsBusy)
                        return;

                    if (string.IsNullOrEmpty(Password))
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.PleaseEnterYourUsernameAndPassword, AMSStrings.OK);
                        FocusPasswordCommand?.Execute(null);
                        return;
                    }

                    // The network check comes before IsBusy is set, so this early exit never
                    // leaves the page marked busy.
                    if (!_reachability.IsNetworkAvailable)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.NoNetworkConnection, AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, AMSStrings.OK);
                        return;
                    }

                    // From here on, every return path goes through the finally block, so IsBusy is
                    // always cleared, including after the inner error alert.
                    IsBusy = true;
                    try
                    {
                        GetOpenIDTokenResponse token;
                        try
                        {
                            // This is an OAuth password grant. The offline_access scope asks the
                            // server for a refresh token as well as the access token.
                            token = await AuthenticationServiceClient.GetOpenIDToken(_site.Name, new AuthenticationServiceClient.GetOpenIDTokenRequest
                            {
                                username = _username,
                                password = Password,
                                grant_type = "password",
                                scope = "offline_access"
                            });
                        }
                        catch (Exception)
                        {
                            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.UnableToConnectToAuthenticationServer, AMSStrings.OK);
                            return;
                        }

                        // A null response and one without an access token are both treated as a
                        // wrong password. The entry is cleared and focused for another try.
                        if (string.IsNullOrEmpty(token?.access_token))
                        {
                            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.IncorrectPassword, AMSStrings.YourPasswordWasEnteredIncorrectly, AMSStrings.OK);
                            Password = string.Empty;
                            FocusPasswordCommand?.Execute(null);
                            return;
                        }

                        BearerAuthTokenManager.CacheOpenIDToken(_site.Name, token);

                        // The local store is keyed with both hashes of the credentials, the
                        // current (PBKDF2) and the older (SHA-256) one, as the server holds them.
                        IPasswordHasherHelper hasher = DependencyService.Get<IPasswordHasherHelper>();
                        IPasswordHasherFactory hasherFactory = Resolver.Resolve<IPasswordHasherFactory>();
                        // Both hashes take the same username and password; only the hasher passed
                        // in differs.
                        string passwordHash = hasher.HashPassword(_username, Password, hasherFactory.CreatePbkdf2());
                        string passwordHashOld = hasher.HashPassword(_username, Password, hasherFactory.CreateSha256());

                        // External set to false with an empty tenant id marks this as a password
                        // sign-in for the steps after it.
                        await ContinueSignIn(token, passwordHash, passwordHashOld, new ExternalAuthParams { External = false, TenantId = string.Empty });
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Signs in through the provider the button stands for (the command parameter).
        /// </summary>
        public ICommand LoginExternalCommand
        {
            get
            {
                return _loginExternalCommand ?? (_loginExternalCommand = _commandFactory.Create(async parameter =>
                {
                    // A parameter that is not a provider, such as a null, makes the command do
                    // nothing.
                    ExternalIdentityProviderData provider = parameter as ExternalIdentityProviderData;
                    if (IsBusy || provider == null)
                        return;

                    if (!_reachability.IsNetworkAvailable)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.NoNetworkConnection, AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, AMSStrings.OK);
                        return;
                    }

                    IsBusy = true;
                    try
                    {
                        // The provider's parameters feed both the client authority and the
                        // requested scopes.
                        AuthenticationServiceClient.ExternalSignInParameters parameters = provider.SignInParameters;
                        AuthenticationResult result;
                        try
                        {
                            IPublicClientApplication client = await CreateClient(parameters, _platformApp, Resolver.Resolve<IFPDevice>(), Resolver.Resolve<IFPFileStorage>());
                            // Prompt.SelectAccount makes the user pick an account every time. The
                            // sign-in runs in an embedded web view anchored to the page's parent
                            // object.
                            result = await client.AcquireTokenInteractive(Constants.GetScopes(parameters.Scope))
                                .WithPrompt(Prompt.SelectAccount)
                                .WithParentActivityOrWindow(_uiParent)
                                .WithUseEmbeddedWebView(true)
                                .ExecuteAsync();
                        }
                        catch (Exception)
                        {
                            // A sign-in the user cancels also ends in an exception in MSAL, so it
                            // shows the same error alert.
                            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.AnErrorOccurredWhileSigningIn, AMSStrings.OK);
                            return;
                        }

                        // The lifetime is counted in seconds from now, and the cast truncates it.
                        // For example, an expiry 3599.7 s ahead gives 3599. No refresh token is
                        // set here, so ContinueSignIn later passes an empty string.
                        GetOpenIDTokenResponse token = new GetOpenIDTokenResponse
                        {
                            access_token = result.AccessToken,
                            expires_in = (int)(result.ExpiresOn - DateTimeOffset.Now).TotalSeconds,
                            token_type = "bearer"
                        };
                        BearerAuthTokenManager.CacheToken(_site.Name, token);

                        // No password is typed here: the local store is keyed with the hashes of
                        // the provider's account identifier, which stays the same between sign-ins
                        // through that provider.
                        string accountId = result.Account?.HomeAccountId?.Identifier ?? result.UniqueId;
                        // The account identifier comes from the home account when MSAL returns
                        // one, and otherwise from the result's unique id.
                        IPasswordHasherHelper hasher = DependencyService.Get<IPasswordHasherHelper>();
                        IPasswordHasherFactory hasherFactory = Resolver.Resolve<IPasswordHasherFactory>();
                        string passwordHash = hasher.HashPassword(_username, accountId, hasherFactory.CreatePbkdf2());
                        string passwordHashOld = hasher.HashPassword(_username, accountId, hasherFactory.CreateSha256());

                        // The provider's tenant id travels with the sign-in, marked as external.
                        await ContinueSignIn(token, passwordHash, passwordHashOld, new ExternalAuthParams { External = true, TenantId = parameters.TenantId });
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Fetches the user's role memberships on the site with the token. Exactly one signs in at
        /// once; several go to the role member page.
        /// </summary>
        private async Task ContinueSignIn(GetOpenIDTokenResponse token, string passwordHash, string passwordHashOld, ExternalAuthParams externalAuthParams)
        {
            ServiceHelper.SiteToRoleMembers siteToMembers;
            try
            {
                // The memberships are asked for with the application type of this platform.
                siteToMembers = await ServiceHelper.GetRoleMembers(_site, _platformApp.OfflineApplicationType, token);
            }
            catch (Exception)
            {
                // A failed call, including any exception, ends the sign-in with a connection error
                // and leaves the page open for another try.
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.UnableToConnectToAuthenticationServer, AMSStrings.OK);
                return;
            }

            if (siteToMembers.UserContexts == null)
            {
                // The site refused the request: a token it does not accept, or any other failure.
                string message = siteToMembers.HttpStatusCode == HttpStatusCode.Unauthorized || siteToMembers.HttpStatusCode == HttpStatusCode.Forbidden
                    ? DbAccessLayerContainer.ReasonToString(AppAuthenticationStatusCode.Unauthorized)
                    : AMSStrings.AnErrorOccurredWhileSigningIn;
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, message, AMSStrings.OK);
                return;
            }

            // The site answered but listed no membership, so the membership-not-found reason is
            // shown.
            if (siteToMembers.UserContexts.Length == 0)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, DbAccessLayerContainer.ReasonToString(AppAuthenticationStatusCode.RoleMembershipNotFound), AMSStrings.OK);
                return;
            }

            // External sign-ins never carry a refresh token, so a null becomes an empty string
            // before it is stored in the user context.
            string refreshToken = token.refresh_token ?? string.Empty;
            // SignInHelper.CanSignIn decides whether to skip the choice page. When it holds, the
            // first listed membership is the one used.
            if (SignInHelper.CanSignIn(siteToMembers))
            {
                UserContext userContext = ServiceHelper.GetUserContext(siteToMembers.UserContexts[0], passwordHash, passwordHashOld, refreshToken);
                // The callback gets the membership's container once it exists. It exposes the
                // container and turns on the download view, which is hidden again when SignInAsync
                // returns.
                await SelectRoleMemberViewModel.SignInAsync(NavigationManager, Preferences, siteToMembers.Site, userContext, externalAuthParams, KeepMeSignedIn, _uiParent,
                    dalContainer =>
                    {
                        DALContainer = dalContainer;
                        ShowDownloading = true;
                    });
                ShowDownloading = false;
            }
            else
            {
                // The choice page gets the same hashes, refresh token and external flags, so it
                // can finish whichever membership the user picks.
                var model = new SelectRoleMemberViewModel(Preferences, siteToMembers, passwordHash, passwordHashOld, refreshToken, externalAuthParams, KeepMeSignedIn, _uiParent);
                await NavigationManager.GetNavigation().PushAsync(model);
            }
        }

        /// <summary>
        /// The main menu of the signed-in user, opened on the user's default section.
        /// </summary>
        public static MenuViewModel GetMainModel(DbAccessLayerContainer dalContainer, IPlatformApp platformApp, bool isAppStart, object uiParent)
        {
            MenuItem menuItem;
            // The data access layer is disposed once the default menu item is found; the menu
            // model gets the container, not the open layer.
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                UserContext userContext = dalContainer.UserContext;
                // The product parameters depend on the user's region and are needed to choose the
                // default menu item.
                ProductParams productParams = AppProductParams.GetProductParams(dal, userContext.Region);
                menuItem = MenuHelper.GetDefaultMenuItem(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, userContext.GetStore(), platformApp, productParams);
            }
            return new MenuViewModel(dalContainer, menuItem, isAppStart, uiParent);
        }

        /// <summary>
        /// Whether the menu starts a full sync. Only at app start: a sign-in has just downloaded
        /// the data. Over mobile data only when the user allows syncing there.
        /// </summary>
        public static bool DoSync(AllowSyncResult allowSyncResult, bool isAppStart, bool syncIfCellular)
        {
            // Trace of the rules: when isAppStart is false, the result is false. At app start,
            // Allow gives true and NotAllowedOverMobileData gives syncIfCellular. Any other result
            // value stays false.
            bool result = false;
            if (isAppStart)
            {
                switch (allowSyncResult)
                {
                    case AllowSyncResult.Allow:
                        result = true;
                        break;
                    case AllowSyncResult.NotAllowedOverMobileData:
                        result = syncIfCellular;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// The MSAL client of an external provider: B2C providers sign in through the tenant's
        /// sign-up/sign-in policy, others through the provider's authority (or the tenant). On UWP
        /// the token cache is kept in a file; on iOS in the shared keychain group.
        /// </summary>
        public static Task<IPublicClientApplication> CreateClient(AuthenticationServiceClient.ExternalSignInParameters parameters, IPlatformApp platformApp, IFPDevice device, IFPFileStorage fileStorage)
        {
            PublicClientApplicationBuilder builder = PublicClientApplicationBuilder.Create(parameters.ClientId)
                .WithRedirectUri($"msal{parameters.ClientId}://auth");

            // The authority is chosen in a fixed order: a B2C policy first, then an explicit
            // authority, and only if both are missing the plain tenant id.
            if (parameters.IsADB2C)
            {
                builder = builder.WithB2CAuthority(Constants.GetAuthority(parameters.PolicySignUpIn, parameters.TenantId, parameters.TenantName));
            }
            else if (!string.IsNullOrEmpty(parameters.Authority))
            {
                builder = builder.WithAuthority(parameters.Authority);
            }
            else
            {
                builder = builder.WithTenantId(parameters.TenantId);
            }

            // A null device skips both platform-specific steps, which leaves the default keychain
            // and cache behaviour.
            if (device != null && device.RuntimePlatform == device.iOS)
            {
                builder = builder.WithIosKeychainSecurityGroup(Constants.IosKeychainSecurityGroups);
            }

            // The client must be built before the cache can be set up, because UserTokenCache
            // exists only on the built client.
            IPublicClientApplication client = builder.Build();

            if (device != null && device.RuntimePlatform == device.UWP)
            {
                TokenCacheHelper.EnableSerialization(client.UserTokenCache);
            }

            // The work is synchronous. The result is only wrapped in a task to match the awaited
            // signature.
            return Task.FromResult(client);
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Properties that also raise a
        /// derived property pass that name explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
