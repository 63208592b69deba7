/*
 * Holds, without change after construction, the arguments for opening a database through an
 * IDBProvider in one of two forms: a ready connection string, or a file name with passwords and
 * exclusive and read-only flags. Each constructor sets only its own fields.
 */
using System.Collections.Generic;

namespace DalneTor.Data
{
    public sealed class DBDatabaseOpenDBParams
    {
        private readonly IDBProvider _provider;
        private readonly string _connectionString;
        private readonly string _fileName;
        private readonly IList<DBPassword> _passwords;
        private readonly bool _asExclusive;
        private readonly bool _asReadOnly;
        /// <summary>
        /// Connection-string form: FileName and Passwords stay null and both flags stay false.
        /// </summary>
        public DBDatabaseOpenDBParams(
            IDBProvider provider,
            string connectionString)
        {
            _provider = provider;
            _connectionString = connectionString;
        }
        /// <summary>
        /// File form: ConnectionString stays null. The passwords list reference is stored as given,
        /// so the caller's later edits show through Passwords.
        /// </summary>
        public DBDatabaseOpenDBParams(
            IDBProvider provider,
            string fileName,
            IList<DBPassword> passwords,
            bool asExclusive,
            bool asReadOnly)
        {
            _provider = provider;
            _fileName = fileName;
            _passwords = passwords;
            _asExclusive = asExclusive;
            _asReadOnly = asReadOnly;
        }
        public IDBProvider Provider { get { return _provider; } }
        public string ConnectionString
        {
            get { return _connectionString; }
        }
        public string FileName { get { return _fileName; } }
        public IList<DBPassword> Passwords { get { return _passwords; } }
        public bool AsExclusive { get { return _asExclusive; } }
        public bool AsReadOnly { get { return _asReadOnly; } }
    }
}
