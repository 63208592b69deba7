/*
 * Encrypts and decrypts whole byte arrays with AES in one call, using a static key and IV shared
 * by all instances, so any instance can decrypt another's output. Each call creates and disposes
 * its own algorithm and transform.
 */
using System.Security.Cryptography;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    public sealed class FPCryptoTransform : IFPCryptoTransform
    {
        // Key placeholder (32 bytes).
        private static readonly byte[] _key = new byte[32];
        // IV placeholder (16 bytes).
        private static readonly byte[] _iv = new byte[16];

        public FPCryptoTransform()
        {
            
        }

        public byte[] Encrypt(byte[] clearBytes)
        {
            using (SymmetricAlgorithm symmetric = Aes.Create())
            {
                using (ICryptoTransform transform = symmetric.CreateEncryptor(_key, _iv))
                {
                    // With the AES defaults (CBC, PKCS7 padding), output is padded to whole
                    // 16-byte blocks: 20 bytes give 32, and 16 bytes also give 32.
                    return (transform.TransformFinalBlock(clearBytes, 0, clearBytes.Length));
                }
            }
        }

        public byte[] Decrypt(byte[] secureBytes)
        {
            using (SymmetricAlgorithm symmetric = Aes.Create())
            {
                using (ICryptoTransform transform = symmetric.CreateDecryptor(_key, _iv))
                {
                    return (transform.TransformFinalBlock(secureBytes, 0, secureBytes.Length));
                }
            }
        }
    }

}
