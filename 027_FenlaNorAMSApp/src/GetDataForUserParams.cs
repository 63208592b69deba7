using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// What the app asks the server's GetDataForUser for: whose data (user, role membership, the
    /// cache id and password hashes that key the answer), from which app and device, and which
    /// tables with their conditions, row limits and order.
    /// </summary>
    public class GetDataForUserParams
    {
        public int UserId { get; set; }
        public int CacheId { get; set; }
        public int RoleMembershipId { get; set; }
        public string PasswordHash { get; set; }
        public string PasswordHashOld { get; set; }
        public string AppVersion { get; set; }
        public OfflineApplicationType AppType { get; set; }
        public string Device { get; set; }
        public string OSVersion { get; set; }
        public string Condition { get; set; }
        public string[] TableNames { get; set; }
        public string[] TableConditions { get; set; }
        public int[] TableTopN { get; set; }
        public OrderByField[][] TableOrderBy { get; set; }
    }
}
