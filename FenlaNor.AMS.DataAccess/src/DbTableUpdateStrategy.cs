namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Describes an update strategy for a table.
    /// </summary>
    public enum DbTableUpdateStrategy
    {
        /// <summary>
        /// Replace database table contents with cache contents.
        /// </summary>
        Replace,

        /// <summary>
        /// Insert/update database table contents with cache contents.
        /// </summary>
        InsertOrUpdate
    }
}
