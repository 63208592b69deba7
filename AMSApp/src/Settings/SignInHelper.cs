/*
 * Opens the local data cache for a signed-in user and saves or restores that user's sign-in state.
 * GetDataAccessManager builds a service I/O object, then picks an access helper by provider type:
 * SQLite opens an encrypted database and records app activity, while every other provider uses the
 * plain DbAccess path. Both paths end in one DbAccessManager. The save and restore methods share a
 * rule: the resolved ISettingsManager must be initialised with the site's settings file before it
 * is read or written.
 */
using System;
using System.Linq;
using DalneTor.Utilities;
using AMSApp.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin;
using DalneTor.Data;
using AMSApp.Helpers;

namespace AMSApp.Settings
{
    public class SignInHelper
    {
        /// <summary>
        /// Default provider type for callers; the methods below take the provider as a parameter.
        /// </summary>
        public const DbAccessProviderType ProviderType = DbAccessProviderType.Json;

        /// <summary>
        /// Relative path of the app service; AppServiceClient appends it to the site URL.
        /// </summary>
        public static string GetUrl()
        {
            return "/api/AppService";
        }

        public static DbAccessManager GetDataAccessManager(int userId, int roleMembershipId, string passwordHash, string passwordHashOld, IAssessmentEntryService service, OfflineApplicationType appType, string appVersion, string device, string osVersion, IFPFileStorage fileStorage, bool loadFromDisk, DbAccessPolicy policy, IXmlExportTransformFactory transformFactory, DbCacheIO dbCacheIO, DbAccessProviderType providerType, PreferencesHelper preferencesHelper)
        {
            // Supplies the stored cache id and passes the remaining arguments on to the full
            // overload in its parameter order.
            return GetDataAccessManager(userId, roleMembershipId, passwordHash, passwordHashOld, PreferencesHelper.GetCacheId(), service, appVersion, appType, device, osVersion, fileStorage, loadFromDisk, policy, transformFactory, dbCacheIO, providerType, preferencesHelper);
        }

        public static PartialUserContext GetUserContext(PreferencesHelper prefs, IFPFileStorage fileStorage)
        {
            var transform = Resolver.Resolve<IFPCryptoTransform>();
            var settingsMgr = Resolver.Resolve<ISettingsManager>();
            // The settings manager is initialised with the stored site's file first, because
            // UserContext.GetUserContext reads from it.
            settingsMgr.Init(SettingsHelper.GetFileName(prefs.GetStoredSiteId()), fileStorage, transform);

            return UserContext.GetUserContext(prefs.GetStoredRoleMembershipId(), prefs.GetStoredUserName(), prefs.GetHash(), prefs.GetHashOld(), settingsMgr, prefs.GetRefreshToken());
        }

        #region DataAccess

        public static string GetFileName(DbAccessProviderType providerType, int siteId, int roleMembershipId)
        {
            return DbCacheIO.GetFileName(siteId, roleMembershipId, providerType);
        }

