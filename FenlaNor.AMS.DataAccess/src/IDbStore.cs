using DalneTor.Metadata;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Data store of DbAccess cache
    /// </summary>
    internal interface IDbStore
    {
        /// <summary>
        /// Gets the default indexes of fields to be selected/updated in this table.
        /// </summary>
        int[] GetFieldIndexes(int tableIndex);

        /// <summary>
        /// Gets the items for the specified table.
        /// </summary>
        /// <param name="tableIndex">index of a table</param>
        RecordData[] GetItems(int tableIndex);
    }
}
