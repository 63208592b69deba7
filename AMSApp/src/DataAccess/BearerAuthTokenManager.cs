/*
 * Supplies bearer tokens through two paths and keeps them in static state shared by all callers.
 * When external auth parameters are present, it looks up the site's external providers and picks
 * sign-in parameters by tenant. It then obtains a token from an MSAL client, silently if possible
 * and interactively otherwise. Without them, it refreshes from the stored refresh token at the
 * site's token endpoint and caches the result with its site and expiry. CacheOpenIDToken and
 * CacheToken let other code seed that cache, and ClearToken resets everything, including MSAL
 * accounts.
 */
namespace AMSApp.DataAccess
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using DalneTor.Core;
    using FenlaNor.AMS.App;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Xamarin.Core;
    using Microsoft.Identity.Client;

    using AMSApp.Helpers;
    using AMSApp.ViewModels;
    using static AMSApp.Helpers.Authentication.Constants;
    
    public static class BearerAuthTokenManager
    {
        /// <summary>
        /// UTC instant after which the cached internal token is refetched; MinValue marks nothing
        /// valid, since UtcNow is always later.
        /// </summary>
        private static DateTime _validUntil = DateTime.MinValue;
        /// <summary>
        /// Fixed lifetime in minutes used only by CacheToken, independent of the server's
        /// expires_in.
        /// </summary>
        private const int _timeoutMins = 1;
        /// <summary>
        /// Site the cached token belongs to; a different SiteUrl on the next call forces a refresh.
        /// </summary>
        private static string _siteUrl;
        /// <summary>
        /// Last token response passed to a cache method, kept even when it has no access token.
        /// </summary>
        private static GetOpenIDTokenResponse _repsonse;
        /// <summary>
        /// MSAL client created once on the external path and reused until ClearToken; its token
        /// cache is what AcquireTokenSilent draws on.
        /// </summary>
        private static IPublicClientApplication _clientApplication;
        /// <summary>
        /// Sign-in settings of the provider matched by tenant; while null, each external call
        /// fetches the provider list again.
        /// </summary>
        private static AuthenticationServiceClient.ExternalSignInParameters _parameters;

        public class GetTokenParameters
        {
            public ExternalAuthParams ExternalAuthParams { get; set; }
            public string SiteUrl { get; set; } = string.Empty;
            public string Username { get; set; } = string.Empty;
            public string RefreshToken { get; set; } = string.Empty;
        }

        public class GetRoleMembershipTokenParameters
        {
            public GetTokenParameters Data { get; set; }
            public int RoleMembershipId { get; set; } = FP.UnknownId;
        }

        /// <summary>
        /// Signed-in accounts are removed from the MSAL client before it is dropped; then all
        /// cached state is reset, so the next call on either path starts from scratch.
        /// </summary>
        public static async Task ClearToken()
        {
            if (_clientApplication != null)
            {
                var accounts = await _clientApplication.GetAccountsAsync();
                foreach (var account in accounts)
                {
                    await _clientApplication.RemoveAsync(account);
                }
                _clientApplication = null;
            }

            _parameters = null;
            _validUntil = DateTime.MinValue;
            _siteUrl = null;
            _repsonse = null;
        }

        public static async Task<GetOpenIDTokenResponse> GetTokenResponse(GetTokenParameters value)
        {
            // Either the External flag or a known TenantId picks the MSAL path; otherwise a stored
            // refresh token is required, and without one null is returned with no request made.
            if (value.ExternalAuthParams != null && (value.ExternalAuthParams.External || !string.IsNullOrEmpty(value.ExternalAuthParams.TenantId)))
            {
                return await GetExternalAuthenticationToken(value);
            }

            if (string.IsNullOrEmpty(value.RefreshToken))
            {
                return null;
            }

            return await GetInternalOpenIDAuthenticationToken(value);
        }

        private static async Task<GetOpenIDTokenResponse> GetExternalAuthenticationToken(GetTokenParameters value)
        {
            // Any exception anywhere in the external path, including the provider lookup, ends in
            // a null result rather than a throw.
            try
            {
                // Provider lookup runs only until a matching provider has been found; after that
                // the cached _parameters are used.
                if (_parameters == null)
                {
                    var externalproviders = await AuthenticationServiceClient.GetExternalIdentityProviders(value.SiteUrl);

                    if (externalproviders != null && externalproviders.Count > 0)
                    {
                        var preferences = Resolver.Resolve<IUserPreferences>();
                        if (preferences != null)
                        {
                            var tenant = preferences.GetString("tenantId");
                            // With no tenant given, the first provider's tenant is stored in
                            // preferences and used, so that entry becomes the default for later
                            // calls.
                            if (string.IsNullOrEmpty(value.ExternalAuthParams.TenantId))
                            {
                                preferences.SetString("tenantId", externalproviders.First().SignInParameters.TenantId);
                                value.ExternalAuthParams.TenantId = preferences.GetString("tenantId");
                            }

                            // One specific tenant id is rewritten, both in preferences and in the
                            // parameters, before matching.
                            if (value.ExternalAuthParams.TenantId == "customer-tenant.example")
                            {
                                preferences.SetString("tenantId", "YOUR_TENANT_ID");
                                value.ExternalAuthParams.TenantId = preferences.GetString("tenantId");
                            }
                        }

                        if (!string.IsNullOrEmpty(value.ExternalAuthParams.TenantId))
                        {
                            // If no provider has this tenant, _parameters stays null and this call
                            // ends with null.
                            _parameters = externalproviders.FirstOrDefault(x => x.SignInParameters.TenantId == value.ExternalAuthParams.TenantId)?.SignInParameters;
                        }
                    }
                }

                if (_clientApplication == null && _parameters != null)
                {
                    _clientApplication = await EnterPasswordViewModel.CreateClient(_parameters, Resolver.Resolve<IPlatformApp>(), Resolver.Resolve<IFPDevice>(), Resolver.Resolve<IFPFileStorage>());
                }

                if (_clientApplication != null && _parameters != null)
                {
                    var accounts = await _clientApplication.GetAccountsAsync();

                    try
                    {
                        // Uses the first cached account; MSAL throws MsalUiRequiredException when
                        // it cannot get a token without user interaction, which leads to the
                        // interactive prompt below.
                        var response = await _clientApplication.AcquireTokenSilent(GetScopes(_parameters.Scope), accounts.FirstOrDefault()).ExecuteAsync();
                        // expires_in is the whole seconds left until ExpiresOn, e.g. 3599.7
                        // seconds gives 3599; no refresh token is set, and nothing is stored in
                        // this class's cache on this path.
                        return new GetOpenIDTokenResponse
                        {
                            access_token = response.AccessToken,
                            expires_in = (int)(response.ExpiresOn - DateTimeOffset.Now).TotalSeconds,
                            token_type = "bearer"
                        };
                    }
                    catch (MsalUiRequiredException)
                    {
                        try
                        {
                            // Interactive sign-in with an account picker in an embedded web view
                            // attached to AppHelper.UIParent; an MsalException here makes the
                            // method return null.
                            var response = await _clientApplication.AcquireTokenInteractive(GetScopes(_parameters.Scope)).WithPrompt(Prompt.SelectAccount).WithParentActivityOrWindow(AppHelper.UIParent).WithUseEmbeddedWebView(true).ExecuteAsync();
                            return new GetOpenIDTokenResponse
                            {
                                access_token = response.AccessToken,
                                expires_in = (int)(response.ExpiresOn - DateTimeOffset.Now).TotalSeconds,
                                token_type = "bearer"
                            };
                        }
                        catch (MsalException)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private static async Task<GetOpenIDTokenResponse> GetInternalOpenIDAuthenticationToken(GetTokenParameters value)
        {
            // Refreshes when the cached token has expired, belongs to another site, is missing or
            // has no access token; otherwise the cached response is reused without a request.
            if ((DateTime.UtcNow > _validUntil) || (_siteUrl != value.SiteUrl) || (_repsonse == null) || string.IsNullOrEmpty(_repsonse.access_token))
            {
                var response = await AuthenticationServiceClient.GetOpenIDToken(value.SiteUrl, new AuthenticationServiceClient.GetOpenIDTokenRequest
                {
                    grant_type = "refresh_token",
                    refresh_token = value.RefreshToken,
                    scope = "offline_access"
                });

                // Even a failed response is stored, but with expiry MinValue, so the failure is
                // returned now and the next call tries again.
                CacheOpenIDToken(value.SiteUrl, response);
            }

            // Returns the freshly cached response, so a failure reaches the caller as a response
            // with an empty access_token and whatever error fields were received.
            return _repsonse;
        }

        /// <summary>
        /// Expiry follows the server's expires_in, e.g. 3600 gives one hour from now; a returned
        /// refresh token replaces the stored one in preferences, so later refreshes use the newest.
        /// </summary>
        public static void CacheOpenIDToken(string siteUrl, GetOpenIDTokenResponse bearerToken)
        {
            _repsonse = bearerToken;

            if (string.IsNullOrEmpty(bearerToken?.access_token))
            {
                _validUntil = DateTime.MinValue;
                _siteUrl = null;
            }
            else
            {
                _validUntil = DateTime.UtcNow.AddSeconds(bearerToken.expires_in);
                if (!string.IsNullOrEmpty(bearerToken.refresh_token))
                {
                    AppHelper.FPCurrent.Preferences.SetRefreshToken(bearerToken.refresh_token);
                }
                _siteUrl = siteUrl;
            }
        }

        /// <summary>
        /// Same as CacheOpenIDToken except the token counts as valid for only _timeoutMins (one
        /// minute) whatever expires_in says; after that the internal path refreshes with the stored
        /// refresh token.
        /// </summary>
        public static void CacheToken(string siteUrl, GetOpenIDTokenResponse bearerToken)
        {
            _repsonse = bearerToken;

            if (string.IsNullOrEmpty(bearerToken?.access_token))
            {
                _validUntil = DateTime.MinValue;
                _siteUrl = null;
            }
            else
            {
                _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
                _siteUrl = siteUrl;
                if (!string.IsNullOrEmpty(bearerToken.refresh_token))
                {
                    AppHelper.FPCurrent.Preferences.SetRefreshToken(bearerToken.refresh_token);
                }
            }
        }

    }
}
