using System;
using System.Security.Cryptography;
using System.Text;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Hashes a user's password with one of the hashers of IPasswordHasherFactory. The user name
    /// is the salt, so the same password of two users gives two hashes, and a changed user name
    /// changes the hash too. Hashes are kept and compared as hex strings.
    /// </summary>
    public static class PasswordHasher
    {
        public static byte[] HashPasswordToByteArray(string username, string password, IPasswordHasher passwordHasher)
        {
            byte[] salt = Encoding.UTF8.GetBytes((username ?? string.Empty).ToLowerInvariant());
            return passwordHasher.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty), salt);
        }

        public static string HashPassword(string username, string password, IPasswordHasher passwordHasher)
        {
            return Convert.ToHexString(HashPasswordToByteArray(username, password, passwordHasher));
        }
    }

    /// <summary>
    /// The older hash: SHA-256 over the salt followed by the password.
    /// </summary>
    public sealed class Sha256PasswordHasher : IPasswordHasher
    {
        private readonly SHA256 _sha256 = SHA256.Create();

        public byte[] ComputeHash(byte[] password, byte[] salt)
        {
            byte[] input = new byte[salt.Length + password.Length];
            Buffer.BlockCopy(salt, 0, input, 0, salt.Length);
            Buffer.BlockCopy(password, 0, input, salt.Length, password.Length);
            return _sha256.ComputeHash(input);
        }

        public void Dispose()
        {
            _sha256.Dispose();
        }
    }

    /// <summary>
    /// The current hash: PBKDF2 with HMAC-SHA256, giving 32 bytes.
    /// </summary>
    public sealed class Pbkdf2PasswordHasher : IPasswordHasher
    {
        public const int Iterations = 10000;

        private const int HashLength = 32;

        private bool _disposed;

        public byte[] ComputeHash(byte[] password, byte[] salt)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(Pbkdf2PasswordHasher));
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashLength);
        }

        /// <summary>
        /// Each hash derives its key on its own, so nothing stays open; a disposed hasher hashes no more.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }
    }
}
