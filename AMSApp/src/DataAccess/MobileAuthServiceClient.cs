/*
 * Wraps the HTTP calls of the MobileAuthenticationService. Each method creates its own HttpClient
 * through ServiceHelper.GetClient and disposes it when done, so calls share no connection state.
 * GET queries are built by form-url-encoding key/value pairs and assigning the result to
 * UriBuilder.Query, which escapes user input such as usernames. Replies are decoded from JSON with
 * Newtonsoft into the nested response types or library types, and request bodies are
 * JSON-serialized nested parameter classes.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace AMSApp.DataAccess
{
    /// <summary>
    /// Calls the MobileAuthenticationService. Site lookup, app info and audit always go to the
    /// central host, while role members and reset go to the given site URL.
    /// </summary>
    public sealed class MobileAuthServiceClient
  {
        /// <summary>
        /// The central host; the app's start may point it elsewhere before the first call.
        /// </summary>
        public static string _fenlaNorWebsiteUrl = "https://fenlanor.example";

    /// <summary>
    /// With no access token, the method makes no request and returns empty RoleMembers along with
    /// the given token, and HttpStatusCode keeps its default of 0. On a failed status,
    /// HttpStatusCode is recorded but RoleMembers and BearerAuthToken stay null.
    /// </summary>
    public async Task<MobileAuthServiceClient.GetRoleMembersResponse> GetRoleMembers(
      string siteUrl,
      int offlineApplicationType,
      GetOpenIDTokenResponse bearerTokenResponse)
    {
      MobileAuthServiceClient.GetRoleMembersResponse result = new MobileAuthServiceClient.GetRoleMembersResponse();
      using (HttpClient client = ServiceHelper.GetClient())
      {
        if (string.IsNullOrEmpty(bearerTokenResponse?.access_token))
        {
          result = new MobileAuthServiceClient.GetRoleMembersResponse()
          {
            RoleMembers = new ExternalUserContext[0],
            BearerAuthToken = bearerTokenResponse
          };
        }
        else
        {
          // The token is placed on the client before the request is sent, so the GET carries it.
          ReportLayoutServiceClient.SetBearerAuthToken(client, bearerTokenResponse.access_token);
          UriBuilder uri = new UriBuilder(siteUrl + "/api/MobileAuthenticationService/GetRoleMembers");
          string uriToken;
          // Builds the query text, for example "appId=3" for type 3. Invariant culture keeps the
          // digits free of local formatting.
          using (FormUrlEncodedContent content = new FormUrlEncodedContent(new KeyValuePair<string, string>[1]
          {
            new KeyValuePair<string, string>("appId", offlineApplicationType.ToString(CultureInfo.InvariantCulture))
          }))
            uriToken = (await content.ReadAsStringAsync());
          uri.Query = uriToken.ToString();
          using (HttpResponseMessage response = await client.GetAsync(uri.ToString()))
          {
            result.HttpStatusCode = response.StatusCode;
            if (response.IsSuccessStatusCode)
            {
              string s = await response.Content.ReadAsStringAsync();
              result.RoleMembers = JsonConvert.DeserializeObject<ExternalUserContext[]>(s);
              result.BearerAuthToken = bearerTokenResponse;
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// The platform is sent as its integer value. For username "jo", version "2.1" and platform 1,
    /// the query becomes "username=jo&amp;appVersion=2.1&amp;platform=1".
    /// </summary>
    private static Uri GetSitesByUsernameUri(
      string username,
      string appVersion,
      OfflineApplicationType platform)
    {
      UriBuilder uriBuilder = new UriBuilder(_fenlaNorWebsiteUrl + "/api/MobileAuthenticationService/GetSitesByUsername");
      FormUrlEncodedContent formUrlEncodedContent = new FormUrlEncodedContent(new KeyValuePair<string, string>[3]
      {
        new KeyValuePair<string, string>("username", username),
        new KeyValuePair<string, string>("appVersion", appVersion),
        new KeyValuePair<string, string>("platform", ((int) platform).ToString(CultureInfo.InvariantCulture))
      });
      string result = formUrlEncodedContent.ReadAsStringAsync().Result;
      uriBuilder.Query = result;
      return uriBuilder.Uri;
    }

    /// <summary>
    /// This overload does not block, so the post runs in the background and the caller continues at
    /// once.
    /// </summary>
    public void Audit(string text) => this.Audit(text, false);

    /// <summary>
    /// When block is true, the method waits synchronously on task.Result; otherwise it awaits. Any
    /// exception is caught, so the caller never learns whether the audit text arrived.
    /// </summary>
    public async void Audit(string text, bool block)
    {
      try
      {
      using (HttpClient client = ServiceHelper.GetClient())
      {
        StringContent content = new StringContent(JsonConvert.SerializeObject(new MobileAuthServiceClient.AuditParams()
        {
          Text = text
        }), Encoding.UTF8, "application/json");
        Task<HttpResponseMessage> task = client.PostAsync(_fenlaNorWebsiteUrl + "/api/MobileAuthenticationService/Audit", content);
        HttpResponseMessage responseMessage;
        if (block)
        {
          responseMessage = task.Result;
        }
        else
        {
          responseMessage = await task;
        }
        // The response is disposed once it arrives, and its content is never read.
        responseMessage.Dispose();
        responseMessage = null;
      }
      }
      catch (Exception)
      {
        // Audit is best effort; a failed post is ignored.
      }
    }

    /// <summary>
    /// Passes 60 to GetClient. The body is read without checking the status code and handed
    /// straight to the JSON parser.
    /// </summary>
    public async Task<SiteReferenceExternal[]> GetSitesByUsernameAsync(
      string username,
      string appVersion,
      OfflineApplicationType platform)
    {
      string responseContent;
      using (HttpClient client = ServiceHelper.GetClient(60))
      {
        Uri sitesByUsernameUri = MobileAuthServiceClient.GetSitesByUsernameUri(username, appVersion, platform);
        using (HttpResponseMessage response = await client.GetAsync(sitesByUsernameUri))
          responseContent = await response.Content.ReadAsStringAsync();
      }
      return JsonConvert.DeserializeObject<SiteReferenceExternal[]>(responseContent);
    }

    /// <summary>
    /// Builds the query the same way as GetSitesByUsernameUri, with the platform number and the
    /// version string as the two keys.
    /// </summary>
    private static Uri GetAppInfoUri(int platform, string appVersionString)
    {
      UriBuilder uriBuilder = new UriBuilder(_fenlaNorWebsiteUrl + "/api/MobileAuthenticationService/GetAppInfo");
      FormUrlEncodedContent formUrlEncodedContent = new FormUrlEncodedContent(new KeyValuePair<string, string>[2]
      {
        new KeyValuePair<string, string>("platform", platform.ToString(CultureInfo.InvariantCulture)),
        new KeyValuePair<string, string>("appVersionString", appVersionString)
      });
      string result = formUrlEncodedContent.ReadAsStringAsync().Result;
      uriBuilder.Query = result;
      return uriBuilder.Uri;
    }

    /// <summary>
    /// As in GetSitesByUsernameAsync, the status is not checked before the body is parsed.
    /// </summary>
    public async Task<AppInfo> GetAppInfo(int platform, string appVersionString)
    {
      string responseContent;
      using (HttpClient client = ServiceHelper.GetClient())
      {
        Uri appInfoUri = MobileAuthServiceClient.GetAppInfoUri(platform, appVersionString);
        using (HttpResponseMessage response = await client.GetAsync(appInfoUri))
          responseContent = await response.Content.ReadAsStringAsync();
      }
      return JsonConvert.DeserializeObject<AppInfo>(responseContent);
    }

    public async Task ResetPasswordForSpecificSite(
      string siteUrl,
      string username,
      string emailAddress)
    {
      using (HttpClient client = ServiceHelper.GetClient())
      {
        StringContent content = new StringContent(JsonConvert.SerializeObject(new MobileAuthServiceClient.ResetParams()
        {
          EmailAddress = emailAddress,
          Username = username
        }), Encoding.UTF8, "application/json");
        // EnsureSuccessStatusCode throws HttpRequestException on a non-success status, so a failed
        // reset reaches the caller as an exception.
        using (HttpResponseMessage response = await client.PostAsync(siteUrl + "/api/MobileAuthenticationService/Reset", content))
          response.EnsureSuccessStatusCode();
      }
    }
  
        /// <summary>
        /// This is the result of GetRoleMembers. HttpStatusCode is 0 when no request was made.
        /// </summary>
        public class GetRoleMembersResponse
    {
      public ExternalUserContext[] RoleMembers { get; set; }

      public GetOpenIDTokenResponse BearerAuthToken { get; set; }

      public HttpStatusCode HttpStatusCode { get; set; }
    }

    public class AuditParams
    {
      public string Text { get; set; }
    }

    public class ResetParams
    {
      public string Username { get; set; }

      public string EmailAddress { get; set; }

      /// <summary>
      /// Empty strings make the serialized body carry "" rather than null for fields the caller
      /// leaves unset.
      /// </summary>
      public ResetParams()
      {
        this.Username = string.Empty;
        this.EmailAddress = string.Empty;
            }
    }
  }
}
