namespace AMSApp.DataAccess
{
    /// <summary>
    /// One role membership of a user as the site's mobile authentication service returns it
    /// (JSON); the membership's dates come as year, month and day numbers.
    /// </summary>
    public class ExternalUserContext
    {
        public int User { get; set; }
        public string UserName { get; set; }
        public int Region { get; set; }
        public int Role { get; set; }
        public int RoleMembership { get; set; }

        /// <summary>
        /// The names of the role and region, which the role picker shows before anything of the
        /// site is in the local store.
        /// </summary>
        public string RoleName { get; set; }
        public string RegionName { get; set; }

        public int RoleMembershipStartDateYear { get; set; }
        public int RoleMembershipStartDateMonth { get; set; }
        public int RoleMembershipStartDateDay { get; set; }

        public int RoleMembershipEndDateYear { get; set; }
        public int RoleMembershipEndDateMonth { get; set; }
        public int RoleMembershipEndDateDay { get; set; }
    }
}
