/*
 * Builds one shared PreferenceStore from KnownPreference.Preferences when the class initializes
 * and answers every key lookup through it.
 */
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class PreferenceManager
    {
        private static readonly PreferenceStore _store = new PreferenceStore(KnownPreference.Preferences);

        public static bool TryGetParameter(int key, out Preference parameter)
        {
            return _store.TryGetParameter(key, out parameter);
        }
    }
}
