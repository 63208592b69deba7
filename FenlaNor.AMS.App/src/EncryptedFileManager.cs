using System.IO;
using System.Security.Cryptography;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Stored files in the device's file store are kept AES-encrypted with the device's file key
    /// (PreferencesHelper.GetFileKey); each file starts with its own random 16-byte IV.
    /// </summary>
    public static class EncryptedFileManager
    {
        public static void SaveStoredFile(IFPFileStorage store, PreferencesHelper preferences, Stream stream, string path)
        {
            byte[] clear = ReadFully(stream);
            using (Aes aes = Aes.Create())
            {
                aes.Key = preferences.GetFileKey();
                aes.GenerateIV();
                using (ICryptoTransform transform = aes.CreateEncryptor())
                {
                    byte[] cipher = transform.TransformFinalBlock(clear, 0, clear.Length);
                    byte[] bytes = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(bytes, 0);
                    cipher.CopyTo(bytes, aes.IV.Length);
                    store.Save(path, bytes);
                }
            }
        }

        /// <summary>
        /// The file's clear content, or null when the file is not in the store.
        /// </summary>
        public static byte[] GetBytes(IFPFileStorage store, PreferencesHelper preferences, string path)
        {
            if (!store.FileExists(path))
                return null;
            byte[] bytes = store.GetBytes(path);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                System.Array.Copy(bytes, iv, iv.Length);
                aes.Key = preferences.GetFileKey();
                aes.IV = iv;
                using (ICryptoTransform transform = aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length);
                }
            }
        }

        public static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
