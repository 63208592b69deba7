using System;
using System.Security.Cryptography;
using System.Text;

namespace FenlaNor.Central.Sync
{
    /// <summary>
    /// Implements obfuscation for the payload of legacy web service requests relating to authentication
    /// </summary>
    public static class LegacyWebServiceEncryption
    {
        /// <summary>
        /// MD5 yields 16 bytes, which TripleDES accepts as a two-key key. Key and IV are fixed, so
        /// values only round-trip with peers built on the same inputs.
        /// </summary>
        private static readonly byte[] _keyBytes = CreateKey();
        /// <summary>
        /// Eight bytes, matching the 3DES block size. The same IV is reused for every value.
        /// </summary>
        private static readonly byte[] _ivBytes = new byte[] { 0xf0, 0x03, 0x2d, 0x1d, 0x00, 0x4c, 0xad, 0x3b };

        /// <summary>
        /// A SHA-1 digest is 160 bits, so Decrypt accepts only a 20-byte hash.
        /// </summary>
        private const int _sha1HashSizeBits = 160;

        private static byte[] CreateKey()
        {
            using (var md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes("YOUR_SYNC_USERS_KEY"));
            }
        }

        /// <summary>
        /// Encrypts the value using the specified version of the encryption mechanism.
        /// </summary>
        /// <param name="version">The encryption version, which must be applicable when a receiving service decrypts it.</param>
        /// <param name="value">The value to encrypt.</param>
        /// <returns>The encrypted value.</returns>
        // ReSharper disable once InconsistentNaming
        public static string Encrypt(LegacyWebServiceEncryptionVersion version, string value)
        {
            switch (version)
            {
                case LegacyWebServiceEncryptionVersion.Clear:
                    return value;

                case LegacyWebServiceEncryptionVersion.V10:
                    // A null value throws here, whereas the Clear case passes null straight
                    // through.
                    var bytes = Encoding.UTF8.GetBytes(value);

                    // SHA1 hash first

                    byte[] hash;
                    using (var provider = SHA1.Create())
                    {
                        hash = provider.ComputeHash(bytes);
                    }

                    // Now encrypt the whole packet with 3DES

                    byte[] encryptedBytes;

                    using (var crypto = TripleDES.Create())
                    {
                        using (var cryptor = crypto.CreateEncryptor(_keyBytes, _ivBytes))
                        {
                            encryptedBytes = cryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                        }
                    }

                    // Generate the encrypted byte buffer by reinitialising the buffer so it is
                    // 1 + hash length +  encrypted packet length
                    var encryptedPayload = new byte[1 + hash.Length + encryptedBytes.Length];
                    // Layout is [hash length][20-byte SHA-1 of plaintext][3DES ciphertext]. With
                    // the default PKCS7 padding, a 5-byte UTF-8 value gives 8 ciphertext bytes, a
                    // 29-byte payload and 40 Base64 characters.
                    encryptedPayload[0] = (byte)hash.Length;
                    Array.Copy(hash, 0, encryptedPayload, 1, hash.Length);
                    Array.Copy(encryptedBytes, 0, encryptedPayload, 1 + hash.Length, encryptedBytes.Length);

                    return Convert.ToBase64String(encryptedPayload, Base64FormattingOptions.None);

                default:
                    throw new ArgumentOutOfRangeException(nameof(version), "Unrecognised version = " + version);
            }
        }

        /// <summary>
        /// Decrypts the value using the specified version of the encryption mechanism.
        /// </summary>
        /// <param name="version">The encryption version, which must be appropriate for the originating service/client.</param>
        /// <param name="value">The value to be decrypted.</param>
        /// <returns>The decrypted value.</returns>
        /// <exception cref="System.ArgumentException">Invalid string (invalid buffer length) - value</exception>
        /// <exception cref="System.ArgumentException">Invalid string (invalid hash size) - value</exception>
        /// <exception cref="System.ArgumentException">Invalid string (hash mismatch) - value</exception>
        // ReSharper disable once InconsistentNaming
        public static string Decrypt(LegacyWebServiceEncryptionVersion version, string value)
        {
            switch (version)
            {
                case LegacyWebServiceEncryptionVersion.Clear:
                    return value;

                case LegacyWebServiceEncryptionVersion.V10:
                    // Malformed Base64 throws FormatException before any of the documented
                    // ArgumentExceptions can apply.
                    var bytesIn = Convert.FromBase64String(value);
                    if (bytesIn.Length == 0)
                    {
                        throw new ArgumentException("Invalid string (invalid buffer length)", nameof(value));
                    }

                    var hashLength = bytesIn[0];
                    // Requires the 20-byte hash header to be present; this does not ensure that
                    // any ciphertext follows it.
                    if (hashLength != (_sha1HashSizeBits / 8) || (1 + hashLength) > bytesIn.Length)
                    {
                        throw new ArgumentException("Invalid string (invalid hash size)", nameof(value));
                    }

                    byte[] bytesOut;

                    // Decrypt the packet first, using the format produced by Encrypt

                    using (var crypto = TripleDES.Create())
                    {
                        using (var cryptor = crypto.CreateDecryptor(_keyBytes, _ivBytes))
                        {
                            // A remainder that is not whole 8-byte blocks, or has bad padding,
                            // fails here with the cipher's own exception rather than an
                            // ArgumentException.
                            bytesOut = cryptor.TransformFinalBlock(bytesIn, 1 + hashLength, bytesIn.Length - (1 + hashLength));
                        }
                    }

                    // Validate the SHA1 hash of the decrypted message

                    byte[] computedHash;
                    using (var provider = SHA1.Create())
                    {
                        computedHash = provider.ComputeHash(bytesOut);
                    }

                    // hashLength is 20 by this point, the SHA-1 output length, so computedHash is
                    // never indexed past its end.
                    for (var i = 0; i < hashLength; ++i)
                    {
                        if (bytesIn[1 + i] != computedHash[i])
                        {
                            throw new ArgumentException("Invalid string (hash mismatch)", nameof(value));
                        }
                    }

                    return Encoding.UTF8.GetString(bytesOut);

                default:
                    throw new ArgumentOutOfRangeException(nameof(version), "Unrecognised version = " + version);
            }
        }
    }

    public enum LegacyWebServiceEncryptionVersion
    {
        Clear = 1,
        V10 = 10,
    }
}
