/*
 * Central helpers for service calls: creating HttpClients, attaching bearer and role membership
 * tokens obtained from the two token managers, and shaping server data for the app. A bearer token
 * has to be fetched before a role membership token, because the role membership request is sent
 * with it. GetRoleMembers pairs a site with its user contexts and the returned bearer token, and
 * GetUserContext turns one external user context plus credentials into a UserContext. The instance
 * part, made through Create, checks for app updates and reports through an event.
 */
namespace AMSApp.DataAccess
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using DalneTor.Core;
    using FenlaNor.AMS.App;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.Central.Sync;
    using Newtonsoft.Json;

    using AMSApp.Helpers;
    
    public class ServiceHelper
    {
        public event CheckForAppUpdatesEventHandler CheckForAppUpdatesCompletedEvent;
        public delegate void CheckForAppUpdatesEventHandler(object sender, TypedEventArgs<AppInfo> e);
        public const int MaxReceivedMessageSize = 100000000;

        public const string EmptyPortrait = "emptyportrait.png";       

        /// <summary>
        /// Each call creates a new HttpClient with the 90-second default timeout; the caller owns
        /// it and disposes it.
        /// </summary>
        public static HttpClient GetClient()
        {
            return GetClient(Timeout);
        }

        public static HttpClientHandler GetInsecureHandler()
        {
            return new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
                {
                    if (cert.Issuer.Equals("CN=localhost"))
                        return true;
                    return errors == System.Net.Security.SslPolicyErrors.None;
                }
            };
        }

        /// <summary>
        /// timeout is in seconds, e.g. 90 gives a TimeSpan of one and a half minutes.
        /// </summary>
        public static HttpClient GetClient(int timeout)
        {
            var client = new HttpClient();
            client.Timeout = new TimeSpan(0, 0, timeout);
            return client;
        }

        public const int Timeout = 90; // Seconds

        /// <summary>
        /// Fetches a token through BearerAuthTokenManager, attaches its access token when
        /// non-empty, and returns the whole response or null, so the caller can read refresh_token
        /// or error.
        /// </summary>
        public static async Task<GetOpenIDTokenResponse> SetBearerAuthToken(BearerAuthTokenManager.GetTokenParameters value, HttpClient client)
        {
            var response = await BearerAuthTokenManager.GetTokenResponse(value);
            SetBearerAuthToken(client, response?.access_token);
            return response;
        }

        /// <summary>
        /// An empty or null token leaves the client unchanged; otherwise the client and token are
        /// handed to ReportLayoutServiceClient.SetBearerAuthToken.
        /// </summary>
        public static void SetBearerAuthToken(HttpClient client, string bearerAuthToken)
        {
            if (!string.IsNullOrEmpty(bearerAuthToken))
            {
                ReportLayoutServiceClient.SetBearerAuthToken(client, bearerAuthToken);
            }
        }

        /// <summary>
        /// The role membership id comes from userContext.RoleMembership, and bearerAuthToken must
        /// already be obtained, e.g. from SetBearerAuthToken's result; errors from
        /// RoleMembershipTokenManager propagate after it clears its state.
        /// </summary>
        public static async Task<AuthenticationServiceClient.GetRolemembershipTokenResponse> SetRoleMembershipToken(string url, PartialUserContext userContext, HttpClient client, string bearerAuthToken)
        {
            var response = await RoleMembershipTokenManager.GetToken(url, userContext.RoleMembership, bearerAuthToken);
            SetRoleMembershipToken(url, client, response?.AuthenticationToken);
            return response;
        }

        public static void SetRoleMembershipToken(string url, HttpClient client, string roleMembershipToken)
        {
            if (!string.IsNullOrEmpty(roleMembershipToken))
            {
                ReportLayoutServiceClient.SetRoleMembershipToken(client, url, roleMembershipToken);
            }
        }

        /// <summary>
        /// Needed because CheckForAppUpdatesCompletedEvent is an instance event.
        /// </summary>
        public static ServiceHelper Create()
        {
            return new ServiceHelper();
        }

        /// <summary>
        /// As async void it cannot be awaited; any failure is swallowed and the event is not
        /// raised, so subscribers must be attached before calling and hear nothing on error.
        /// </summary>
        public async void CheckForAppUpdates(IPlatformApp platformApp)
        {
            try
            {
                var client = new MobileAuthServiceClient();
                var data = await client.GetAppInfo((int)platformApp.OfflineApplicationType, platformApp.AppVersion);
                CheckForAppUpdatesCompletedEvent?.Invoke(this, new TypedEventArgs<AppInfo>(data));
            }
            catch (Exception)
            {
            }
        }

        public static async Task<SiteToRoleMembers> GetRoleMembers(SiteReferenceExternal site, OfflineApplicationType offlineApplicationType,
            GetOpenIDTokenResponse bearerTokenResponse)
        {
            // The completion source only relays the outcome: awaiting its task returns the result
            // or rethrows the caught exception, as awaiting the call directly would.
            var tcs = new TaskCompletionSource<SiteToRoleMembers>();
            var client = new MobileAuthServiceClient();
            try
            {
                var data = await client.GetRoleMembers(site.Name, (int)offlineApplicationType, bearerTokenResponse);
                // The site is copied into a new object holding Description, IsActive, Name and
                // SiteReferenceId, so later changes to the passed site do not affect the result.
                var dataWithSite = new SiteToRoleMembers
                {
                    AuthTokenResponse = data.BearerAuthToken,
                    Site = new SiteReferenceExternal
                    {
                        Description = site.Description,
                        IsActive = site.IsActive,
                        Name = site.Name,
                        SiteReferenceId = site.SiteReferenceId
                    },
                    UserContexts = data.RoleMembers,
                    HttpStatusCode = data.HttpStatusCode
                };
                tcs.TrySetResult(dataWithSite);
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            return await tcs.Task;
        }

        public sealed class SiteToRoleMembers
        {
            public SiteReferenceExternal Site { get; set; }
            public ExternalUserContext[] UserContexts { get; set; }
            public GetOpenIDTokenResponse AuthTokenResponse { get; set; }
            public HttpStatusCode HttpStatusCode { get; set; }
        }
        
        /// <summary>
        /// Start and end dates are built from year, month and day parts at midnight; an invalid
        /// combination such as month 0 throws ArgumentOutOfRangeException.
        /// </summary>
        public static UserContext GetUserContext(ExternalUserContext userContext, string passwordHash, string passwordHashOld, string refreshToken)
        {
            return new UserContext
            {
                PasswordHash = passwordHash,
                Region = userContext.Region,
                Role = userContext.Role,
                RoleMembership = userContext.RoleMembership,
                RoleMembershipStartDate = new DateTime(userContext.RoleMembershipStartDateYear, userContext.RoleMembershipStartDateMonth, userContext.RoleMembershipStartDateDay),
                RoleMembershipEndDate = new DateTime(userContext.RoleMembershipEndDateYear, userContext.RoleMembershipEndDateMonth, userContext.RoleMembershipEndDateDay),
                User = userContext.User,
                UserName = userContext.UserName,
                PasswordHashOld = passwordHashOld,
                RefreshToken = refreshToken
            };
        }

        /// <summary>
        /// FP.UnknownId maps to an empty name without a lookup; any other id is resolved through
        /// StoredFileHelper.
        /// </summary>
        private static string GetStoredFileNameViaDictionary(int storedFileId)
        {
            return storedFileId == FP.UnknownId
                ? string.Empty
                : StoredFileHelper.GetStoredFileName(storedFileId);
        }
    }

    /// <summary>
    /// Event data holding a single exception in Ex.
    /// </summary>
    public class GetSiteToMembersFailedEventArgs : EventArgs
    {
        public Exception Ex { get; set; }
    }
}
