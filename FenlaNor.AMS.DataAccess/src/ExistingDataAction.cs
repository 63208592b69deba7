namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Describes what to do when a destination table already contains data during a copy or update
    /// </summary>
    public enum ExistingDataAction
    {
        /// <summary>
        /// Drop all tables in destination data source.
        /// </summary>
        DropAllTables,

        /// <summary>
        /// Drop source tables in destination data source.  nb: Might fail due to primary/foreign key references.
        /// </summary>
        DropSourceTables,

        /// <summary>
        /// Delete all rows in source tables in destination data source.  nb: Requires source tables already exist in destination.
        /// </summary>
        DeleteAllRowsInSourceTables,

        /// <summary>
        /// Insert or update rows in source tables in destination data source.  nb: Requires source tables already exist in destination.
        /// </summary>
        InsertUpdateRowsInSourceTables,

        /// <summary>
        /// Ignore source tables in destination data source.
        /// </summary>
        IgnoreSourceTables
    }
}
