using DalneTor.Metadata;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The metadata of the app's main database: the tables of the local store.
    /// </summary>
    public sealed class DbMetadata_Main
    {
        public static DbMetadata_Main Instance { get; } = new DbMetadata_Main();

        private DbMetadata_Main()
        {
        }

        public RecordInvariantMetadata[] Tables => DbMetadata.InvariantTables;
    }
}
