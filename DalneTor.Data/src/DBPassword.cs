using System;
using System.Collections.Generic;

namespace DalneTor.Data
{
    /// <summary>
    /// Sealed class to hold the current value of a database password.
    /// </summary>
    sealed public class DBPassword
    {
        /// <summary>
        /// Exactly one of _password and _passwordRawBytes is set, depending on which constructor
        /// ran; the other stays null.
        /// </summary>
        private readonly string _password;
        private readonly IList<byte> _passwordRawBytes;

        /// <summary>
        /// Constructs a string password
        /// </summary>
        public DBPassword(string password)
        {
            _password = password ?? throw new ArgumentNullException(nameof(password));
        }

        /// <summary>
        /// Constructs a raw-bytes password (use sparingly)
        /// </summary>
        public DBPassword(IList<byte> passwordRawBytes)
        {
            if (passwordRawBytes == null)
                throw new ArgumentNullException(nameof(passwordRawBytes));
            // The bytes are copied so later changes to the caller's list cannot alter the stored
            // password.
            byte[] dup = new byte[passwordRawBytes.Count];
            passwordRawBytes.CopyTo(dup, 0);
            // Wrapped read-only so consumers of PasswordRawBytes cannot change it either.
            _passwordRawBytes = Array.AsReadOnly(dup);
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        public string Password { get { return _password; } }

        /// <summary>
        /// Gets the password in the form of raw bytes (use sparingly).
        /// </summary>
        public IList<byte> PasswordRawBytes { get { return _passwordRawBytes; } }
        
        /// <summary>
        /// Compares two <see cref="DBPassword"/> objects for value equality.
        /// </summary>
        public static bool Equals(DBPassword a, DBPassword b)
        {
            // Also covers both arguments being null.
            if (Object.ReferenceEquals(a, b))
                return true;
            if ((a == null) != (b == null))
                return false;
            if (a != null)
            {
                // Ordinal comparison, so passwords differing only in case or culture-equivalent
                // characters are unequal. Two raw-byte passwords both have a null Password and
                // pass this check.
                if (!String.Equals(a.Password, b.Password, StringComparison.Ordinal))
                    return false;
                IList<byte> aBytes = a.PasswordRawBytes, bBytes = b.PasswordRawBytes;
                // A string password never equals a raw-bytes password, because only one side has
                // bytes.
                if ((aBytes == null) != (bBytes == null))
                    return false;
                if (aBytes != null)
                {
                    if (aBytes.Count != bBytes.Count)
                        return false;
                    for (int i = 0; i < aBytes.Count; ++i)
                    {
                        if (aBytes[i] != bBytes[i])
                            return false;
                    }
                }
            }
            return true;
        }
    }
}
