namespace FenlaNor.AMS.Sync
{
    /// <summary>
    /// These names are keys for values the offline client persists, so renaming one makes earlier
    /// stored values unreachable under the new name.
    /// </summary>
    public static class OfflineClientPageSettingNames
    {
        // Constants used on Offline Client to persist some values even when offline.

        // Used by ID setter, and for data isolation (to ensure that pages cannot access data from other sites).
        public const string SiteId = "SiteId"; 

        // Used for data isolation (to ensure that pages cannot access data that this client is not normally allowed to).
        public const string UserId = "User";
        /// <summary>
        /// The stored key string differs from the constant name for several entries, such as
        /// "Region" and "CurrentRole"; the string is what is persisted.
        /// </summary>
        public const string RegionId = "Region";
        public const string RoleId = "CurrentRole";
        public const string RoleMembershipId = "CurrentRoleMembership";
        public const string UserName = "UserName";

        // Used for shared login/logout detection.
        public const string PasswordHash = "PasswordHash";

        // Used for showing visual info in headers, especially when offline.
        public const string NameDescription = "NameDescription";
        public const string RoleDescription = "RoleDescription";
        public const string RegionDescription = "RegionDescription";
        /// <summary>
        /// These start and end values are kept so header details can still be shown while offline.
        /// </summary>
        public const string RoleMembershipStartDate = "RoleMembershipStartDate";
        public const string RoleMembershipEndDate = "RoleMembershipEndDate";
    }
}
