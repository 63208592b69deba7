/*
 * Caches one role membership token for one minute, keyed on site URL and role membership id. It
 * fetches a new one through AuthenticationServiceClient when the key changes or the token expires.
 * A failed fetch also clears the bearer token state before rethrowing.
 */
namespace AMSApp.DataAccess
{
    using System;
    using System.Threading.Tasks;
    using DalneTor.Core;
    using FenlaNor.AMS.Core;

    public static class RoleMembershipTokenManager
    {
        private static DateTime _validUntil = DateTime.MinValue;
        private const int _timeoutMins = 1;
        private static int _roleMembershipId = FP.UnknownId;
        private static AuthenticationServiceClient.GetRolemembershipTokenResponse _roleMembershipToken;
        private static string _siteUrl;

        /// <summary>
        /// Resetting _validUntil alone forces the next GetToken to fetch, since UtcNow is always
        /// later than MinValue; _roleMembershipId is left as it is.
        /// </summary>
        public static void ClearToken()
        {
            _validUntil = DateTime.MinValue;
            _siteUrl = null;
            _roleMembershipToken = null;
        }

        public static async Task<AuthenticationServiceClient.GetRolemembershipTokenResponse> GetToken(string siteUrl, int roleMembershipId, string bearerAuthToken)
        {
            // The bearer token is not part of the key, so a cached token is reused for the same
            // site and id even if a different bearer token is passed.
            if ((DateTime.UtcNow > _validUntil) ||
                (_siteUrl != siteUrl) || (_roleMembershipId != roleMembershipId))
            {
                try
                {
                    _roleMembershipToken = await AuthenticationServiceClient.GetRoleMembershipToken(siteUrl, roleMembershipId, bearerAuthToken);
                    // An empty token is still returned to the caller, but nothing is kept as
                    // valid, so the next call fetches again.
                    if (string.IsNullOrEmpty(_roleMembershipToken.AuthenticationToken))
                    {
                        _validUntil = DateTime.MinValue;
                        _siteUrl = string.Empty;
                        _roleMembershipId = FP.UnknownId;
                    }
                    else
                    {
                        _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
                        _siteUrl = siteUrl;
                        _roleMembershipId = roleMembershipId;
                    }
                }
                catch (Exception ex)
                {
                    var _ = ex;
                    // If we can't get the RoleMembership token, clear everything so OfflineUser can be displayed if that's what the user wants
                    await BearerAuthTokenManager.ClearToken();
                    _siteUrl = null;
                    // _roleMembershipId keeps the requested id, but _siteUrl is null, so the next
                    // call with a site URL fetches again.
                    _roleMembershipId = roleMembershipId;
                    _roleMembershipToken = null;
                    throw;
                }
            }
            return _roleMembershipToken;
        }
    }
}
