namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Defines load/save policies for a data access layer.
    /// </summary>
    public interface IDbAccessPolicy
    {
        /// <summary>
        /// Gets the policy used when the cache is overwritten with data from the service.
        /// </summary>
        void GetOverwriteCacheWithServicePolicy(
            ref int[] tableIndexesWhiteList,
            ref int[] tableIndexesBlackList,
            ref DbValueRange[][][] tableKeysWhiteList,
            ref int tableKeysWhiteListNextNumberBase,
            ref DbValueRange[][][] tableKeysBlackList,
            ref int tableKeysBlackListNextNumberBase,
            ref DbTableUpdateStrategy[] dbTableUpdateStrategy);

        /// <summary>
        /// Gets the policy used when the service is overwritten with data from the cache.
        /// </summary>
        void GetOverwriteServiceWithCachePolicy(
            ref int[] tableIndexesWhiteList,
            ref int[] tableIndexesBlackList,
            ref DbValueRange[][][] tableKeysWhiteList,
            ref int tableKeysWhiteListNextNumberBase,
            ref DbValueRange[][][] tableKeysBlackList,
            ref int tableKeysBlackListNextNumberBase,
            ref DbTableUpdateStrategy[] dbTableUpdateStrategy);

        /// <summary>
        /// Gets the indexes of key fields that take next numbers in the specified table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        int[] GetNextNumberKeyFieldIndexes(int tableIndex);
    }
}
