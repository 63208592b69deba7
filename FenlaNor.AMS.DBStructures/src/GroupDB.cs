/*
 * Builds SQL text for the groups a role membership may select, and reads groups by id.
 * GetCommonGroupsSql packs its flags into a GetCommonGroupsParams, writes the SELECT list over
 * tblGroup and takes its WHERE text from GetCommonGroupsSqlPredicate. The predicate runs a
 * membership query of its own while it is built, so the group ids it inlines reflect the moment of
 * the call, not the moment the returned SQL runs. Inside the predicate, each id list is written as
 * invariant-culture literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Group lookups and the condition for the groups a role membership may select.
    /// </summary>
    public static class GroupDB
    {
        /// <summary>
        /// The condition is only fldGroup IN groupIds; fieldIndexes picks the columns read, and -1
        /// sets no row limit.
        /// </summary>
        public static Group[] FindAllByGroupId(IOrm orm, GroupFieldIndex[] fieldIndexes, ICollection<int> groupIds)
        {
            SqlBuilder condition = orm.CreateSqlBuilder();
            condition.AppendNameIn(GroupFieldIndex.fldGroup, groupIds);
            return GroupOrm.FindAll(orm, fieldIndexes, condition.ToString(), null, -1);
        }

        /// <summary>
        /// A full "SELECT columns FROM tblGroup WHERE ..." for the groups the role member may
        /// select, so it can feed an IN list. The flags are those of GetCommonGroupsParams.
        /// </summary>
        public static string GetCommonGroupsSql(DBDatabase db, UserContextRoleMember roleMember, SiteParametersContext store,
            CodeId_GroupType[] groupTypes, bool canCreateVisibleOnlyToMembers, bool includePastGroups, bool includeFutureGroups, bool activeOnly,
            bool groupCanSelectSensitive, bool groupCanSelectSensitiveIfGroupMember, bool groupCanSeeAllWithinRegionWithoutMembership,
            fpAlphabet alphabet, string searchText, string[] columnNames, string comparisonField, RegionCache regionCache)
        {
            // RequireMembershipToday, IncludeAncestors, IncludeDescendants and ParentIdShortList
            // are not set here, so those branches of the predicate follow whatever the object
            // starts with.
            var parameters = new GetCommonGroupsParams
            {
                GroupTypes = groupTypes,
                CanCreateVisibleOnlyToMembers = canCreateVisibleOnlyToMembers,
                IncludePastGroups = includePastGroups,
                IncludeFutureGroups = includeFutureGroups,
                ActiveOnly = activeOnly,
                GroupCanSelectSensitive = groupCanSelectSensitive,
                GroupCanSelectSensitiveIfGroupMember = groupCanSelectSensitiveIfGroupMember,
                GroupCanSeeAllWithinRegionWithoutMembership = groupCanSeeAllWithinRegionWithoutMembership,
                SearchText = searchText,
                ComparisonField = comparisonField,
            };
            SqlBuilder sql = db.CreateSqlBuilder();
            sql.Append("SELECT ");
            // A separator goes before every name but the first, so {"a", "b"} gives "a, b".
            for (int i = 0; i < columnNames.Length; i++)
            {
                if (i > 0)
                    sql.Append(", ");
                sql.AppendName(columnNames[i]);
            }
            sql.Append(" FROM ").AppendName(GroupMetadata.TableName);
            // A null tableName leaves the predicate's columns unqualified, matching the
            // single-table FROM; region and membership come from the role member.
            sql.Append(" WHERE ").Append(GetCommonGroupsSqlPredicate(db.Orm, alphabet, parameters, null, store, roleMember.RegionId, roleMember.RoleMembershipId, regionCache));
            return sql.ToString();
        }

        /// <summary>
        /// Condition on tblGroup (its columns qualified by tableName when one is given). A group
        /// is selectable when region-wide visibility covers its region, or when the membership
        /// belongs to it (or, as asked, to one of its descendants or ancestors). Group type, active,
        /// short list, name letter, search text and past/future filters are ANDed on; past and
        /// future are judged at the whole hour of site-central time.
        /// </summary>
        public static string GetCommonGroupsSqlPredicate(IOrm orm, fpAlphabet alphabet, GetCommonGroupsParams parameters, string tableName,
            SiteParametersContext store, int regionId, int roleMembershipId, RegionCache regionCache)
        {
            // Central now is UTC shifted by the site offset and cut to the hour: 14:37 UTC with
            // offset 60 gives 15:00. Both the membership-today check and the past/future filters
            // compare against it.
            DateTime utcCentral = DateTime.UtcNow.AddMinutes(store.SiteCentralTimeZoneOffsetMinutes);
            DateTime dateTimeCentralNow = new DateTime(utcCentral.Year, utcCentral.Month, utcCentral.Day, utcCentral.Hour, 0, 0);
            // Qualifies a column with tableName only when it is non-empty; a fresh builder per
            // call keeps the fragment apart from sql.
            Func<Enum, string> column = name => string.IsNullOrEmpty(tableName) ? orm.CreateSqlBuilder().AppendName(name).ToString() : orm.CreateSqlBuilder().AppendName(tableName, name).ToString();

            SqlBuilder sql = orm.CreateSqlBuilder();
            // The OR chain opens on a false term so each branch can start with OR; with no
            // region-wide visibility and no membership, the predicate matches no group.
            sql.Append("((1=2");
            if (parameters.GroupCanSeeAllWithinRegionWithoutMembership)
            {
                sql.Append(" OR (").Append(column(GroupFieldIndex.fldRegion)).Append(" IN (");
                // DefaultIfEmpty writes IN (NULL) when no region is accessible, keeping the SQL
                // valid while matching nothing.
                sql.Append(string.Join(", ", regionCache.AccessibleRegionIds(regionId, false, true)
                    .Select(id => id.ToString(System.Globalization.CultureInfo.InvariantCulture)).DefaultIfEmpty("NULL")));
                sql.Append(')');
                // On this branch, hidden-from-athletes groups need GroupCanSelectSensitive and
                // members-only groups need CanCreateVisibleOnlyToMembers.
                if (!parameters.GroupCanSelectSensitive)
                    sql.Append(" AND ").Append(column(GroupFieldIndex.fldIsVisibleToAthletes)).Append('=').AppendValue(true);
                if (!parameters.CanCreateVisibleOnlyToMembers)
                    sql.Append(" AND ").Append(column(GroupFieldIndex.fldIsVisibleOnlyToMembers)).Append('=').AppendValue(false);
                sql.Append(')');
            }

            SqlBuilder memberCondition = orm.CreateSqlBuilder();
            memberCondition.AppendNameEqualsValue(GroupMemberFieldIndex.fldRoleMembership, roleMembershipId);
            // The date window applies only without region-wide visibility; a membership counts
            // when it starts at or before central now and ends at or after it.
            if (parameters.RequireMembershipToday && !parameters.GroupCanSeeAllWithinRegionWithoutMembership)
            {
                memberCondition.Append(" AND ").AppendName(GroupMemberFieldIndex.fldDateStart).Append("<=").AppendValue(dateTimeCentralNow);
                memberCondition.Append(" AND ").AppendName(GroupMemberFieldIndex.fldDateEnd).Append(">=").AppendValue(dateTimeCentralNow);
            }
            // Only the group column is read; Distinct drops repeats when the membership has
            // several rows in one group.
            int[] memberGroupIds = GroupMemberOrm.FindAll(orm, new[] { GroupMemberFieldIndex.fldGroup }, memberCondition.ToString(), null, -1)
                .Select(x => x.GroupId).Distinct().ToArray();
            if (memberGroupIds.Length > 0)
            {
                // Ancestors or descendants are added through GroupManager only when asked for;
                // otherwise the membership groups alone are listed.
                int[] selectableGroupIds = (parameters.IncludeAncestors || parameters.IncludeDescendants)
                    ? GroupManager.AccessibleGroupIds(orm, memberGroupIds, parameters.IncludeAncestors, parameters.IncludeDescendants)
                    : memberGroupIds;
                sql.Append(" OR (").Append(column(GroupFieldIndex.fldGroup)).Append(" IN (");
                sql.Append(string.Join(", ", selectableGroupIds.Select(id => id.ToString(System.Globalization.CultureInfo.InvariantCulture)).DefaultIfEmpty("NULL")));
                sql.Append(')');
                // Either sensitivity flag lets hidden groups through here, unlike the region
                // branch, which heeds GroupCanSelectSensitive alone.
                if (!parameters.GroupCanSelectSensitive && !parameters.GroupCanSelectSensitiveIfGroupMember)
                    sql.Append(" AND ").Append(column(GroupFieldIndex.fldIsVisibleToAthletes)).Append('=').AppendValue(true);
                sql.Append(')');
            }
            // Closes the OR group, so every filter below narrows both branches.
            sql.Append(')');

            // A single -1 entry means every group type.
            if (parameters.GroupTypes != null && (parameters.GroupTypes.Length != 1 || parameters.GroupTypes[0] != CodeId_GroupType.AllCombined))
            {
                // An empty array becomes IN (NULL) and matches no group.
                sql.Append(" AND ").Append(column(GroupFieldIndex.fldGroupType)).Append(" IN (");
                sql.Append(string.Join(", ", parameters.GroupTypes.Select(x => ((int)x).ToString(System.Globalization.CultureInfo.InvariantCulture)).DefaultIfEmpty("NULL")));
                sql.Append(')');
            }
            if (parameters.ActiveOnly)
                sql.Append(" AND ").Append(column(GroupFieldIndex.fldIsActive)).Append('=').AppendValue(true);
            // Unlike the other lists, a null or empty short list adds no filter.
            if (parameters.ParentIdShortList != null && parameters.ParentIdShortList.Length != 0)
            {
                sql.Append(" AND ").Append(column(GroupFieldIndex.fldGroup)).Append(" IN (");
                sql.Append(string.Join(", ", parameters.ParentIdShortList.Select(id => id.ToString(System.Globalization.CultureInfo.InvariantCulture))));
                sql.Append(')');
            }
            // A prefix match: the enum member's name followed by %.
            if (alphabet != fpAlphabet.ALL)
                sql.Append(" AND ").Append(column(GroupFieldIndex.fldName)).Append(" LIKE ").AppendValue(alphabet.ToString() + "%");
            if (!string.IsNullOrEmpty(parameters.SearchText))
            {
                string match = "%" + parameters.SearchText + "%";
                // A ComparisonField replaces the name-or-id match and is not qualified by
                // tableName.
                if (!string.IsNullOrEmpty(parameters.ComparisonField))
                {
                    sql.Append(" AND ").AppendName(parameters.ComparisonField).Append(" LIKE ").AppendValue(match);
                }
                else
                {
                    sql.Append(" AND (").Append(column(GroupFieldIndex.fldName)).Append(" LIKE ").AppendValue(match);
                    sql.Append(" OR ").Append(column(GroupFieldIndex.fldGroup)).Append(" LIKE ").AppendValue(match).Append(')');
                }
            }
            // A group ended before central now is past, one starting after it is future; each is
            // dropped unless its flag includes it.
            if (!parameters.IncludePastGroups)
                sql.Append(" AND ").Append(column(GroupFieldIndex.fldDateEnd)).Append(">=").AppendValue(dateTimeCentralNow);
            if (!parameters.IncludeFutureGroups)
                sql.Append(" AND ").Append(column(GroupFieldIndex.fldDateStart)).Append("<=").AppendValue(dateTimeCentralNow);
            // Closes the bracket opened first, so the predicate can be ANDed into a larger WHERE.
            sql.Append(')');
            return sql.ToString();
        }
    }
}
