using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using AMSStrings = AMSApp.iOSAndAndroid.AMSStrings;

namespace AMSApp.Shared
{
    /// <summary>
    /// Hashes the user's credentials as PasswordHasher does (hex, salted with the user name) and
    /// checks a new password against the site's rules before it is sent.
    /// </summary>
    public class PasswordHasherHelper : IPasswordHasherHelper
    {
        /// <summary>
        /// The messages of every rule the new password breaks, in the order the user would fix
        /// them; empty when it may be used. A password that gives one of the old hashes (with
        /// either hasher) is the current password again.
        /// </summary>
        public IList<string> ValidChangePassword(string newPassword, string confirmPassword, string username, IList<string> oldPasswordHashes, int minimumPasswordLengthChars)
        {
            var errors = new List<string>();
            if (string.IsNullOrEmpty(newPassword))
            {
                errors.Add(AMSStrings.PleaseEnterYourNewPassword);
                return errors;
            }
            if (newPassword.Length < minimumPasswordLengthChars)
                errors.Add(string.Format(CultureInfo.CurrentUICulture, "The new password must be at least {0} characters long.", minimumPasswordLengthChars));
            if (string.IsNullOrEmpty(confirmPassword))
                errors.Add(AMSStrings.PleaseConfirmYourNewPassword);
            else if (newPassword != confirmPassword)
                errors.Add(AMSStrings.PasswordMismatch);
            if (oldPasswordHashes != null && oldPasswordHashes.Count > 0)
            {
                string newHash = HashPassword(username, newPassword, AMSPasswords.HasherFactory.CreatePbkdf2());
                string newHashOld = HashPassword(username, newPassword, AMSPasswords.HasherFactory.CreateSha256());
                if (oldPasswordHashes.Any(x => x == newHash || x == newHashOld))
                    errors.Add(AMSStrings.PleaseCreateANewPassword);
            }
            return errors;
        }

        public string HashPassword(string username, string password)
        {
            return HashPassword(username, password, AMSPasswords.HasherFactory.CreateLatest());
        }

        /// <summary>
        /// The hasher is disposed once its hash is made.
        /// </summary>
        public string HashPassword(string username, string password, IPasswordHasher passwordHasher)
        {
            using (passwordHasher)
            {
                return PasswordHasher.HashPassword(username, password, passwordHasher);
            }
        }
    }
}
