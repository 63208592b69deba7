using System.Threading.Tasks;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Owns the signed-in user's local store: hands out data access objects over it, and writes
    /// it back to its cache file. Saves run one at a time.
    /// </summary>
    public class DbAccessManager
    {
        private readonly IDbAccessHelper _helper;
        private readonly object _saveLock = new object();

        public DbAccessManager(IDbAccessHelper helper, DbCacheIO cacheIO, IDbLayerAsync serviceIO, bool loadFromDisk, IFPFileStorage fileStorage)
        {
            _helper = helper;
            CacheIO = cacheIO;
            ServiceIO = serviceIO;
            FileStorage = fileStorage;
            if (loadFromDisk)
            {
                helper.GetDbAccess().LoadFromDisk();
            }
        }

        public DbCacheIO CacheIO { get; private set; }

        /// <summary>
        /// The link to the server that syncs go through.
        /// </summary>
        public IDbLayerAsync ServiceIO { get; private set; }

        public IFPFileStorage FileStorage { get; private set; }

        public IAppDataAccess GetAMSDAL()
        {
            return _helper.GetAMSDAL();
        }

        public IGADataAccess GetGADataAccess()
        {
            return _helper.GetGADataAccess();
        }

        public IDbAccess GetDbAccess()
        {
            return _helper.GetDbAccess();
        }

        public bool SaveToDisk()
        {
            lock (_saveLock)
            {
                return _helper.GetDbAccess().SaveToDisk();
            }
        }

        public Task<bool> SaveToDiskAsync()
        {
            return Task.Run(() => SaveToDisk());
        }

        /// <summary>
        /// Starts a save and returns at once, unless the store asks that saves be awaited.
        /// </summary>
        public void SaveWithoutWaitingToComplete()
        {
            Task<bool> save = SaveToDiskAsync();
            if (_helper.AwaitOnSave())
            {
                save.Wait();
            }
        }
    }
}
