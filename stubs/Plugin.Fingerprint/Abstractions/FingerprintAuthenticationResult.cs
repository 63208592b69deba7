// Stands in for Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult and
// FingerprintAuthenticationResultStatus (Plugin.Fingerprint).
namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        FallbackRequested,
        Failed,
        Canceled,
        TooManyAttempts,
        UnknownError,
        NotAvailable,
        Denied
    }

    /// <summary>
    /// Unlike the plugin's class, this stub has no ErrorMessage, so a result carries only its
    /// Status.
    /// </summary>
    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;

        public FingerprintAuthenticationResultStatus Status { get; set; }
    }
}
