// Stands in for Plugin.Fingerprint.Abstractions.AuthenticationRequestConfiguration (Plugin.Fingerprint):
// what the authentication prompt shows and allows.
namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }

        /// <summary>Lets the user authenticate with the device passcode instead.</summary>
        public bool AllowAlternativeAuthentication { get; set; }
    }
}
