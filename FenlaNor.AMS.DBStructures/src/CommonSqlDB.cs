/*
 * Appends an access-rule fragment to a caller's SqlBuilder. It limits rows to the current person,
 * to people in regions they can reach, or to members of their groups' descendant groups. Site
 * parameters choose which parts are added. Each membership test is checked against the row's own
 * date column.
 */
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.DBStructures
{
	public static class CommonSqlDB
	{
		/// <summary>
		/// The table and field names are inserted raw rather than through AppendName, so callers
		/// must pass names that are valid in the outer query. conditionPreFix goes before the
		/// opening bracket, so it is usually a joiner such as " AND ".
		/// </summary>
		public static void AppendSecurityJoin(DBDatabase db, SqlBuilder condition, UserContextRoleMember roleMember, SiteParametersContext store, string personFieldName, string dateFieldName, string personCheckTableName, string dateCheckTableName, string conditionPreFix)
		{
			bool append;
			bool groupCheckRequired;
			// With the region setting on, a RegionId of -1 adds nothing, so the condition is left
			// unchanged and no security limit is applied. In every other case the fragment is
			// appended. The region setting also always forces the group test.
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
				// The tests below are joined with OR inside one bracket, so a row passes if any of
				// them holds.
				condition.Append(conditionPreFix).Append(" (");
				condition.Append(personCheckTableName).Append('.').Append(personFieldName).Append('=').AppendValue(roleMember.PersonId);
				if ((store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership))
				{
					// The people allowed here are those with a role membership in any region that
					// the current region can reach, whose end date is on or after the row's date.
					int[] regionIds = AMSData.RegionManager.GetCache(db.Orm).AccessibleRegionIds(roleMember.RegionId, false, true);
					condition.Append(" OR ");
					condition.Append("(");
					condition.Append(personCheckTableName).Append('.').Append(personFieldName).Append(" IN ");
					condition.Append(" (");
					condition.Append(" SELECT ").AppendName(RoleMemberFieldIndex.fldPerson);
					condition.Append("   FROM ").AppendName("tblRoleMember");
					condition.Append("  WHERE ").AppendNameIn(RoleMemberFieldIndex.fldRegion, regionIds);
					condition.Append("    AND ").AppendName(RoleMemberFieldIndex.fldDateEnd).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append(" )");
					condition.Append(")");
				}
				if (groupCheckRequired)
				{
					// The people allowed here are those in a group that descends from a group
					// holding the current role membership. Every membership in the chain must end
					// on or after the row's date.
					condition.Append(" OR ").Append(personCheckTableName).Append('.').Append(personFieldName).Append(" IN ");
					condition.Append("(");
					condition.Append(" SELECT ").AppendName(RoleMemberFieldIndex.fldPerson);
					condition.Append("   FROM ").AppendName("tblRoleMember");
					condition.Append("  WHERE ").AppendName(RoleMemberFieldIndex.fldDateEnd).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append("    AND ").AppendName(RoleMemberFieldIndex.fldId).Append(" IN ");
					condition.Append(" (");
					condition.Append("  SELECT ").AppendName(GroupMemberFieldIndex.fldRoleMembership);
					condition.Append("    FROM ").AppendName("tblGroupMember");
					condition.Append("   WHERE ").AppendName(GroupMemberFieldIndex.fldDateEnd).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append("     AND ").AppendName(GroupMemberFieldIndex.fldGroup).Append(" IN ");
					condition.Append("  (");
					condition.Append("   SELECT ").AppendName(GroupDescendantFieldIndex.fldDescendantId);
					condition.Append("     FROM ").AppendName("tblGroupMember").Append(", ").AppendName("tblGroupDescendant");
					condition.Append("    WHERE ").AppendName(GroupMemberFieldIndex.fldGroup).Append('=').AppendName(GroupDescendantFieldIndex.fldGroupId);
					condition.Append("      AND ").AppendNameEqualsValue(GroupMemberFieldIndex.fldRoleMembership, roleMember.RoleMembershipId);
					condition.Append("      AND ").AppendName(GroupMemberFieldIndex.fldDateEnd).Append(">=").Append(dateCheckTableName).Append('.').Append(dateFieldName);
					condition.Append("  )");
					condition.Append(" )");
					condition.Append(")");
				}

				condition.Append(')');
			}
		}
	}
}
