/*
 * Wraps the site's authentication HTTP endpoints as static async calls. Each one builds a URL from
 * the given site URL, creates its own HttpClient via ServiceHelper.GetClient and disposes it
 * afterwards. Two GET calls read whether external providers are supported and fetch the provider
 * list, throwing on any non-success status. GetRoleMembershipToken sends a bearer-authenticated
 * GET with a form-encoded query and throws a status-carrying exception on failure, while
 * GetOpenIDToken posts a form to /connect/token and deserializes the reply whatever its status.
 * The nested classes are the request and response shapes moved as JSON or form fields.
 */
namespace AMSApp.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using FenlaNor.AMS.App;
    using Newtonsoft.Json;

    public class AuthenticationServiceClient
    {
        /// <summary>
        /// Request shape with username, grant, scope, refresh token, both password hashes, client
        /// id and an integer client timestamp; the constructor sets only username, grant_type and
        /// scope to empty strings, so the other string fields start as null.
        /// </summary>
        public sealed class GetFPTokenRequest
        {
            public string username { get; set; }
            public string grant_type { get; set; }
            public string scope { get; set; }
            public string refresh_token { get; set; }
            public string password_hash { get; set; }
            public string password_hash_old { get; set; }
            public string client_id { get; set; }
            public int client_timestamp { get; set; }

            public GetFPTokenRequest()
            {
                username = string.Empty;
                grant_type = string.Empty;
                scope = string.Empty;
            }
        }

        /// <summary>
        /// Result of GetRoleMembershipToken deserialized from JSON; RoleMembershipTokenManager
        /// checks AuthenticationToken for emptiness to decide whether to keep it as valid, and
        /// Status and ErrorText are passed through as received.
        /// </summary>
        public class GetRolemembershipTokenResponse
        {
            public int Status { get; set; }
            public string ErrorText { get; set; }
            public string AuthenticationToken { get; set; }
        }

        /// <summary>
        /// Fields for the form posted to /connect/token; the constructor sets every field except
        /// refresh_token to empty, and GetOpenIDToken leaves out any empty or null field, so only
        /// fields that were set reach the server.
        /// </summary>
        public sealed class GetOpenIDTokenRequest
        {
            public string username { get; set; }
            public string password { get; set; }
            public string grant_type { get; set; }
            public string scope { get; set; }
            public string refresh_token { get; set; }

            public GetOpenIDTokenRequest()
            {
                username = string.Empty;
                password = string.Empty;
                grant_type = string.Empty;
                scope = string.Empty;
            }
        }

        /// <summary>
        /// Returned by GetSiteSupportsExternalProvidersData; SignInText defaults to empty, so it
        /// stays non-null when the JSON omits it.
        /// </summary>
        public class GetSiteSupportsExternalProvidersResponse
        {
            public bool ExternalProvidersSupported { get; set; }
            public string SignInText { get; set; } = string.Empty;
        }

        /// <summary>
        /// Sign-in settings for one external provider; BearerAuthTokenManager matches on TenantId,
        /// hands the whole object to EnterPasswordViewModel.CreateClient and passes Scope to
        /// GetScopes. IsADB2C is true unless the JSON says otherwise.
        /// </summary>
        public sealed class ExternalSignInParameters
        {
            public string TenantName { get; set; } = string.Empty;
            public string TenantId { get; set; } = string.Empty;
            public string ClientId { get; set; } = string.Empty;
            public string PolicySignUpIn { get; set; } = string.Empty;
            public string Scope { get; set; } = string.Empty;
            public string Authority { get; set; } = string.Empty;
            public bool IsADB2C { get; set; } = true;
        }

        public static async Task<GetSiteSupportsExternalProvidersResponse> GetSiteSupportsExternalProvidersData(string siteUrl)
        {
            using (var client = ServiceHelper.GetClient())
            {
                var uri = new Uri($"{siteUrl}/api/Authentication/GetSiteSupportsExternalProvidersData");
                var builder = new UriBuilder(uri);
                using (var response = await client.GetAsync(builder.ToString()))
                {
                    // Any non-success status throws a plain HttpRequestException here, so callers
                    // get no status code, unlike with GetRoleMembershipToken.
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<GetSiteSupportsExternalProvidersResponse>(result);
                }
            }
        }

        public static async Task<IList<ExternalIdentityProviderData>> GetExternalIdentityProviders(string siteUrl)
        {
            using (var client = ServiceHelper.GetClient())
            {
                var uri = new Uri($"{siteUrl}/api/Authentication/GetExternalIdentityProviders");
                var builder = new UriBuilder(uri);
                using (var response = await client.GetAsync(builder.ToString()))
                {
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();                    
                    // The JSON array becomes a list; BearerAuthTokenManager treats a null or empty
                    // list as having no providers to match.
                    return JsonConvert.DeserializeObject<IList<ExternalIdentityProviderData>>(result);
                }
            }
        }

        public static async Task<GetRolemembershipTokenResponse> GetRoleMembershipToken(string siteUrl, int roleMembershipId, string bearerAuthToken)
        {
            using (HttpClient client = ServiceHelper.GetClient())
            {
                // Set before the request so the GET carries the caller's bearer token; an empty
                // token leaves the client without one.
                ServiceHelper.SetBearerAuthToken(client, bearerAuthToken);
                var uri = new Uri($"{siteUrl}/api/Authentication/GetRoleMembershipToken");
                var builder = new UriBuilder(uri);
                // FormUrlEncodedContent is used only to produce the encoded query string, e.g.
                // roleMembershipId 42 gives the timestamp pair followed by &roleMembershipId=42;
                // invariant culture keeps the numbers free of locale-specific separators.
                using (var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("clientTimestamp", SiteHelper.GetClientTimestamp().ToString(CultureInfo.InvariantCulture)),
                    new KeyValuePair<string, string>("roleMembershipId", roleMembershipId.ToString(CultureInfo.InvariantCulture))
                 }))
                {
                    builder.Query = content.ReadAsStringAsync().Result;
                }

                using (var response = await client.GetAsync(builder.ToString()))
                {
                    // Instead of EnsureSuccessStatusCode this throws the subclass below, so the
                    // HTTP status code survives for the caller; the exception message is the
                    // reason phrase.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpRequestWithStatusCodeException(response.ReasonPhrase, response.StatusCode);
                    }

                    var result = await response.Content.ReadAsStringAsync();

                    return JsonConvert.DeserializeObject<GetRolemembershipTokenResponse>(result);
                }
            }
        }

        public class HttpRequestWithStatusCodeException : HttpRequestException
        {
            public HttpRequestWithStatusCodeException(string message, HttpStatusCode statusCode) : base(message)
            {
                StatusCode = statusCode;
            }

            public HttpStatusCode StatusCode { get; set; }
        }

        public static async Task<GetOpenIDTokenResponse> GetOpenIDToken(string siteUrl, GetOpenIDTokenRequest request)
        {
            using (var client = ServiceHelper.GetClient())
            {
                var uri = new Uri($"{siteUrl}/connect/token");
                var builder = new UriBuilder(uri);

                // Only non-empty fields are added, so a refresh request built by
                // BearerAuthTokenManager sends just grant_type, scope and refresh_token, and the
                // username and password pairs are left out.
                var list = new List<KeyValuePair<string, string>>();

                if (!string.IsNullOrEmpty(request.username))
                    list.Add(new KeyValuePair<string, string>("username", request.username));

                if (!string.IsNullOrEmpty(request.grant_type))
                    list.Add(new KeyValuePair<string, string>("grant_type", request.grant_type));

                if (!string.IsNullOrEmpty(request.password))
                    list.Add(new KeyValuePair<string, string>("password", request.password));

                if (!string.IsNullOrEmpty(request.scope))
                    list.Add(new KeyValuePair<string, string>("scope", request.scope));
               
                if (!string.IsNullOrEmpty(request.refresh_token))
                    list.Add(new KeyValuePair<string, string>("refresh_token", request.refresh_token));

                using (var content = new FormUrlEncodedContent(list))
                {
                    // There is no status check: the body is deserialized whatever the status, so
                    // callers must look at access_token or the error fields of the result rather
                    // than expect an exception.
                    using (var response = await client.PostAsync(builder.ToString(), content))
                    {
                        var result = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<GetOpenIDTokenResponse>(result);
                    }
                }
            }
        }
    }
}
