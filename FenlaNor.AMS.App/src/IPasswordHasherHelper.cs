/*
 * Validates a new password against its confirmation, the username, earlier password hashes and a
 * minimum length, returning a list of strings. It also hashes a username and password pair,
 * optionally with a supplied hasher.
 */
using FenlaNor.AMS.AMSData;
using System.Collections.Generic;

namespace FenlaNor.AMS.App
{
    public interface IPasswordHasherHelper
    {
        IList<string> ValidChangePassword(string newPassword, string confirmPassword, string username, IList<string> oldPasswordHashes, int minimumPasswordLengthChars);
        string HashPassword(string username, string password);
        string HashPassword(string username, string password, IPasswordHasher passwordHasher);
    }
}
