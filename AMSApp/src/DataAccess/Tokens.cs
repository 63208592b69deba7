/*
 * Fetches an access token, then a role membership token that needs it, and can apply both to an
 * HttpClient. The second fetch runs only when the first yields a non-empty access token. Any
 * exception during fetching produces an empty Tokens, whose HasTokens is false.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace AMSApp.DataAccess
{
  public class Tokens
  {
    public GetOpenIDTokenResponse AccessToken { get; set; }

    public string RoleMembershipToken { get; set; }

    /// <summary>
    /// This is true only when both tokens are non-empty, so a half-filled Tokens counts as missing.
    /// </summary>
    public bool HasTokens => !string.IsNullOrEmpty(this.AccessToken?.access_token) && !string.IsNullOrEmpty(this.RoleMembershipToken);

    public static Task<Tokens> GetTokens(BearerAuthTokenManager.GetRoleMembershipTokenParameters data) => Tokens.GetTokensInternal(data);

    public static async Task<Tokens> GetTokensInternal(BearerAuthTokenManager.GetRoleMembershipTokenParameters data)
    {
      try
      {
        GetOpenIDTokenResponse tokenResponse = await BearerAuthTokenManager.GetTokenResponse(data.Data);
        string accessToken = tokenResponse?.access_token;
        AuthenticationServiceClient.GetRolemembershipTokenResponse rolemembershipToken = null;
        // With no access token this call is skipped, which leaves RoleMembershipToken null.
        if (!string.IsNullOrEmpty(accessToken))
          rolemembershipToken = await RoleMembershipTokenManager.GetToken(data.Data.SiteUrl, data.RoleMembershipId, accessToken);
        return new Tokens()
        {
          AccessToken = tokenResponse,
          RoleMembershipToken = rolemembershipToken?.AuthenticationToken
        };
      }
      catch (Exception)
      {
        // Callers get an empty object instead of an exception and must check HasTokens.
        return new Tokens();
      }
    }

    /// <summary>
    /// The tokens argument must not be null, although its properties may be; null values are passed
    /// through to ServiceHelper.
    /// </summary>
    public static void SetTokens(string url, Tokens tokens, HttpClient client)
    {
      ServiceHelper.SetBearerAuthToken(client, tokens.AccessToken?.access_token);
      ServiceHelper.SetRoleMembershipToken(url, client, tokens.RoleMembershipToken);
    }
  }
}
