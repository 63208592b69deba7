/*
 * Describes one external identity provider from the site's provider list: display name, icon URL,
 * ARGB colours and its sign-in parameters.
 */
namespace AMSApp.DataAccess
{
    public sealed class ExternalIdentityProviderData
    {
        public string Name { get; set; }
        public string IconUrl { get; set; }
        public int BackgroundColorArgb { get; set; }
        public int ForegroundColorArgb { get; set; }
        public AuthenticationServiceClient.ExternalSignInParameters SignInParameters { get; set; }
    }
}
