using AMSApp.Helpers;
using FenlaNor.AMS.App;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// Makes the app's file handler for a signed-in user and site.
    /// </summary>
    public static class FileHandlerFactory
    {
        public static IFileHandler Create(UserContext userContext, IFPFileStorage fileStorage, int siteId, string siteUrl, IAssessmentEntryService service, PreferencesHelper preferences, IFileUpload fileUpload)
        {
            return new AppFileHandler(userContext, fileStorage, siteId, siteUrl, preferences, fileUpload);
        }
    }
}
