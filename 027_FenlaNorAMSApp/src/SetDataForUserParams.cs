using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// What the app sends the server's SetDataForUser: whose data, from which app and device, and
    /// the changed rows as the XML database that IDbLayerAsync.SaveAsync is given.
    /// </summary>
    public class SetDataForUserParams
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
        public string Data { get; set; }
    }
}
