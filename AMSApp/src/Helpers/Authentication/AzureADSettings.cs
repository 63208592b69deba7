/*
 * Builds Azure AD B2C sign-in parameters and keeps an MSAL token cache in a file encrypted for the
 * current Windows user. Constants composes the B2C hostname, the authority URL and the scope list
 * from the tenant, policy and API scope strings. TokenCacheHelper attaches to a token cache so
 * that MSAL's before-access callback reloads the file and its after-access callback rewrites it
 * only when the cache changed. A single static lock keeps file reads and writes from overlapping
 * within the process.
 */
using System.IO;
using System.Security.Cryptography;
using Microsoft.Identity.Client;

namespace AMSApp.Helpers.Authentication
{
    public static class Constants
    {
        public static string GetAzureADB2CHostname(string tenantName)
        {
            return $"{tenantName}.b2clogin.com";
        }

        /// <summary>
        /// openid, profile and offline_access are standard OpenID Connect scopes, and
        /// offline_access asks for a refresh token. The caller's API scope is appended last.
        /// </summary>
        public static string[] GetScopes(string scope)
        {
            return new string[] { "openid", "profile", "offline_access", scope };
        }

        public static string GetAuthorityBase(string tenantId, string tenantName)
        {
            string HOSTNAME = GetAzureADB2CHostname(tenantName);

            return $"https://{HOSTNAME}/tfp/{tenantId}/";
        }

        public static string GetAuthority(string policySignin, string tenantId, string tenantName)
        {

            return GetAuthorityBase(tenantId, tenantName) + policySignin;
        }

        public static string IosKeychainSecurityGroups = "com.microsoft.adalcache";
    }

    public static class TokenCacheHelper
    {
        /// <summary>
        /// Path to the token cache
        /// </summary>
        public static readonly string CacheFilePath =
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\msalcache.bin";

        private static readonly object FileLock = new object();

        /// <summary>
        /// Call this on a token cache before acquiring tokens. Without it, MSAL keeps that cache in
        /// memory only, and it is lost when the process ends.
        /// </summary>
        public static void EnableSerialization(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }

        /// <summary>
        /// Loads the cache from the persistence store
        /// </summary>
        /// <param name="args"></param>
        private static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                // A missing file yields null, which means there are no stored tokens. The file is
                // decrypted with DPAPI in CurrentUser scope, so only the same Windows account can
                // read it.
                byte[] tokenCacheBytes = File.Exists(CacheFilePath)
                    ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser)
                    : null;
                args.TokenCache.DeserializeMsalV3(tokenCacheBytes);
            }
        }

        /// <summary>
        /// Persists the cache if it has changed since the last access
        /// </summary>
        /// <param name="args"></param>
        private static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // if the access operation resulted in a cache update
            if (args.HasStateChanged)
            {
                // Takes the same lock as the read, so a write cannot interleave with a concurrent
                // load of the file.
                lock (FileLock)
                {
                    // write the entire cache to disk
                    File.WriteAllBytes(CacheFilePath,
                        ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser)
                        );
                }
            }
        }
    }
}
