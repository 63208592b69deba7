using System.Globalization;
using System.IO;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The local cache file of one role membership in the device's file store. The file name is
    /// passed through the resolver before each use.
    /// </summary>
    public class DbCacheIO : IDbLayerSync
    {
        private readonly IFPFileStorage _store;
        private readonly string _fileName;
        private readonly IFilenameResolver _filenameResolver;

        public DbCacheIO(IFPFileStorage store, string fileName, IFilenameResolver filenameResolver)
        {
            _store = store;
            _fileName = fileName;
            _filenameResolver = filenameResolver;
        }

        /// <summary>
        /// The resolved name of the cache file.
        /// </summary>
        public string CacheFileName
        {
            get { return _filenameResolver == null ? _fileName : _filenameResolver.GetActualFilename(_fileName); }
        }

        /// <summary>
        /// "{siteId}/{roleMembershipId}.cache" for the file cache, "{siteId}/{roleMembershipId}.db"
        /// for the SQLite store, so each role membership of each site has its own file.
        /// </summary>
        public static string GetFileName(int siteId, int roleMembershipId, DbAccessProviderType providerType)
        {
            string extension = providerType == DbAccessProviderType.SQLite ? ".db" : ".cache";
            return siteId.ToString(CultureInfo.InvariantCulture) + "/" + roleMembershipId.ToString(CultureInfo.InvariantCulture) + extension;
        }

        /// <summary>
        /// For reading, null when the file does not exist yet. For writing, the file is created
        /// (its folder too) or overwritten.
        /// </summary>
        public Stream OpenStream(bool forReading)
        {
            string path = CacheFileName;
            if (forReading)
            {
                if (!_store.FileExists(path))
                    return null;
                return _store.GetStream(path, FPFileMode.Open, FPFileAccess.Read);
            }

            int slash = path.LastIndexOf('/');
            if (slash > 0 && !_store.DirectoryExists(path.Substring(0, slash)))
                _store.CreateDirectory(path.Substring(0, slash));
            return _store.GetStream(path, FPFileMode.Create, FPFileAccess.Write);
        }
    }
}
