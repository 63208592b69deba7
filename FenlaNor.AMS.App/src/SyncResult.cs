using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The outcome of one sync: the server's results, or the failure's arguments.
    /// </summary>
    public class SyncResult
    {
        public SyncResultStatus Status { get; set; }
        public DbSyncResults Results { get; set; }
        public SyncFailedEventArgs FailedArgs { get; set; }
    }
}
