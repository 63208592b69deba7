/*
 * Lazily fetches the platform IFPFileStorage from DependencyService and caches it; a null result
 * is looked up again on the next call.
 */
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public static class IFPFileStorageFactory
    {
        private static IFPFileStorage _store { get; set; }

        public static IFPFileStorage Get()
        {
            if(_store == null)
            {
                _store = DependencyService.Get<IFPFileStorage>();
            }

            return _store;
        }
    }
}
