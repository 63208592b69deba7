/*
 * Posts a privacy action for one legal agreement to the site's LegalAgreement API and reports
 * success as a bool; the caller supplies the HttpClient and its headers.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace AMSApp.DataAccess
{
  public class LegalAgreementServiceClient
  {
        /// <summary>
        /// Returns true only for a success status. The body is read in both cases but never used.
        /// </summary>
        public static async Task<bool> ExecutePrivacyAction(
      BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams,
      LegalAgreementServiceClient.ExecutePrivacyActionRequest request,
      HttpClient client)
    {
      StringContent httpContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
      // The URI is SiteUrl from the auth parameters with a fixed path appended directly.
      string requestUri = authParams.Data.SiteUrl + "/api/LegalAgreement/ExecutePrivacyAction";
      using (HttpResponseMessage response = await client.PostAsync(requestUri, httpContent))
      {
        string str = await response.Content.ReadAsStringAsync();
        if (response.IsSuccessStatusCode)
          return true;
      }
      // Reached only on a non-success status; exceptions from PostAsync are not caught and reach
      // the caller.
      return false;
    }
    public class ExecutePrivacyActionRequest
    {
      /// <summary>
      /// Serialized as the whole JSON body, for example {"LegalAgreementId":5}.
      /// </summary>
      public int LegalAgreementId { get; set; }
    }
  }
}
