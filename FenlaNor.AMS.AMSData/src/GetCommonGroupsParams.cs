namespace FenlaNor.AMS.AMSData
{
	using FenlaNor.AMS.Metadata;

	
	/// <summary>
	/// Query options for GetCommonGroups. Unset booleans are false, so callers set each visibility
	/// flag explicitly.
	/// </summary>
	public sealed class GetCommonGroupsParams
	{
		public FenlaNor.AMS.Core.CodeId_GroupType[] GroupTypes { get; set; }
		public bool CanCreateVisibleOnlyToMembers { get; set; }
		public bool IncludePastGroups { get; set; }
		public bool IncludeFutureGroups { get; set; }
		public bool ActiveOnly { get; set; }
		
		/// <summary> <para>
		/// From site parameter browser -> Editor's picks -> Items -> Group -> SelectGroupsAllowSensitive</para>
		/// </summary>
		public bool GroupCanSelectSensitive { get; set; }

		/// <summary> <para>
		/// From site parameter browser -> Editor's picks -> Items -> Group -> SelectGroupsAllowSensitiveIfGroupMember</para>
		/// <para>
		/// SelectGroupsAllowSensitiveIfGroupMember provides control to show Sensitive|Confronting|Controversial groups if "current"
		/// user is member of group </para></summary>
		public bool GroupCanSelectSensitiveIfGroupMember { get; set; }

		/// <summary> <para>
		/// From site parameter browser -> Other parameters -> Item -> GroupCanSeeAllWithinRegionWithoutMembership</para>
		/// <para>
		/// Brings back matches either for user belonging to those groups,
		///		or users below you Region</para></summary>
		public bool GroupCanSeeAllWithinRegionWithoutMembership { get; set; }

		public string SearchText { get; set; }
		public string ComparisonField { get; set; }
		public bool RequireMembershipToday { get; set; }
		public bool IncludeRestricedMembership { get; set; }
		public bool IncludeAncestors { get; set; }
		public bool IncludeDescendants { get; set; }
		public int[] ParentIdShortList { get; set; }

		public GetCommonGroupsParams()
		{
			// Defaults to plain groups only; a null GroupTypes is passed through as-is by the
			// callers when they have no type list.
			this.GroupTypes = new FenlaNor.AMS.Core.CodeId_GroupType[]{FenlaNor.AMS.Core.CodeId_GroupType.Standard};
			this.SearchText = string.Empty;
			this.ComparisonField = string.Empty;
			// Empty, not null, defaults so the query can use these values without null checks.
			this.ParentIdShortList = new int[]{};
		}
	}
}
