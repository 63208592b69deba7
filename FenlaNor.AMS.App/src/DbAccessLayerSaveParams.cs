using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The Db Access layer save params.
    /// </summary>
    public class DbAccessLayerSaveParams
    {
        /// <summary>
        /// Gets or sets the db tables.
        /// </summary>
        public DbTable[] DbTables { get; set; }

        /// <summary>
        /// Gets or sets the dynamic policy.
        /// </summary>
        public DynamicPolicy DynamicPolicy { get; set; }

        /// <summary>
        /// Gets or sets the db value ranges.
        /// </summary>
        public DbValueRange[][][] DbValueRanges { get; set; }
    }
}
