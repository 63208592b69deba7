/*
 * Assembles the offline data layer for a signed-in site. GetDataAccessManager picks the cache file
 * name for the user's role membership and can first check whether the cache opens with the current
 * or previous password hash. It builds a DbAccessManager over that cache and a remote
 * assessment-entry service only if the check passes, and returns null otherwise.
 * GetDALContainerInternal then wraps a manager, together with file handling, sync error handling,
 * platform and event services resolved from the service locators, into a DbAccessLayerContainer.
 */
using AMSApp.Settings;
using AMSApp.ViewModels;
using Xamarin.Forms;

using FenlaNor.AMS.App;
using DalneTor.Utilities;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.AMSData.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    public static class CacheHelper
    {
        public static DbAccessLayerContainer GetDALContainerInternal(PreferencesHelper preferences, int siteId, string siteUrl, IFPNotificationStore notificationStore, IFPFileStorage fileStorage, UserContext userContext, IAssessmentEntryService service, DbAccessManager dataAccessManager)
        {
            var fileUpload = DependencyService.Get<IFileUpload>();
            var fileHandler = FileHandlerFactory.Create(userContext, fileStorage, siteId, siteUrl, service, preferences, fileUpload);
            IPlatformApp platformApp = Resolver.Resolve<IPlatformApp>();
            FenlaNor.AMS.Xamarin.Core.IEventManager eventManager = Resolver.Resolve<FenlaNor.AMS.Xamarin.Core.IEventManager>();
            var syncErrorHandler = DependencyService.Get<ISyncErrorHandler>();
            // platformApp is passed twice, filling two constructor parameters with the same
            // instance.
            var dalContainer = new DbAccessLayerContainer(dataAccessManager, userContext, preferences, notificationStore, fileHandler, fileStorage, syncErrorHandler, platformApp, eventManager, platformApp, new JsonSerializer());
            return dalContainer;
        }

        public static DbAccessManager GetDataAccessManager(int siteId, string siteUrl, OfflineApplicationType appType, string appVersion, string device, string osVersion, IFPFileStorage fileStorage, PartialUserContext userContext, IXmlExportTransformFactory transformFactory, bool loadFromDisk, bool checkCanBeOpened, PreferencesHelper preferencesHelper, ExternalAuthParams externalAuthParams)
        {
            DbAccessManager dataAccessManagerDatabase = null;
            // The provider type is fixed here, so this method never reaches the Database branch of
            // GetCacheOpener.
            var dbAccessProviderType = DbAccessProviderType.DataAccessLayer;

            string fileName = SignInHelper.GetFileName(dbAccessProviderType, siteId, userContext.RoleMembership);

            // check starts true, so when checkCanBeOpened is false the cache is used without the
            // open test.
            bool check = true;
            if (checkCanBeOpened)
            {
                // Both the current and the previous password hash are passed to the open check as
                // candidates.
                check = GetCacheOpener(dbAccessProviderType, fileStorage, transformFactory, userContext.User).CheckCacheCanBeOpened(fileName, new string[2] { userContext.PasswordHash, userContext.PasswordHashOld });
            }

            if (check)
            {
                DbAccessPolicy policy = new DbAccessPolicy();
                var cacheIO = new DbCacheIO(fileStorage, fileName, ViewModels.SignInViewModel.GetFilenameResolver(dbAccessProviderType));
                // A new service is obtained from the factory on each call, for this site URL, user
                // and external auth parameters.
                var service = DependencyService.Get<IAssessmentEntryServiceFactory>().Get(siteUrl, userContext, externalAuthParams);

                dataAccessManagerDatabase = SignInHelper.GetDataAccessManager(
                    userContext.User, userContext.RoleMembership, userContext.PasswordHash, userContext.PasswordHashOld,
                    service, appType, appVersion, device, osVersion,
                    fileStorage, loadFromDisk, policy, transformFactory, cacheIO, dbAccessProviderType, preferencesHelper);
            }
            // This is null when the open check fails, so callers must handle a null manager.
            return dataAccessManagerDatabase;
        }

        public static ICacheOpener GetCacheOpener(DbAccessProviderType type, IFPFileStorage fileStorage, IXmlExportTransformFactory transformFactory, int userId)
        {
            ICacheOpener cacheOpenerDatabase = null;
            // Any provider type other than these two cases leaves the result null.
            switch (type)
            {
                case DbAccessProviderType.DataAccessLayer:
                    cacheOpenerDatabase = new DALCacheOpener(fileStorage, transformFactory, userId, new DALFilenameResolver());
                    break;
                case DbAccessProviderType.Database:
                    cacheOpenerDatabase = DependencyService.Get<IDBHelperFactoryLoader>().GetCacheOpener(DbMetadata_Main.Instance);
                    break;
            }
            return cacheOpenerDatabase;
        }
    }
}
