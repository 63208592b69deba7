using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using static DalneTor.Utilities.ExceptionUtilities;


namespace FenlaNor.AMS.DBStructures
{
	/// <summary>
	/// Adds a visibility filter limiting rows to people the role member may see.
	/// </summary>
	public static class CommonSqlDB
	{
		/// <summary>
		/// personCheckTableName and dateCheckTableName are written unquoted, so they must be
		/// aliases or tables of the outer query. Membership counts only where its end date is on or
		/// after that row's date.
		/// </summary>
		public static void AppendSecurityJoin(DBDatabase db, SqlBuilder condition, UserContextRoleMember roleMember, SiteParametersContext store, string personFieldName, string dateFieldName, string personCheckTableName, string dateCheckTableName, string conditionPreFix)
		{
			bool append;
			bool groupCheckRequired;
			// With region-wide access, a member whose RegionId is -1 gets no filter at all, so
			// every row stays visible; otherwise the group check always runs too.
			if ((store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership))
			{
				if (roleMember.RegionId == -1)
				{
					append = false;
				}
				else
				{
					append = true;
				}
				groupCheckRequired = true;
			}
			else
			{
				append = true;
				groupCheckRequired = store.AssetId_Assessments_CanViewGroupMembersAssessments;
			}
			if (append)
			{
				// conditionPreFix must supply the joining keyword, for example " AND ", since the
				// group is appended directly after the existing condition.
				condition.Append(conditionPreFix).Append(" (");
				// The member's own rows are always visible whenever a filter is added.
				condition.Append(personCheckTableName).Append('.').Append(personFieldName).Append('=').AppendValue(roleMember.PersonId);
				if ((store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership))
				{
					// People holding a role in any region accessible from the member's region are
					// visible.
					int[] regionIds = AMSData.RegionManager.GetCache(db.Orm).AccessibleRegionIds(roleMember.RegionId, false, true);
					condition.Append(" OR ");
					condition.Append("(");
					condition.Append(personCheckTableName).Append('.').Append(personFieldName).Append(" IN ");
					condition.Append(" (");
					condition.Append(" SELECT ").AppendName(RoleMemberFieldIndex.PersonId);
					condition.Append("   FROM ").AppendName("tblRoleMember");
					condition.Append("  WHERE ").AppendNameIn(RoleMemberFieldIndex.RegionId, regionIds);
					condition.Append("    AND ").AppendName(RoleMemberFieldIndex.EndDate).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append(" )");
					condition.Append(")");
				}
				// Group visibility covers members of the user's groups and of every group
				// descending from them, as listed in tblGroupDescendant.
				if (groupCheckRequired)
				{
					condition.Append(" OR ").Append(personCheckTableName).Append('.').Append(personFieldName).Append(" IN ");
					condition.Append("(");
					condition.Append(" SELECT ").AppendName(RoleMemberFieldIndex.PersonId);
					condition.Append("   FROM ").AppendName("tblRoleMember");
					condition.Append("  WHERE ").AppendName(RoleMemberFieldIndex.EndDate).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append("    AND ").AppendName(RoleMemberFieldIndex.RoleMembershipId).Append(" IN ");
					condition.Append(" (");
					condition.Append("  SELECT ").AppendName(GroupMemberFieldIndex.RoleMembershipId);
					condition.Append("    FROM ").AppendName("tblGroupMember");
					condition.Append("   WHERE ").AppendName(GroupMemberFieldIndex.EndDate).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append("     AND ").AppendName(GroupMemberFieldIndex.GroupId).Append(" IN ");
					condition.Append("  (");
					condition.Append("   SELECT ").AppendName(GroupDescendantFieldIndex.DescendantGroupId);
					condition.Append("     FROM ").AppendName("tblGroupMember").Append(", ").AppendName("tblGroupDescendant");
					condition.Append("    WHERE ").AppendName(GroupMemberFieldIndex.GroupId).Append('=').AppendName(GroupDescendantFieldIndex.AncestorGroupId);
					condition.Append("      AND ").AppendNameEqualsValue(GroupMemberFieldIndex.RoleMembershipId, roleMember.RoleMembershipId);
					condition.Append("      AND ").AppendName(GroupMemberFieldIndex.EndDate).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append("  )");
					condition.Append(" )");
					condition.Append(")");
				}

				condition.Append(')');
			}
		}
	}
}
