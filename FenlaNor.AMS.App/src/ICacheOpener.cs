/*
 * Tells, as a boolean, whether a named cache file can be opened with the given password hashes.
 */
using FenlaNor.AMS.SC;

namespace FenlaNor.AMS.App
{
    public interface ICacheOpener
    {
        bool CheckCacheCanBeOpened(string fileName, string[] passwordHashes);
    }
}
