// Stands in for Plugin.Fingerprint.Abstractions.IFingerprint (Plugin.Fingerprint): the device's
// biometric (or passcode) authentication.
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        /// <summary>Whether the device can authenticate; with allowAlternativeAuthentication a passcode counts too.</summary>
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);

        /// <summary>Asks the user to authenticate as the configuration says.</summary>
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}
