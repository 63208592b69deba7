/*
 * Partial piece of the data access layer holding ID-range and offline numbering constants, a
 * disposed flag guarded by the shared lockThis object, a static cache-existence check, and a
 * lookup that maps a record's pre-sync ID to its post-sync ID using sync results.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Playlist;
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
namespace FenlaNor.AMS.App
{
    /// <summary>
    /// This is the main class, that holds the references to the database access 
    /// objects <see cref="BaseDbAccess"/>.
    /// </summary>
    public sealed partial class DbAccessLayer
    {
        public const int OfflineNextNumberBase = 20;

        private const int _offlineNextNumberMultiplier = 100000;

        private const int _minIDValue = 2000000;

        private const int _maxIDValue = 2099999;

        private bool _isDisposed;

        private FenlaNor.AMS.DataAccess.IDbAccess _db;

        public static int GetMaxIdValue()
        {
            return _maxIDValue;
        }

        public bool GetDALIsDisposed()
        {
            // Reads and writes of the flag both lock lockThis, so threads see a consistent value.
            lock (this.lockThis)
            {
                return _isDisposed;
            }

        }

        public void SetDALIsDisposed(bool val)
        {
            lock (this.lockThis)
            {
                _isDisposed = val;
            }
        }


        public static bool CheckCacheExists(
            IFPFileStorage store, string fileName, IFilenameResolver filenameResolver)
        {
            // DbCacheIO wraps the store, file name and resolver in the form
            // DbAccess.CheckCacheExists accepts.
            return FenlaNor.AMS.DataAccess.DbAccess.CheckCacheExists(
                new DbCacheIO(store, fileName, filenameResolver) );
        }

        public static int GetNewId(FenlaNor.AMS.DataAccess.DbSyncResults results, string tableName, int oldId, Func<RecordData, int> getId)
        {
            // Stays FP.UnknownId if the table is absent or no succeeded row has a matching old ID.
            int id = FP.UnknownId;
            // Only the first table whose name matches exactly with a case-sensitive comparison is
            // searched.
            var table = results.Tables.Where(x => x.TableName == tableName).FirstOrDefault();
            if (table != null)
            {
                foreach (var dataRow in table.SucceededRows)
                {
                    // The first match wins; for example, a row with old ID 5 and new ID 2000012
                    // makes a call with oldId 5 return 2000012.
                    if (getId(dataRow.OldData) == oldId)
                    {
                        id = getId(dataRow.NewData);
                        break;
                    }
                }
            }
            return id;
        }

    }
}