        /// <summary>
        /// Only providerType chooses the helper. SQLite is one branch, and every other value, Json
        /// included, takes the DbAccess branch.
        /// </summary>
        public static DbAccessManager GetDataAccessManager(int userId, int roleMembershipId, string passwordHash, string passwordHashOld, int cacheId, IAssessmentEntryService service, string appVersion, OfflineApplicationType appType, string device, string osVersion, IFPFileStorage fileStorage, bool loadFromDisk, DbAccessPolicy policy, IXmlExportTransformFactory transformFactory, DbCacheIO cacheIO, DbAccessProviderType providerType, PreferencesHelper preferencesHelper)
        {
            DbServiceIO dio = new DbServiceIO(userId, cacheId, roleMembershipId, passwordHash, passwordHashOld, service, appVersion, appType, device, osVersion, Resolver.Resolve<IStorageInfo>(), preferencesHelper);
            IDbAccessHelper dbaHelper;
            if (providerType == DbAccessProviderType.SQLite)
            {
                IDBHelperFactoryLoader loader = Resolver.Resolve<IDBHelperFactoryLoader>();
                IPasswordHasher pwdHasher = Resolver.Resolve<IPasswordHasherFactory>().CreatePbkdf2();
                // The database password is derived from passwordHash with a PBKDF2 hasher, so
                // opening the cache file depends on the current hash.
                DBPassword dbPassword = new DBPassword(PasswordHasher.HashPasswordToByteArray("myusername", passwordHash, pwdHasher));
                IAMSAppDBHelperFactory fact = loader.Get(cacheIO.CacheFileName, dbPassword, DbMetadata_Main.Instance);
                // Only the first transform created from passwordHash is given to the SQL access
                // layer.
                DbAccessSqlAdvanced dba = new DbAccessSqlAdvanced(cacheIO, dio, DbMetadata.InvariantTables, transformFactory.CreateTransforms(passwordHash)[0], policy, fact);

                // The app data access is disposed once the activity row is written; the access
                // layer itself stays in use.
                using (IAppDataAccess dalx = fact.GetAMSDAL())
                {
                    // If no app data access is returned, activity recording is skipped and the
                    // helper is still built.
                    if (dalx != null)
                    {
                        // One activity row is kept per role membership, and the first match is
                        // used.
                        AppActivity act = AppActivityOrm.FindAll(dalx.Orm).FirstOrDefault(x => x.RoleMembershipId == roleMembershipId);
                        DateTime now = DateTime.UtcNow;
                        if (act == null)
                        {
                            act = new AppActivity();
                            // A new row takes its id from the Audit auto-number sequence.
                            act.AppActivityId = dalx.GetNextNumber(AutoNumberType.Audit, 1);
                            act.AppVersion = appVersion;
                            act.DateTimeCreatedUtc = now;
                            act.DateTimeUpdatedUtc = now;
                            act.DeviceOSVersion = osVersion;
                            act.DeviceString = device;
                            act.DeviceType = (int)appType;
                            act.RoleMembershipId = roleMembershipId;
                            AppActivityOrm.AddNew(act, dalx.Orm);
                        }
                        else
                        {
                            // The stored version is compared before it is overwritten below, so a
                            // version change triggers UpdateMetadata once.
                            if (act.AppVersion != appVersion)
                            {
                                fact.UpdateMetadata();
                            }
                            act.AppVersion = appVersion;
                            act.DateTimeUpdatedUtc = now;
                            act.DeviceOSVersion = osVersion;
                            act.DeviceString = device;
                            act.DeviceType = (int)appType;
                            act.RoleMembershipId = roleMembershipId;
                            AppActivityOrm.Update(act, dalx.Orm);
                        }
                    }
                }
                dbaHelper = loader.GetHelper(dba);
            }
            else
            {
                // This path keeps both the current and the old password hash, and it receives the
                // transform factory itself rather than a single transform.
                dbaHelper = new DbAccessHelper(new DbAccess(cacheIO, dio, DbMetadata.InvariantTables, transformFactory, policy, passwordHash, passwordHashOld));

            }
            DbAccessManager dam = new DbAccessManager(dbaHelper, cacheIO, dio, loadFromDisk, fileStorage);
            return dam;
        }
        #endregion
        #region UserPreferences
        /// <summary>
        /// site.Description is passed as siteName and site.Name as siteUrl.
        /// </summary>
        public static void SaveUserPreferences(PreferencesHelper prefs, SiteReferenceExternal site, UserContext userContext, string passwordHash, string passwordHashOld, ExternalAuthParams externalAuthParams, string refreshToken)
        {
            SaveUserPreferences(site.SiteReferenceId, site.Description, site.Name, userContext, prefs, passwordHash, passwordHashOld, externalAuthParams, refreshToken);
        }

        /// <summary>
        /// Writes the site, tokens, hashes, tenant and user name to preferences, then saves the
        /// user context to the site's settings file. That file is written through file storage
        /// taken from the factory, not from a parameter.
        /// </summary>
        public static void SaveUserPreferences(int siteId, string siteName, string siteUrl, UserContext userContext, PreferencesHelper prefs, string passwordHash, string passwordHashOld, ExternalAuthParams externalAuthParams, string refreshToken)
        {
            IFPFileStorage fileStorage = IFPFileStorageFactory.Get();
            IFPCryptoTransform transform = Resolver.Resolve<IFPCryptoTransform>();
            var settingsMgr = Resolver.Resolve<ISettingsManager>();

            prefs.SetStoredSiteInfo(siteId, siteName, siteUrl, userContext.RoleMembership);
            prefs.SetRefreshToken(refreshToken);

            prefs.SetHash(passwordHash);
            prefs.SetTenantId(externalAuthParams.TenantId);
            prefs.SetHashOld(passwordHashOld);
            prefs.SetStoredUserName(userContext.UserName);

            // Init must come before SaveSettings so that the settings go to the file of this site
            // id.
            settingsMgr.Init(SettingsHelper.GetFileName(siteId), fileStorage, transform);
            SettingsHelper.SaveSettings(siteId, userContext, fileStorage, settingsMgr);
        }

        #endregion
        /// <summary>
        /// Sign-in goes ahead only when the site yields exactly one user context; none or several
        /// return false.
        /// </summary>
        public static bool CanSignIn(ServiceHelper.SiteToRoleMembers siteMembers)
        {
            if (siteMembers.UserContexts.Length == 1)
                return true;

            return false;
        }
    }
}
