namespace FenlaNor.AMS.AMSData
{
	using System.Collections.Generic;

	/// <summary>
	/// Query options for role member searches. Collections default to null and booleans to false,
	/// so each visibility flag must be copied from the site parameters by the caller.
	/// </summary>
	public sealed class GetCommonRoleMembersParams
	{
		/// <summary> <para>
		/// Represents the records where RoleMember.GroupId is in the SelectedGroupIds list (RoleMember[GroupId] context)</para>
		/// <para>
		/// Consider this fundamental parameter for role members association with groups... RoleId is no longer a clean separator that forces teams out of multi-team leagues... </para></summary>
		public ICollection<int> GroupIds { get; set; }

        /// <summary>
        /// Null when not set; there is no constructor giving defaults.
        /// </summary>
        public ICollection<int> PersonIds { get; set; }

		/// <summary> <para>
		/// Represents the records where {s}.RoleMembershipId is in the SelectedRoleMembershipIds list (RoleMembership context)</para>
		/// <para>
		/// do not return any RoleMember items if nothing selected in RoleMemberships</para>
		/// <para>
		///	ie do not fall-through to SelectRoleMember::SelectedPersonIds context </para></summary> 
		public ICollection<int> RoleMembershipIds { get; set; }
				
		/// <summary> <para>
		/// Represents the records where RoleMember.RoleId is in the SelectedRoleIds list (RoleMember[RoleId] context)</para>
		/// <para>
		/// return only exact SelectedPersonIds in combobox::_Role</para></summary>
		public ICollection<int> RoleIds { get; set; }
		
		public ICollection<int> RegionIds { get; set; }
		
		public bool CurrentRoleRequired { get; set; }
		public bool CurrentGroupRequired { get; set; }
		public bool HideAthletesInNoGroups { get; set; }
		public bool IncludeSelf { get; set; }
		public bool SelectPersonSeeUnassignedPersons { get; set; }
		public bool GroupCanSeeAllWithinRegionWithoutMembership { get; set; }
		public bool GroupCanSelectSensitive { get; set; }
		public bool GroupCanSelectSensitiveIfGroupMember { get; set; }
		public bool CanCreateVisibleOnlyToMembers { get; set; }
	}
}
