/*
 * Wraps a small set of REST endpoints under one base URL in typed async methods, plus the request
 * and response classes they exchange. Each public method joins the normalized base URL with
 * constant path segments and calls one of the ExecuteRequestAsync overloads. Those overloads fill
 * in the default JSON serializer pair and the current BearerToken before reaching the static
 * worker. The worker builds each request with CreateRequestAsync and sends it on one process-wide
 * HttpClient that does not follow redirects itself. It follows up to two redirects by hand, then
 * deserializes the final body. BearerToken is read at the moment of each call, so setting it
 * affects only later requests.
 */
using DalneTor.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace FenlaNor.Central.Sync
{
    /// <summary>
    /// For initial implementation, the REST API calls are (by definition) the same for all PointOfSale owners i.e. the clients, so we can include all
    /// API calls here.
    /// </summary>
    public sealed class FenlaNorComApiClient
    {
        /// <summary>
        /// Invariant culture makes the integers in the GetSitesByUsername query string format the
        /// same way whatever the current thread culture is.
        /// </summary>
        private static readonly IFormatProvider _formatProvider = CultureInfo.InvariantCulture;

        /// <summary>
        /// Internal so that the JSON serializer and deserializer classes report this same media
        /// type.
        /// </summary>
        internal const string JsonContentType = "application/json";
        private const string _connectEndpoint = "/connect/";
        private const string _connect_Token = "token";
        /// <summary>
        /// Shared by every instance of the client, and null until GetHttpClient first creates it.
        /// </summary>
        private static HttpClient _client = null;

        private readonly string _baseUrl;
        private readonly IHttpClientSerializer _defaultSerializer;
        private readonly IHttpClientDeserializer _defaultDeserializer;
        /// <summary>
        /// Writes an already encoded string body with the form content type; the token request
        /// builds that string itself before handing it over.
        /// </summary>
        private readonly IHttpClientSerializer _fakeFormUrlEncodedSerializer;
        private const string _fatalLogController = "/api/FatalLog/";
        private const string _fatalLog_LogError = "LogError";
        private const string _ipAddressLookupController = "/api/IPAddressLookup/";
        private const string _ipAddressLookup_GetIPAddressInformation = "GetIPAddressInformation";
        private const string _mobileAuthenticationServiceController = "/api/MobileAuthenticationService/";
        private const string _mobileAuthenticationService_GetSitesByUsername = "GetSitesByUsername";
        private const string _mobileAuthenticationService_SyncUsers = "SyncUsers";

        /// <summary>
        /// Throws ArgumentNullException for a null or empty base URL and ArgumentException when the
        /// URL is not absolute; a null jsonSerializer is rejected by the HttpClientSerializer_Json
        /// constructor.
        /// </summary>
        public FenlaNorComApiClient(string baseUrl, IObjectSerializer jsonSerializer)
        {
            if (string.IsNullOrEmpty(baseUrl))
            {
                throw new ArgumentNullException("baseUrl");
            }

            //
            // Remove the trailing slash.
            // Switch http: to https: unless the host is localhost
            //

            if (baseUrl.EndsWith("/"))
            {
                // Only one trailing slash is removed; this matters because every path constant
                // starts with "/", so "base/" plus "/api/..." would otherwise produce a double
                // slash.
                baseUrl = baseUrl.Substring(0, baseUrl.Length - 1);
            }

            // Validation runs after trimming, so the URL stored in _baseUrl is the one that was
            // parsed.
            if (!Uri.TryCreate(baseUrl, UriKind.Absolute, out var uri))
            {
                throw new ArgumentException("Invalid URL = " + baseUrl, "baseUrl");
            }

            if (!string.Equals(uri.Host, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                // The prefix test ignores case, so "HTTP:" also matches; the result always starts
                // with lower-case "https:" followed by the rest of the original string.
                if (baseUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
                {
                    baseUrl = "https:" + baseUrl.Substring("http:".Length);
                }
            }

            _baseUrl = baseUrl;
            _defaultSerializer = new HttpClientSerializer_Json(jsonSerializer);
            _defaultDeserializer = new HttpClientDeserializer_Json(jsonSerializer);

            _fakeFormUrlEncodedSerializer = new HttpClientSerializer_String("application/x-www-form-urlencoded");
        }

        public string BaseUrl => _baseUrl;

        /// <summary>
        /// The three-argument ExecuteRequestAsync reads this value when each request starts; when
        /// it is null or empty, no Authorization header is sent.
        /// </summary>
        public string BearerToken { get; set; }

        public DateTime BearerTokenExpiryUtc { get; set; }

        /// <summary>
        /// Sends no body; the null request body makes CreateRequestAsync skip the content entirely.
        /// </summary>
        private Task<TResponseType> ExecuteRequestAsync<TResponseType>(string url, string queryParams, HttpMethod method) =>
            ExecuteRequestAsync<object, TResponseType>(url, queryParams, method, null, _defaultSerializer, _defaultDeserializer);

        private Task<TResponseType> ExecuteRequestAsync<TRequestType, TResponseType>(string url, string queryParams, HttpMethod method, TRequestType requestBody) =>
            ExecuteRequestAsync<object, TResponseType>(url, queryParams, method, requestBody, _defaultSerializer, _defaultDeserializer);

        /// <summary>
        /// Passes the current BearerToken into the static worker, so a token change during an await
        /// does not affect a request that has already started.
        /// </summary>
        private Task<TResponseType> ExecuteRequestAsync<TRequestType, TResponseType>(string url, string queryParams, HttpMethod method, TRequestType requestBody, IHttpClientSerializer serializer, IHttpClientDeserializer deserializer) =>
            ExecuteRequestAsync<TResponseType>(url, queryParams, BearerToken, method, requestBody, serializer, deserializer);

        /// <summary>
        /// A first 302 to an allowed URL is followed at index 0 and a second at index 1. The
        /// response at index 2 is never followed, so at most three requests are sent. Any non-2xx
        /// status on the final response, including an unfollowed 3xx, makes EnsureSuccessStatusCode
        /// throw HttpRequestException.
        /// </summary>
        private static async Task<T> ExecuteRequestAsync<T>(string url, string queryParams, string bearerToken, HttpMethod method, object requestBody, IHttpClientSerializer serializer, IHttpClientDeserializer deserializer)
        {
            var client = GetHttpClient();

            const int _maxRedirects = 2;

            var nextUrl = url;

            for (var redirectIndex = 0; true; ++redirectIndex)
            {
                // A new HttpRequestMessage is built on every pass because a message cannot be sent
                // twice; this also reruns the serializer for the body.
                var msg = await CreateRequestAsync(nextUrl, queryParams, bearerToken, method, requestBody, serializer);
                using (var response = await client.SendAsync(msg))
                {
                    if (redirectIndex < _maxRedirects)
                    {
                        nextUrl = GetRedirectUrl(response, nextUrl);
                        // When the request carries a token or a body, a redirect is followed only
                        // if IsAllowedRedirect accepts it. The check compares against the first
                        // URL, not the previous hop. Requests with neither a token nor a body
                        // follow any redirect.
                        if (!string.IsNullOrEmpty(nextUrl) && (!string.IsNullOrEmpty(bearerToken) || requestBody != null) && !IsAllowedRedirect(url, nextUrl))
                        {
                            nextUrl = null;
                        }
                    }
                    else
                    {
                        nextUrl = null;
                    }

                    if (string.IsNullOrEmpty(nextUrl))
                    {
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        {
                            // The response and its stream stay open only inside these using
                            // blocks, so the deserializer must finish reading within the task it
                            // returns.
                            return await deserializer.ReadAsync<T>(stream);
                        }
                    }
                }
            }
        }

        private static async Task<HttpRequestMessage> CreateRequestAsync(string url, string queryParams, string bearerToken, HttpMethod method, object requestBody, IHttpClientSerializer serializer)
        {
            var ub = new StringBuilder();
            ub.Append(url);

            // Concatenate any query parameters
            if (!string.IsNullOrEmpty(queryParams))
            {
                // Uses '&' when the URL already contains '?'. For example, "…/GetSitesByUsername"
                // plus "username=a" becomes "…/GetSitesByUsername?username=a".
                var queryToken = ub.ToString().IndexOf('?') >= 0 ? '&' : '?';
                ub.Append(queryToken).Append(queryParams);
            }

            var request = new HttpRequestMessage(method, ub.ToString());

            if (!string.IsNullOrEmpty(bearerToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
            }

            if (requestBody != null)
            {
                var stream = new MemoryStream();
                await serializer.WriteAsync(stream, requestBody);
                // The stream is rewound after writing; otherwise StreamContent would start at the
                // end and send an empty body.
                stream.Position = 0;

                var content = new StreamContent(stream);
                var contentType = serializer.WriteContentType;
                // If the serializer reports an empty content type, the Content-Type header is left
                // unset.
                if (!string.IsNullOrEmpty(contentType))
                {
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                }
                request.Content = content;
            }

            return request;
        }

        /// <summary>
        /// The host must match, ignoring case. The target must also either use https or keep the
        /// original scheme. So http to https on the same host passes, https to http fails, and
        /// ports are not compared.
        /// </summary>
        private static bool IsAllowedRedirect(string originalUrl, string redirectUrl)
        {
            var original = new Uri(originalUrl);
            var target = new Uri(redirectUrl);
            return string.Equals(original.Host, target.Host, StringComparison.OrdinalIgnoreCase)
                && (string.Equals(target.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(original.Scheme, target.Scheme, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns null for any status outside 300–399 or when there is no Location header. An
        /// absolute Location is cut back to scheme, authority and path, which drops its query. A
        /// relative one is resolved against the URL just requested, so "next" against "…/a/b" gives
        /// "…/a/next".
        /// </summary>
        private static string GetRedirectUrl(HttpResponseMessage response, string requestUrl)
        {
            var httpStatusCode = (int)response.StatusCode;

            if (httpStatusCode < 300 || httpStatusCode >= 400)
            {
                return null;
            }

            var redirectUri = response.Headers.Location;
            if (redirectUri == null)
            {
                return null;
            }

            if (redirectUri.IsAbsoluteUri)
            {
                return redirectUri.GetLeftPart(UriPartial.Path);
            }

            return new Uri(new Uri(requestUrl), redirectUri).ToString();
        }

        private static HttpClient GetHttpClient()
        {
            if (_client == null)
            {
                // If reading the system proxy throws, the exception is ignored, proxy stays null
                // and the handler's default proxy behaviour applies.
                IWebProxy proxy = null;
                try
                {
                    proxy = WebRequest.GetSystemWebProxy();
                    if (proxy != null)
                    {
                        proxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                }
                catch (Exception)
                {
                }

                var clientHnd = new HttpClientHandler();
                // Automatic redirects are off so that ExecuteRequestAsync sees each 3xx response
                // and can decide whether the token and body may go to the new location.
                clientHnd.AllowAutoRedirect = false;

                if (proxy != null)
                {
                    clientHnd.Proxy = proxy;
                }

                _client = new HttpClient(clientHnd);
            }
            return _client;
        }

        /// <summary>
        /// Builds the fields for a password grant; the overload below encodes them into the request
        /// body.
        /// </summary>
        public Task<GetAccessTokenResponse> Authentication_GetAccessTokenAsync(string username, string password)
        {
            var request = new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", username },
                { "password", password }
            };

            return Authentication_GetAccessTokenAsync(request);
        }

        private Task<GetAccessTokenResponse> Authentication_GetAccessTokenAsync(IDictionary<string, string> requestItems)
        {
            var sBody = new StringBuilder();
            var delim = string.Empty;
            foreach (var kvp in requestItems)
            {
                // Keys and values are escaped with Uri.EscapeDataString and joined with '&'. For
                // example, username "a@b" becomes "username=a%40b", and a null value throws
                // ArgumentNullException.
                sBody.Append(delim).Append(Uri.EscapeDataString(kvp.Key)).Append('=').Append(Uri.EscapeDataString(kvp.Value));
                delim = "&";
            }

            var url = _baseUrl + _connectEndpoint + _connect_Token;

            // An empty queryParams adds nothing to the URL. The string body goes through the form
            // serializer, and the response is read as JSON into GetAccessTokenResponse.
            return ExecuteRequestAsync<string, GetAccessTokenResponse>(url, string.Empty, HttpMethod.Post, sBody.ToString(), _fakeFormUrlEncodedSerializer, _defaultDeserializer);
        }

        public Task FatalLog_LogErrorAsync(LogErrorRequest request)
        {
            var url = _baseUrl + _fatalLogController + _fatalLog_LogError;

            // The Null deserializer skips the response body, so the returned task only shows that
            // a 2xx status came back.
            return ExecuteRequestAsync<LogErrorRequest, object>(url, null, HttpMethod.Post, request, _defaultSerializer, new HttpClientDeserializer_Null());
        }

        public Task<List<IPAddressLookupExternal>> IPAddressLookup_GetIPAddressInformationAsync(IList<string> ipAddresses)
        {
            var url = _baseUrl + _ipAddressLookupController + _ipAddressLookup_GetIPAddressInformation;

            // The list is sent as the IPAddresses property of a JSON object rather than as a bare
            // array.
            return ExecuteRequestAsync<IPAddressRequest, List<IPAddressLookupExternal>>(url, null, HttpMethod.Post, new IPAddressRequest() { IPAddresses = ipAddresses });
        }

        public Task<SiteReferenceExternal[]> MobileAuthenticationService_GetSitesByUsernameAsync(string username, string appVersion, int offlineApplicationType, int productNumber)
        {
            var url = _baseUrl + _mobileAuthenticationServiceController + _mobileAuthenticationService_GetSitesByUsername;

            //
            // We need to do some interesting processing: platform=1&productNumber=1030.
            // This means we have to build the query string manually
            //

            var queryParams = $"username={Uri.EscapeDataString(username)}&appVersion={Uri.EscapeDataString(appVersion)}&platform={offlineApplicationType.ToString(_formatProvider)}&productNumber={productNumber.ToString(_formatProvider)}";

            return ExecuteRequestAsync<SiteReferenceExternal[]>(url, queryParams, HttpMethod.Get);
        }

        public async Task MobileAuthenticationService_SyncUsersAsync(SyncPersonsToZENLATIXWebContainer container)
        {
            var url = _baseUrl + _mobileAuthenticationServiceController + _mobileAuthenticationService_SyncUsers;

            // The container is never posted as plain JSON; it travels only as the encrypted Data
            // string of the request wrapper.
            var request = await SerializeContainerToEncryptedRequestAsync(container);

            await ExecuteRequestAsync<SyncUsersEncryptedRequest, object>(url, null, HttpMethod.Post, request, _defaultSerializer, new HttpClientDeserializer_Null());
        }

        /// <summary>
        /// Serializes the container to JSON in memory and reads it back as text. That text goes to
        /// LegacyWebServiceEncryption.Encrypt with V10, which returns Base64 of a length byte, a
        /// SHA-1 hash and the TripleDES ciphertext. The version number is sent alongside so the
        /// receiver can pick the matching Decrypt format.
        /// </summary>
        private async Task<SyncUsersEncryptedRequest> SerializeContainerToEncryptedRequestAsync(SyncPersonsToZENLATIXWebContainer container)
        {
            string serialized;

            using (var stream = new MemoryStream())
            {
                await _defaultSerializer.WriteAsync(stream, container);
                // The stream is rewound after writing; without this, ReadToEnd would return an
                // empty string.
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    serialized = reader.ReadToEnd();
                }
            }

            return new SyncUsersEncryptedRequest()
            {
                EncryptionVersion = (int)LegacyWebServiceEncryptionVersion.V10,
                Data = LegacyWebServiceEncryption.Encrypt(LegacyWebServiceEncryptionVersion.V10, serialized),
            };
        }
    }

    [Obfuscation(Exclude = true)]
    public sealed class GetAccessTokenResponse
    {
        public string token_type { get; set; }

        /// <summary>
        /// Under OAuth 2.0 this is the access token's lifetime in seconds, from which a caller can
        /// set BearerTokenExpiryUtc.
        /// </summary>
        public int expires_in { get; set; }

        public string access_token { get; set; }

        public string refresh_token { get; set; }

        public string error { get; set; }

        public string error_description { get; set; }
    }

    [Obfuscation(Exclude = true)]
    public sealed class LogErrorRequest
    {
        public DateTime DateTimeUtc { get; set; }
        public int SiteId { get; set; }
        public string ErrorText { get; set; }
        public int PersonId { get; set; }
        public string PersonName { get; set; }
        public string Url { get; set; }
        public int AppType { get; set; }
        public string AppVersion { get; set; }
        public string LogSuffix { get; set; }
        public string LogDateString { get; set; }
    }

    internal sealed class IPAddressRequest
    {
        /// <summary>
        /// Serialized as the only property of the request body.
        /// </summary>
        public IList<string> IPAddresses { get; set; }
    }

    public sealed class IPAddressLookupExternal
    {
        public string IPAddress { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Continent { get; set; }
        public string TimeZone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string PostalCode { get; set; }
        public string Subdivisions { get; set; }
        public string ISP { get; set; }
        public string Organization { get; set; }
        public string AutonomousSystemOrganization { get; set; }
        public string Domain { get; set; }
        public string UserType { get; set; }
    }

    [Obfuscation(Exclude = true)]
    public sealed class SiteReferenceExternal
    {
        public int SiteReferenceId { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    [Obfuscation(Exclude = true)]
    internal sealed class SyncUsersEncryptedRequest
    {
        /// <summary>
        /// Holds the numeric value of LegacyWebServiceEncryptionVersion, which is 10 for the V10
        /// format used by the client.
        /// </summary>
        public int EncryptionVersion { get; set; }
        public string Data { get; set; }
    }
}
