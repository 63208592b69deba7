/*
 * Keeps a PreferenceStore passed in by internal code and exposes no members.
 */
namespace FenlaNor.AMS.Metadata
{
    public sealed class PreferenceContext
    {
        private readonly PreferenceStore _siteParameterStore;

        internal PreferenceContext(PreferenceStore siteParameterStore)
        {
            _siteParameterStore = siteParameterStore;
        }
    }
}
