// Stands in for Plugin.Fingerprint.CrossFingerprint (Plugin.Fingerprint): the device's implementation,
// which the app head registers as IFingerprint.
using System;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        static readonly Lazy<IFingerprint> implementation = new Lazy<IFingerprint>(() => new FingerprintImplementation());

        public static IFingerprint Current => implementation.Value;
    }
}
