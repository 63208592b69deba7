namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Describes load/save policy for DbAccess.
    /// </summary>
    public class DynamicPolicy
    {
        /// <summary>
        /// Gets or sets an array containing the indexes of the tables required during a load/save, or null to require all tables.
        /// </summary>
        public int[] TableIndexesWhiteList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an array containing the indexes of the tables NOT required during a load/save, or null to not forbid any tables.
        /// </summary>
        public int[] TableIndexesBlackList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an array of allowed key field value ranges, or null to allow all fields
        /// </summary>
        public DbValueRange[][][] TableKeysWhiteList
        {
            // Indexed by table, then by key field, then by range, the same layout as the tableKeys
            // argument of DbUtils.WriteDatabase.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the next number base for the allowed key field values
        /// </summary>
        public int TableKeysWhiteListNextNumberBase
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an array of excluded key field value ranges, or null to exclude no fields
        /// </summary>
        public DbValueRange[][][] TableKeysBlackList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the next number base for the excluded key field values
        /// </summary>
        public int TableKeysBlackListNextNumberBase
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets update strategy for tables.
        /// </summary>
        public DbTableUpdateStrategy[] TableUpdateStrategies
        {
            get;
            set;
        }
    }
}
