using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The app's side of a database helper factory. The platform's factory also implements
    /// FenlaNor.AMS.DataAccess.IDBHelperFactory, which DbAccessSqlAdvanced hands to the SQL data
    /// access.
    /// </summary>
    public interface IAMSAppDBHelperFactory
    {
        /// <summary>
        /// A data access over the database, or null when none is open; the caller disposes it.
        /// </summary>
        IAppDataAccess GetAMSDAL();

        /// <summary>
        /// Brings the database's tables up to the metadata of this app version.
        /// </summary>
        void UpdateMetadata();
    }
}
