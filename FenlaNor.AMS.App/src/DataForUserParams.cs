using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Whose data a GetDataForUser or SetDataForUser call is about (user, role membership, the
    /// cache id and password hashes that key it), and from which app and device.
    /// </summary>
    public abstract class DataForUserParams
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
    }
}
