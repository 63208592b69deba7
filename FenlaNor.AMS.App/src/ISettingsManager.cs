/*
 * Key-value settings store for strings, ints and DateTimes. Add, Set, Get and Try variants exist
 * for each type. It is initialised with a file name, a storage and an encryptor, and is then
 * loaded and saved by file name.
 */
using System;

namespace FenlaNor.AMS.App
{
    public interface ISettingsManager
    {
        /// <summary>
        /// Supplies the storage and encryptor, which Load and Save do not take as parameters.
        /// </summary>
        void Init(string fileName, IFPFileStorage store, IFPCryptoTransform encryptor);
        void AddString(string key, string value);
        void SetString(string key, string value);
        string GetString(string key);
        bool TryGetString(string key, out string value);
        void AddInt32(string key, int value);
        void SetInt32(string key, int value);
        int GetInt32(string key);
        bool TryGetInt32(string key, out int value);
        void AddDateTime(string key, DateTime value);
        void SetDateTime(string key, DateTime value);
        DateTime GetDateTime(string key);
        bool TryGetDateTime(string key, out DateTime value);

        bool Remove(string key);
        void Clear();
        /// <summary>
        /// Load returns a boolean, while Save returns nothing.
        /// </summary>
        bool Load(string fileName);
        void Save(string fileName);
    }
}
