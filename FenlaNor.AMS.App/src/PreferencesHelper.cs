/*
 * Keeps the device's sign-in and sync state as strings in an IUserPreferences store, with one
 * fixed key per setting. Typed getters and setters convert through the private helpers. Ints and
 * dates use the invariant culture, with dates in the round-trip "o" form, and booleans are stored
 * as bool.TrueString or bool.FalseString. A missing or unparsable value reads back as an empty
 * string, FP.UnknownId, false or FP.UnknownDate. The file key and the cache id are made at random
 * on first read and then stored, so later reads return the same value. GetCacheId is static and
 * takes its store from the app's resolver rather than the injected one.
 */
using System;
using System.Globalization;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Core;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The device's own settings for the signed-in user, kept between runs: the stored site, user
    /// name, password hashes, tokens and sync dates. Dates are kept per role membership.
    /// </summary>
    public class PreferencesHelper
    {
        private const string StoredSiteIdKey = "StoredSiteId";
        private const string StoredSiteNameKey = "StoredSiteName";
        private const string StoredSiteUrlKey = "StoredSiteUrl";
        private const string StoredRoleMembershipIdKey = "StoredRoleMembershipId";
        private const string StoredUserNameKey = "StoredUserName";
        private const string HashKey = "Hash";
        private const string HashOldKey = "HashOld";
        private const string RefreshTokenKey = "RefreshToken";
        private const string TenantIdKey = "TenantId";
        private const string IsUsingExternalAuthenticationKey = "IsUsingExternalAuthentication";
        private const string KeepMeSignedInKey = "KeepMeSignedIn";
        /// <summary>
        /// This is a prefix, not a full key: the role membership id is appended. For example,
        /// membership 42 uses "LastSyncDate_42", so each membership keeps its own date.
        /// </summary>
        private const string LastSyncDateKey = "LastSyncDate_";
        private const string PastAllowedSyncDateKey = "PastAllowedSyncDate_";
        private const string FileKeyKey = "FileKey";
        private const string CacheIdKey = "CacheId";

        private readonly IUserPreferences _userPreferences;
        private readonly IPasswordHasherHelper _passwordHasherHelper;
        private readonly IPasswordHasherFactory _passwordHasherFactory;

        public PreferencesHelper(IUserPreferences userPreferences, IPasswordHasherHelper passwordHasherHelper, IPasswordHasherFactory passwordHasherFactory)
        {
            _userPreferences = userPreferences;
            _passwordHasherHelper = passwordHasherHelper;
            _passwordHasherFactory = passwordHasherFactory;
        }

        public int GetStoredSiteId()
        {
            return GetInt32(StoredSiteIdKey);
        }

        public string GetStoredSiteName()
        {
            return GetString(StoredSiteNameKey);
        }

        public string GetStoredSiteUrl()
        {
            return GetString(StoredSiteUrlKey);
        }

        public int GetStoredRoleMembershipId()
        {
            return GetInt32(StoredRoleMembershipIdKey);
        }

        /// <summary>
        /// Writes four separate entries, one after another. A name or URL that was never stored
        /// reads back as an empty string.
        /// </summary>
        public void SetStoredSiteInfo(int siteId, string siteName, string siteUrl, int roleMembershipId)
        {
            SetInt32(StoredSiteIdKey, siteId);
            _userPreferences.SetString(StoredSiteNameKey, siteName);
            _userPreferences.SetString(StoredSiteUrlKey, siteUrl);
            SetInt32(StoredRoleMembershipIdKey, roleMembershipId);
        }

        public string GetStoredUserName()
        {
            return GetString(StoredUserNameKey);
        }

        public void SetStoredUserName(string value)
        {
            _userPreferences.SetString(StoredUserNameKey, value);
        }

        public string GetHash()
        {
            return GetString(HashKey);
        }

        public void SetHash(string value)
        {
            _userPreferences.SetString(HashKey, value);
        }

        public string GetHashOld()
        {
            return GetString(HashOldKey);
        }

        public void SetHashOld(string value)
        {
            _userPreferences.SetString(HashOldKey, value);
        }

        public string GetRefreshToken()
        {
            return GetString(RefreshTokenKey);
        }

        public void SetRefreshToken(string value)
        {
            _userPreferences.SetString(RefreshTokenKey, value);
        }

        public void SetTenantId(string value)
        {
            _userPreferences.SetString(TenantIdKey, value);
        }

        public void SetIsUsingExternalAuthentication(bool value)
        {
            SetBoolean(IsUsingExternalAuthenticationKey, value);
        }

        /// <summary>
        /// External is true only when the stored text equals bool.TrueString. TenantId is an empty
        /// string when unset.
        /// </summary>
        public ExternalAuthParams GetExternalAuthParams()
        {
            return new ExternalAuthParams
            {
                External = GetBoolean(IsUsingExternalAuthenticationKey),
                TenantId = GetString(TenantIdKey)
            };
        }

        public bool GetKeepMeSignedIn()
        {
            return GetBoolean(KeepMeSignedInKey);
        }

        public void SetKeepMeSignedIn(bool value)
        {
            SetBoolean(KeepMeSignedInKey, value);
        }

        /// <summary>
        /// When the role membership last synced; FP.UnknownDate when it never did.
        /// </summary>
        public DateTime GetLastSyncDate(int roleMembershipId)
        {
            // Invariant formatting keeps the key's digits the same under any device culture, so a
            // date is found again after the culture changes.
            return GetDateTime(LastSyncDateKey + roleMembershipId.ToString(CultureInfo.InvariantCulture));
        }

        public void SetLastSyncDate(int roleMembershipId, DateTime value)
        {
            SetDateTime(LastSyncDateKey + roleMembershipId.ToString(CultureInfo.InvariantCulture), value);
        }

        /// <summary>
        /// Uses the same per-membership key scheme as the last sync date, under its own prefix. An
        /// unset value reads as FP.UnknownDate.
        /// </summary>
        public DateTime GetPastAllowedSyncDate(int roleMembershipId)
        {
            return GetDateTime(PastAllowedSyncDateKey + roleMembershipId.ToString(CultureInfo.InvariantCulture));
        }

        public void SetPastAllowedSyncDate(int roleMembershipId, DateTime value)
        {
            SetDateTime(PastAllowedSyncDateKey + roleMembershipId.ToString(CultureInfo.InvariantCulture), value);
        }

        /// <summary>
        /// The key that stored files on this device are encrypted with: 32 random bytes made on
        /// first use and kept in the preferences, so it outlives password changes.
        /// </summary>
        public byte[] GetFileKey()
        {
            string stored = GetString(FileKeyKey);
            // Null or empty stored text means first use, so a new key is made and stored.
            // Otherwise the stored Base64 text is decoded, which throws if it is not valid Base64.
            if (string.IsNullOrEmpty(stored))
            {
                byte[] key = System.Security.Cryptography.RandomNumberGenerator.GetBytes(32);
                // Stored as Base64 because the store holds only strings. The same bytes are
                // returned directly to this first caller.
                _userPreferences.SetString(FileKeyKey, Convert.ToBase64String(key));
                return key;
            }
            return Convert.FromBase64String(stored);
        }

        /// <summary>
        /// The id of this device's local cache, sent with each sync: a positive number made on
        /// first use and kept in the device preferences registered at start-up.
        /// </summary>
        public static int GetCacheId()
        {
            // A static method has no injected store, so it takes the one registered with the app's
            // resolver.
            IUserPreferences userPreferences = AMSApp.Helpers.Resolver.Resolve<IUserPreferences>();
            int value;
            // Missing or non-integer text falls through to create a new id. A stored id is
            // returned as it stands.
            if (int.TryParse(userPreferences.GetString(CacheIdKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            // The upper bound is exclusive, so the id lies between 1 and int.MaxValue - 1 and is
            // never zero or negative.
            value = System.Security.Cryptography.RandomNumberGenerator.GetInt32(1, int.MaxValue);
            userPreferences.SetString(CacheIdKey, value.ToString(CultureInfo.InvariantCulture));
            return value;
        }

        private string GetString(string key)
        {
            // Every string getter goes through here, so a missing entry reads as an empty string,
            // never null.
            return _userPreferences.GetString(key) ?? string.Empty;
        }

        private int GetInt32(string key)
        {
            int value;
            if (int.TryParse(_userPreferences.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            // Missing or non-numeric text gives FP.UnknownId, for example for a site or role
            // membership that was never stored.
            return FP.UnknownId;
        }

        private void SetInt32(string key, int value)
        {
            _userPreferences.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        private bool GetBoolean(string key)
        {
            // An exact, case-sensitive comparison with "True". Anything else, including a missing
            // entry, reads as false.
            return _userPreferences.GetString(key) == bool.TrueString;
        }

        private void SetBoolean(string key, bool value)
        {
            _userPreferences.SetString(key, value ? bool.TrueString : bool.FalseString);
        }

        private DateTime GetDateTime(string key)
        {
            DateTime value;
            // RoundtripKind restores the DateTime's Kind (Utc, Local or unspecified) that the "o"
            // format recorded in SetDateTime. Unparsable or missing text gives FP.UnknownDate.
            if (DateTime.TryParse(_userPreferences.GetString(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value))
                return value;
            return DalneTor.Core.FP.UnknownDate;
        }

        private void SetDateTime(string key, DateTime value)
        {
            // The round-trip "o" format keeps full precision and the offset or UTC marker, which
            // GetDateTime reads back unchanged.
            _userPreferences.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
        }
    }
}
