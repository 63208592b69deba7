namespace FenlaNor.AMS.ReportEngine
{
    using System;

    /// <summary>
    /// Describes either the membership (of a group) or the roster membership (of a team) of a person.
    /// This class is designed to perform efficiently for large lists of memberships in memory.
    /// </summary>
    public sealed class ReportMembership
    {
        /// <summary>
        /// All fields are readonly and set once, so an instance never changes after construction
        /// and can be shared between report passes.
        /// </summary>
        private readonly int _roleMembershipId;
        private readonly int _personId;
        private readonly int _roleId;
        private readonly int _regionId;
        /// <summary>
        /// The start and end dates are not checked against each other; the end date is inclusive,
        /// so a one-day membership has equal dates.
        /// </summary>
        private readonly DateTime _dateStart;
        private readonly DateTime _dateEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportMembership"/> class.
        /// </summary>
        /// <param name="roleMembershipId">The membership id that uniquely identifies this membership.</param>
        /// <param name="personId">The id of the person involved in the membership.</param>
        /// <param name="roleId">The id of the role in which the person is involved. Relevant for team/roster pivots only.</param>
        /// <param name="regionId">The id of the region of the person at the time of the membership.</param>
        /// <param name="dateStart">The start date of this membership.</param>
        /// <param name="dateEnd">The end date of this membership (inclusive).</param>
        public ReportMembership(int roleMembershipId, int personId, int roleId, int regionId, DateTime dateStart, DateTime dateEnd)
        {
            _roleMembershipId = roleMembershipId;
            _personId = personId;
            // The role id only matters for team or roster pivots; group memberships may carry any
            // value here.
            _roleId = roleId;
            _regionId = regionId;
            _dateStart = dateStart;
            _dateEnd = dateEnd;
        }

        /// <summary>
        /// Gets the membership id that uniquely identifies this membership.
        /// </summary>
        public int RoleMembershipId
        {
            get
            {
                return _roleMembershipId;
            }
        }

        /// <summary>
        /// Gets the id of the person involved in the membership.
        /// </summary>
        public int PersonId
        {
            get
            {
                return _personId;
            }
        }

        /// <summary>
        /// Gets the id of the role in which the person is involved. Relevant for team/roster pivots only.
        /// </summary>
        public int RoleId
        {
            get
            {
                return _roleId;
            }
        }

        /// <summary>
        /// Gets the id of the region of the person at the time of the membership.
        /// </summary>
        public int RegionId
        {
            get
            {
                return _regionId;
            }
        }

        /// <summary>
        /// Gets the start date of this membership.
        /// </summary>
        public DateTime DateStart
        {
            get
            {
                return _dateStart;
            }
        }

        /// <summary>
        /// Gets the end date of this membership (inclusive).
        /// </summary>
        public DateTime DateEnd
        {
            get
            {
                return _dateEnd;
            }
        }
    }
}
