using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// The app's rules for moving rows between its cache and the server. A fetch replaces the
    /// fetched tables and an upload carries the rows the sync names, as the sync asks; where a
    /// sync keeps the rows made on this device (its next-number block), those are the rows whose
    /// key was numbered here.
    /// </summary>
    public class DbAccessPolicy : IDbAccessPolicy
    {
        public void GetOverwriteCacheWithServicePolicy(ref int[] tableIndexesWhiteList, ref int[] tableIndexesBlackList, ref DbValueRange[][][] tableKeysWhiteList,
            ref int tableKeysWhiteListNextNumberBase, ref DbValueRange[][][] tableKeysBlackList, ref int tableKeysBlackListNextNumberBase, ref DbTableUpdateStrategy[] dbTableUpdateStrategy)
        {
            // The sync's own table list, keys and strategies stand; the app adds no rule of its own.
        }

        public void GetOverwriteServiceWithCachePolicy(ref int[] tableIndexesWhiteList, ref int[] tableIndexesBlackList, ref DbValueRange[][][] tableKeysWhiteList,
            ref int tableKeysWhiteListNextNumberBase, ref DbValueRange[][][] tableKeysBlackList, ref int tableKeysBlackListNextNumberBase, ref DbTableUpdateStrategy[] dbTableUpdateStrategy)
        {
            // An upload sends exactly the rows the sync lists as pending.
        }

        /// <summary>
        /// Every table of the app is keyed first by the id the app numbers itself, so that is the
        /// field a next-number block applies to; a table without a key has none.
        /// </summary>
        public int[] GetNextNumberKeyFieldIndexes(int tableIndex)
        {
            return DbMetadata.InvariantTables[tableIndex].PrimaryKey.FieldCount > 0 ? new[] { 0 } : null;
        }
    }
}
