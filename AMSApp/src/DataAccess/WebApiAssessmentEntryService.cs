/*
 * Calls the site's web API to fetch a user's data, fetch the user's person history and save data.
 * Each call builds its URL from the site URL, SignInHelper.GetUrl() and an action name, then opens
 * its own HttpClient. On that client it gets a bearer token, then a role-membership token, and
 * only then sends the request. Results and errors go to the caller through the matching completion
 * event, tagged with the caller's state, not through the returned Task.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using AMSApp.Helpers.HttpClient;
using AMSApp.Settings;
using AMSApp.Shared;
using FenlaNor.AMS.Metadata;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using FenlaNor.AMS.App;


namespace AMSApp.DataAccess
{
    public class WebApiAssessmentEntryService : IAssessmentEntryService
    {
        /// <summary>
        /// These are fixed at construction and reused for every token request and URL.
        /// </summary>
        private string _siteUrl;
        private PartialUserContext _userContext;
        private ExternalAuthParams _externalAuthParams;


        public static int Timeout = 300000;

        /// <summary>
        /// Each event carries the caller's state in UserState. On failure Error is set and Result
        /// or Stream is not.
        /// </summary>
        public event EventHandler<AssessmentEntryEventArgs> GetDataCompleted;
        public event EventHandler<AssessmentEntryEventArgs> GetUserDetailsCompleted;
        public event EventHandler<ProgressEventArgs> GetDataProgress;
        public event EventHandler<AssessmentEntryEventArgs> SetDataCompleted;

        public WebApiAssessmentEntryService(string siteUrl, PartialUserContext userContext, ExternalAuthParams externalAuthParams)
        {
            _externalAuthParams = externalAuthParams;
            _userContext = userContext;
            _siteUrl = siteUrl;
        }

        /// <summary>
        /// Creates a new client for each request, which the caller's using block disposes, so
        /// headers added to it last for one request only. The timeout is 300 seconds, and buffered
        /// response bodies are capped at 1,000,000,000 bytes.
        /// </summary>
        private HttpClient GetClient()
        {
            HttpClient client = new HttpClient
            {
                Timeout = new TimeSpan(0, 0, 300),
                MaxResponseContentBufferSize = 1000000000
            };

            return client;
        }

        public async Task GetDataForUserAsync(GetDataForUserParams parameters, object state)
        {
            // The URL and JSON body are built outside the try, so an exception here, for example
            // from serializing parameters, faults the returned Task instead of raising
            // GetDataCompleted.
            UriBuilder uri = new UriBuilder(_siteUrl + SignInHelper.GetUrl() + "/GetDataForUser");
            var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(parameters), System.Text.Encoding.UTF8, "application/json");

            using (var client = GetClient())
            {
                try
                {
                    // The bearer token must come first, because its access_token is passed to the
                    // role-membership request below.
                    var authTokenResponse = await ServiceHelper.SetBearerAuthToken(new BearerAuthTokenManager.GetTokenParameters()
                    {
                        ExternalAuthParams = _externalAuthParams, SiteUrl = _siteUrl, Username = _userContext.UserName, RefreshToken = _userContext.RefreshToken
                    }, client);
                    // A null response or an empty access_token ends the call with an
                    // AuthenticationException.
                    if (string.IsNullOrEmpty(authTokenResponse?.access_token))
                    {
                        GetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = GetAuthenticationException(authTokenResponse) });
                        return;
                    }
                    
                    AuthenticationServiceClient.GetRolemembershipTokenResponse roleMemChallengeResponse = await ServiceHelper.SetRoleMembershipToken(_siteUrl, _userContext, client, authTokenResponse.access_token);
                    // An empty role-membership token ends the call with the response's Status
                    // carried in an AuthenticationStatusException.
                    if (string.IsNullOrEmpty(roleMemChallengeResponse.AuthenticationToken))
                    {
                        GetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = new AuthenticationStatusException((AuthenticationStatusCode)roleMemChallengeResponse.Status) });
                        return;
                    }
                    
                    using (var response = await client.PostAsync(uri.ToString(), content))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                             using (var stream = await response.Content.ReadAsStreamAsync())
#pragma warning disable IDISP003 // Dispose previous before re-assigning.
                            {
                                // A missing Content-Length is passed as 0. The stream is disposed
                                // as soon as the event returns, so handlers must read it inside
                                // the handler.
                                using (var progressStream = new ProgressStream(stream, response.Content.Headers.ContentLength ?? 0))
#pragma warning restore IDISP003 // Dispose previous before re-assigning.
                                {
                                    // Progress events from this stream are re-raised as
                                    // GetDataProgress with the stream as sender.
                                    progressStream.GetDataProgress += Service_GetDataProgress;
                                    GetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Stream = progressStream });
                                }
                            }

                        }
                        else
                        {
                            // A non-success status is reported with its reason phrase and status
                            // code, not thrown.
                            GetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = new AuthenticationServiceClient.HttpRequestWithStatusCodeException(response.ReasonPhrase, response.StatusCode) });
                        }
                    }
                }
                catch (Exception e)
                {
                    // This also catches exceptions thrown by GetDataCompleted handlers inside the
                    // try. A handler that throws is then called a second time with that exception
                    // as Error.
                    GetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = e });
                }
            }
            
        }

        /// <summary>
        /// Only reached when access_token is empty, so the status is InvalidGrant or Failure, never
        /// Success.
        /// </summary>
        private static AuthenticationException GetAuthenticationException(GetOpenIDTokenResponse authTokenResponse)
        {
            return new AuthenticationException(GetStatus(authTokenResponse));
        }

        /// <summary>
        /// Checks in order: null gives Failure, an error of exactly "invalid_grant" gives
        /// InvalidGrant whatever the token, an empty access_token gives Failure, and anything else
        /// gives Success.
        /// </summary>
        public static TranslatedStatus GetStatus(GetOpenIDTokenResponse value)
        {
            if (value == null)
                return TranslatedStatus.Failure;
            
            if (value.error == "invalid_grant")
                return TranslatedStatus.InvalidGrant;
            
            if (string.IsNullOrEmpty(value.access_token))
                return TranslatedStatus.Failure;
            

            return TranslatedStatus.Success;

        }

        public class AuthenticationStatusException : Exception
        {
            /// <summary>
            /// Holds the role-membership Status cast to AuthenticationStatusCode. The cast does not
            /// check that the number is a defined member.
            /// </summary>
            public AuthenticationStatusCode Value { get; set; }
            public AuthenticationStatusException(AuthenticationStatusCode value)
            {
                Value = value;
            }
        }


        /// <summary>
        /// Every step is inside the try, including building the URL, so failures are reported
        /// through GetUserDetailsCompleted rather than the returned Task.
        /// </summary>
        public async Task GetUserDetailsAsync(object state)
        {
            try
            {
                UriBuilder uri = new UriBuilder(_siteUrl + SignInHelper.GetUrl() + "/GetPersonHistory");

                using (var client = GetClient())
                {
                    
                    var authTokenResponse = await ServiceHelper.SetBearerAuthToken(new BearerAuthTokenManager.GetTokenParameters()
                    {
                        ExternalAuthParams = _externalAuthParams, SiteUrl = _siteUrl, Username = _userContext.UserName, RefreshToken = _userContext.RefreshToken
                    }, client);
                    // These are the same token checks as in GetDataForUserAsync, and each failure
                    // raises the event with its error and stops.
                    if (string.IsNullOrEmpty(authTokenResponse?.access_token))
                    {
                        if (GetUserDetailsCompleted != null)
                        {
                            var eventArg = new AssessmentEntryEventArgs { UserState = state, Error = GetAuthenticationException(authTokenResponse) };
                            GetUserDetailsCompleted(this, eventArg);
                        }
                        return;
                    }

                    AuthenticationServiceClient.GetRolemembershipTokenResponse roleMemChallengeResponse = await ServiceHelper.SetRoleMembershipToken(_siteUrl, _userContext, client, authTokenResponse.access_token);
                    if (string.IsNullOrEmpty(roleMemChallengeResponse.AuthenticationToken))
                    {
                        if (GetUserDetailsCompleted != null)
                        {
                            var eventArg = new AssessmentEntryEventArgs { UserState = state, Error = new AuthenticationStatusException((AuthenticationStatusCode)roleMemChallengeResponse.Status) };
                            GetUserDetailsCompleted(this, eventArg);
                        }
                        return;
                    }

                    // The password hash is sent in a "hash" request header, not on the GET's URL,
                    // which servers, proxies and history keep.
                    client.DefaultRequestHeaders.Add("hash", _userContext.PasswordHash);
                    using (var response = await client.GetAsync(uri.ToString()))
                    {
                        // A non-success status throws HttpRequestException here, and the catch
                        // reports it as Error. The other calls build an
                        // HttpRequestWithStatusCodeException instead.
                        response.EnsureSuccessStatusCode();
                        string data = await response.Content.ReadAsStringAsync();
                        if (GetUserDetailsCompleted != null)
                        {
                            var eventArg = new AssessmentEntryEventArgs { Result = data, UserState = state };
                            GetUserDetailsCompleted(this, eventArg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from a handler above also lands here, and the handlers are called
                // again with it as Error.
                if (GetUserDetailsCompleted != null)
                {
                    var eventArg = new AssessmentEntryEventArgs { Error = e, UserState = state };
                    GetUserDetailsCompleted(this, eventArg);
                }
            }
        }

        /// <summary>
        /// Keeps the ProgressStream, not this service, as the sender.
        /// </summary>
        private void Service_GetDataProgress(object sender, ProgressEventArgs e)
        {
            if (GetDataProgress != null)
            {
                GetDataProgress(sender, e);
            }
        }

        /// <summary>
        /// Lets other code raise GetDataProgress with this service as sender.
        /// </summary>
        public void CallGetDataProgress(ProgressEventArgs e)
        {
            if (GetDataProgress != null)
            {
                GetDataProgress(this, e);
            }
        }

        /// <summary>
        /// Posts the data as JSON and passes the server's reply text to SetDataCompleted. The URL
        /// and body are built inside the try, so serialization errors also reach the event.
        /// </summary>
        public async Task SetDataForUserAsync(SetDataForUserParams setDataParams, object state)
        {
            try
            {
                UriBuilder uri = new UriBuilder(_siteUrl + SignInHelper.GetUrl() + "/SetDataForUser");
                var json = JsonConvert.SerializeObject(setDataParams);
                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                using (var client = GetClient())
                {
                    var authTokenResponse = await ServiceHelper.SetBearerAuthToken(new BearerAuthTokenManager.GetTokenParameters()
                    {
                        ExternalAuthParams = _externalAuthParams, SiteUrl = _siteUrl, Username = _userContext.UserName, RefreshToken = _userContext.RefreshToken
                    }, client);
                    if (string.IsNullOrEmpty(authTokenResponse?.access_token))
                    {
                        SetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = GetAuthenticationException(authTokenResponse) });
                        return;
                    }


                    AuthenticationServiceClient.GetRolemembershipTokenResponse roleMemChallengeResponse = await ServiceHelper.SetRoleMembershipToken(_siteUrl, _userContext, client, authTokenResponse.access_token);
                    if (string.IsNullOrEmpty(roleMemChallengeResponse.AuthenticationToken))
                    {
                        SetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = new AuthenticationStatusException((AuthenticationStatusCode)roleMemChallengeResponse.Status) });
                        return;
                    }

                    // The body is wrapped in ProgressableStreamContent with a Download built on
                    // this service. The wrapper is disposed only after the response has been read.
                    var uploadProgress = new Download(this);
                    using (var progressContent = new ProgressableStreamContent(content, uploadProgress))
                    {
                        using (var response = await client.PostAsync(uri.ToString(), progressContent))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                string data = await response.Content.ReadAsStringAsync();
                                if (SetDataCompleted != null)
                                {
                                    // Success sets Cancelled to false and Error to null
                                    // explicitly, with the reply body in Result.
                                    var eventArg = new AssessmentEntryEventArgs
                                    {
                                        Result = data,
                                        UserState = state,
                                        Cancelled = false,
                                        Error = null
                                    };
                                    SetDataCompleted(this, eventArg);
                                }
                            }
                            else
                            {
                                SetDataCompleted?.Invoke(this, new AssessmentEntryEventArgs { UserState = state, Error = new AuthenticationServiceClient.HttpRequestWithStatusCodeException(response.ReasonPhrase, response.StatusCode) });
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This also catches exceptions from SetDataCompleted handlers above, which are
                // then called again with that exception.
                if (SetDataCompleted != null)
                {
                    var eventArg = new AssessmentEntryEventArgs
                    {
                        UserState = state,
                        Error = e
                    };
                    SetDataCompleted(this, eventArg);
                }
            }
        }

    }
}
