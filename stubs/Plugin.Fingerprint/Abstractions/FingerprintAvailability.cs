// Stands in for Plugin.Fingerprint.Abstractions.FingerprintAvailability (Plugin.Fingerprint).
namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAvailability
    {
        Available,
        NoImplementation,
        NoApi,
        NoPermission,
        NoSensor,
        NoFingerprint,
        Unknown,
        Denied
    }
}
