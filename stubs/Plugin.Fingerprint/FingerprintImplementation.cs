// Stands in for Plugin.Fingerprint's platform implementation. This machine is a device with no
// biometric sensor and no passcode enrolled, so nothing is available to authenticate with and an
// authentication request ends as NotAvailable, as the plugin answers on such a device.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    internal class FingerprintImplementation : IFingerprint
    {
        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) =>
            Task.FromResult(FingerprintAvailability.NoSensor);

        /// <summary>Nothing on this device can authenticate, so every request ends as not available.</summary>
        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default) =>
            Task.FromResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable });
    }
}
