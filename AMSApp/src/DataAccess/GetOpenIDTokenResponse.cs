/*
 * Token endpoint reply, also built by the MSAL path; an empty access_token marks failure, with any
 * details in error and error_description.
 */
namespace AMSApp.DataAccess
{
    public class GetOpenIDTokenResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
