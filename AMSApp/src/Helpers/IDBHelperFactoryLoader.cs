using AMSApp.DataAccess;
using DalneTor.Data;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The platform's SQLite store: opens the encrypted database file of a cache, checks that a
    /// cache can be opened, and gives the data layer's helper over a SQL data access.
    /// </summary>
    public interface IDBHelperFactoryLoader
    {
        IAMSAppDBHelperFactory Get(string fileName, DBPassword password, DbMetadata_Main metadata);

        ICacheOpener GetCacheOpener(DbMetadata_Main metadata);

        IDbAccessHelper GetHelper(DbAccessSqlAdvanced dbAccess);
    }
}
