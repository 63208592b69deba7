/*
 * Replaces the stored username and password once the hash kept in preferences matches a hash
 * obtained from the user-details object. The new password is hashed twice, with the hashers from
 * CreatePbkdf2 and CreateSha256. On a match the database, preferences and user context all take
 * the new values and settings are saved; otherwise nothing is written.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    public static class FixPasswordHelper
    {
        public static FixPasswordResult FixPassword(UserDetailsDB userDetailsDAL,
            UserContext userContext, 
            PreferencesHelper preferencesHelper,
            IFPFileStorage storage, string newUsername, string newPassword,
            IPasswordHasherHelper passwordHasherHelper,
            ISettingsManager settings,
            IPasswordHasherFactory passwordHasherFactory, IDbAccess dbAccess)
        {
            string newHashNew = passwordHasherHelper.HashPassword(newUsername, newPassword, passwordHasherFactory.CreatePbkdf2());
            string newHashOld = passwordHasherHelper.HashPassword(newUsername, newPassword, passwordHasherFactory.CreateSha256());
            // Each hash returned here is compared with both the current and the older stored hash,
            // so a match on either one is enough.
            string[] hashes = userDetailsDAL.GetPasswordHashes(userDetailsDAL.PasswordHash, userDetailsDAL.PasswordHashOld);
            bool found = false;
            string storedUserHash = preferencesHelper.GetHash();
            string storedUserHashOld = preferencesHelper.GetHashOld();
            foreach (string hashCurrent in hashes)
            {
                if (hashCurrent == storedUserHash || hashCurrent == storedUserHashOld)
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                // Only the CreatePbkdf2 hash goes to the database; the CreateSha256 hash is kept
                // in preferences and the context.
                dbAccess.UpdatePassword(newHashNew);
                preferencesHelper.SetStoredUserName(newUsername);
                preferencesHelper.SetHash(newHashNew);
                preferencesHelper.SetHashOld(newHashOld);
                userContext.UserName = newUsername;
                userContext.PasswordHash = newHashNew;
                userContext.PasswordHashOld = newHashOld;
                SettingsHelper.SaveSettings(preferencesHelper.GetStoredSiteId(), userContext, storage, settings);
                return FixPasswordResult.Success;
            }
            return FixPasswordResult.UnableToUpdatePassword;
        }
    }
}
