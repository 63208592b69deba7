using System;
using System.IO;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using DalneTor.Data;
using DalneTor.Data.Microsoft.SqliteProvider;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    /// <summary>
    /// The device's SQLite stores: one encrypted database file per role membership, kept in the
    /// app's file storage under the cache's file name.
    /// </summary>
    public class DBHelperFactoryLoader : IDBHelperFactoryLoader
    {
        /// <summary>
        /// The user name with which the database key is derived from a password hash, as
        /// SignInHelper derives it.
        /// </summary>
        private const string KeyUserName = "myusername";

        public IAMSAppDBHelperFactory Get(string fileName, DBPassword password, DbMetadata_Main metadata)
        {
            return new SqliteDBHelperFactory(GetFullPath(fileName), password, metadata.Tables);
        }

        public ICacheOpener GetCacheOpener(DbMetadata_Main metadata)
        {
            return new SqliteCacheOpener();
        }

        public IDbAccessHelper GetHelper(DbAccessSqlAdvanced dbAccess)
        {
            return new DbAccessHelper(dbAccess);
        }

        /// <summary>
        /// The database key of a password hash: PBKDF2 over the hash (see SignInHelper).
        /// </summary>
        public static DBPassword GetPassword(string passwordHash)
        {
            using (IPasswordHasher hasher = Resolver.Resolve<IPasswordHasherFactory>().CreatePbkdf2())
            {
                return new DBPassword(PasswordHasher.HashPasswordToByteArray(KeyUserName, passwordHash, hasher));
            }
        }

        private static string GetFullPath(string fileName)
        {
            return Path.Combine(Resolver.Resolve<IFPFileStorage>().GetPath(), fileName);
        }

        /// <summary>
        /// Finds which of the user's password hashes opens the database file. The first hash is
        /// the one the sign-in opens it with, so a file that a later hash opens is re-keyed to the
        /// first (as the file cache is).
        /// </summary>
        private sealed class SqliteCacheOpener : ICacheOpener
        {
            public bool CheckCacheCanBeOpened(string fileName, string[] passwordHashes)
            {
                string path = GetFullPath(fileName);
                if (!File.Exists(path))
                    return false;

                var provider = new DBProviderMicrosoftSqlite();
                for (int i = 0; i < passwordHashes.Length; i++)
                {
                    if (string.IsNullOrEmpty(passwordHashes[i]))
                        continue;
                    DBPassword password = GetPassword(passwordHashes[i]);
                    if (!CanOpen(provider, path, password))
                        continue;
                    if (i > 0 && !string.IsNullOrEmpty(passwordHashes[0]))
                        provider.ChangeDatabasePassword(path, password, GetPassword(passwordHashes[0]));
                    return true;
                }
                return false;
            }

            /// <summary>
            /// A wrong key shows when the first page is read, so the table names are read.
            /// </summary>
            private static bool CanOpen(DBProviderMicrosoftSqlite provider, string path, DBPassword password)
            {
                try
                {
                    using (var db = new DBDatabase())
                    {
                        db.OpenDB(provider, path, new[] { password }, false, true);
                        db.GetTableNames();
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
