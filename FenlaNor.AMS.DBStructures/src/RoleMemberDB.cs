/*
 * Builds SQL WHERE fragments for role-membership rows and runs them through RoleMemberOrm to load
 * RoleMember entities. Each finder has a sync and an async form, and both forms share one private
 * condition builder, so any change to a filter reaches both. Callers pass personIds, roleIds,
 * regionIds or groupIds. A group filter becomes a subquery on tblGroupMember that matches the
 * membership id. GetCommonRoleMemberSqlPredicate returns a larger nested predicate as a string. It
 * combines role, region and group visibility, the caller's own membership, unassigned persons and
 * accessible opponent roles, then applies date and person limits to the whole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class RoleMemberDB
    {
        /// <summary>
        /// Returns an empty array without touching the database when personIds is empty, because an
        /// empty IN list would not form a usable condition; a null collection throws on Count.
        /// </summary>
        public static async Task<RoleMember[]> FindAllByPersonAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds, bool currentOnly)
        {
            if (personIds.Count == 0) { return new RoleMember[0]; }
            var condition = GetFindAllByPersonSqlCondition(orm, personIds, currentOnly);
            return await RoleMemberOrm.FindAllAsync(orm, fieldIndexes, condition.ToString(), null, -1);
        }

        /// <summary>
        /// Filters on person only; when currentOnly is set, a membership counts if today lies
        /// between its start and end dates inclusive, using the local DateTime.Today rather than
        /// the site's central time.
        /// </summary>
        static SqlBuilder GetFindAllByPersonSqlCondition(IOrm orm, ICollection<int> personIds, bool currentOnly)
        {
            var sql = orm.CreateSqlBuilder();
            
            sql.AppendNameIn(RoleMemberFieldIndex.fldPerson, personIds);
            if (currentOnly)
            {
                var today = DateTime.Today;
                sql.AppendAndNameOpValue(RoleMemberFieldIndex.fldDateEnd, ">=", today);
                sql.AppendAndNameOpValue(RoleMemberFieldIndex.fldDateStart, "<=", today);
            }
            
            return sql;
        }
        
        /// <summary>
        /// Same result as FindAllByPersonAsync, loaded synchronously from the same condition
        /// builder.
        /// </summary>
        public static RoleMember[] FindAllByPerson(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds, bool currentOnly)
        {
            if (personIds.Count == 0) { return new RoleMember[0]; }
            var sql = GetFindAllByPersonSqlCondition(orm, personIds, currentOnly);
            
            return RoleMemberOrm.FindAll(orm, fieldIndexes, sql.ToString(), null, -1);
        }
        
        ///Warning: This might be used within ConstructORMCriteria. Cannot add included tables anywhere but here!
        public static string GetCommonRoleMemberSqlPredicate(DBDatabase db, UserContextRoleMember roleMember, SiteParametersContext store,
            ICollection<int> personIds, ICollection<int> roleMembershipIds, ICollection<int> roleIds, ICollection<int> regionIds,
            bool currentRoleRequired, bool currentGroupRequired, bool hideAthletesInNoGroups,
            bool includeSelf, ICollection<int> groupIds, bool selectPersonSeeUnassignedPersons,
            bool groupCanSeeAllWithinRegionWithoutMembership,
			bool groupCanSelectSensitive,
			bool groupCanSelectSensitiveIfGroupMember,
            bool canCreateVisibleOnlyToMembers,
            RegionCache regionCache, RoleCache roleCache, AssetAccessCache assetAccessCache)
        {
            // The site's central time with minutes and seconds stripped is taken once, so the
            // group and role date checks below compare against one identical instant.
            var dateTimeCentral = CommonAMSData.RemoveMinutesAndSeconds(CommonAMSHelpers.ConvertUtcToCentral(DateTime.UtcNow,
                store.SiteCentralTimeZoneOffsetMinutes));

            var sql = db.CreateSqlBuilder();
            // Outermost group; the date and person filters appended at the end are ANDed onto
            // everything inside it, including the self match and the OR branches.
            sql.Append('(');//RoleMember
            // A non-null roleMembershipIds limits the result to those ids and opens a second group
            // that is closed just before the outermost one.
            if (roleMembershipIds != null)
            {
                sql.AppendNameIn(RoleMemberFieldIndex.fldId, roleMembershipIds);
                sql.Append(" AND ");
                sql.Append('(');
            }
            // The self match is ORed in front of the role/region/group branch, so the caller's own
            // memberships pass without group visibility but still face the later date and person
            // filters.
            if (includeSelf)
            {
                sql.AppendNameEqualsValue(RoleMemberFieldIndex.fldPerson, roleMember.PersonId);
                sql.Append(" OR ");
            }
            sql.Append('(');//RoleMember
            // roleIds is dereferenced here and in the opponent checks below, so it must not be
            // null.
            sql.AppendNameIn(RoleMemberFieldIndex.fldRole, roleIds);
            if (regionIds != null && regionIds.Count > 0)
            {
                sql.Append(" AND ");
                sql.AppendNameIn(RoleMemberFieldIndex.fldRegion, regionIds);
            }
            //RoleMember ends here
            sql.Append(" AND ");
            // This compares the membership id against the group member RoleMembership column. The same
            // pairing is used in FindAllByPersonRoleRegionSqlCondition.
            sql.Append('(').AppendName(RoleMemberFieldIndex.fldId).Append(" IN ");//PICS
            sql.Append('(');
            
            sql.Append("SELECT ").AppendName(GroupMemberFieldIndex.fldRoleMembership);
            sql.Append("  FROM ").AppendName("tblGroupMember");
            sql.Append(" WHERE ").AppendName(GroupMemberFieldIndex.fldGroup).Append(" IN (");
            // The visible-groups SQL is inlined into the IN list; its fourth flag is the inverse
            // of currentGroupRequired.
            sql.Append(GroupDB.GetCommonGroupsSql(db, roleMember, store, null, canCreateVisibleOnlyToMembers, currentGroupRequired == false, true, true, 
                groupCanSelectSensitive, groupCanSelectSensitiveIfGroupMember, groupCanSeeAllWithinRegionWithoutMembership, fpAlphabet.ALL, "", new[] { GroupFieldIndex.fldGroup.ToString() }, "", regionCache));
            var includeGroupFilter = false;
            // The group filter is appended inside the parenthesis opened for the group list, so it
            // is combined with the text returned by GetCommonGroupsSql. Setting includeGroupFilter
            // also turns off the unassigned-persons branch below.
            if (groupIds != null && groupIds.Count > 0)
            {
                sql.Append(" AND ").AppendNameIn(GroupMemberFieldIndex.fldGroup, groupIds);
                includeGroupFilter = true;
            }
            sql.Append(')');
            
            // These group-member date checks sit inside the subquery's WHERE, so they limit which
            // group memberships count, not the role membership itself.
            if (currentGroupRequired)
            {
                sql.Append(" AND ").AppendName(GroupMemberFieldIndex.fldDateEnd).Append(">=").AppendValue(dateTimeCentral);
                sql.Append(" AND ").AppendName(GroupMemberFieldIndex.fldDateStart).Append("<=").AppendValue(dateTimeCentral);
            }
            // The three closings end the subquery, the "Id IN" group and the role/region/group
            // branch, in that order.
            sql.Append(')');//query ends
            sql.Append(')');//PICS
            sql.Append(')');//RoleMember ends
            // This branch runs only when unassigned persons may be selected, no explicit group
            // filter was given, and athletes in no groups are not hidden. It adds memberships with
            // the requested roles in regions accessible from the caller's region, with no
            // group-membership test.
            if (selectPersonSeeUnassignedPersons && (includeGroupFilter == false) && !hideAthletesInNoGroups)
            {
                //OR union to select values in regions not accessible / in no groups
                int[] requestorRegionIds = regionCache.AccessibleRegionIds(roleMember.RegionId, false, true);
                sql.Append(" OR (");//RoleMember
                sql.AppendNameIn(RoleMemberFieldIndex.fldRole, roleIds);
                if (regionIds != null && regionIds.Count > 0)
                {
                    sql.Append(" AND ").AppendNameIn(RoleMemberFieldIndex.fldRegion, regionIds);
                }
                sql.Append("   AND ").AppendNameIn(RoleMemberFieldIndex.fldRegion, requestorRegionIds);
                sql.Append(')');//RoleMember
            }
            //START: Adding opponents into picking list for reports (hideOpponents flag should control this from reports side.
            int[] aaiOpponentRoles = roleCache.AccessibleOpponentRoleIdsSelect(assetAccessCache, roleMember.RoleId);
            bool addOpponents = false;
            for (int i = 0; i < aaiOpponentRoles.Length; ++i)
            {
                if (roleIds.Contains(aaiOpponentRoles[i]))
                {
                    addOpponents = true;
                    break;
                }
            }
            if (addOpponents)
            {
                // The buffer is sized to roleIds.Count and then trimmed to the number of matches
                // with Array.Resize, so the IN list holds only matched ids.
                var addOpponentsList = new int[roleIds.Count];
                var len = 0;
                for (int i = 0; i < aaiOpponentRoles.Length; ++i)
                {
                    if (roleIds.Contains(aaiOpponentRoles[i]))
                    {
                        addOpponentsList[len] = aaiOpponentRoles[i];
                        ++len;
                    }
                }
                if (len > 0)
                {
                    Array.Resize(ref addOpponentsList, len);
                    sql.Append(" OR ").AppendNameIn(RoleMemberFieldIndex.fldRole, addOpponentsList);
                }
            }
            //END: Adding opponents into picking list for reports (hideOpponents flag should control this from reports side.
            if (roleMembershipIds != null)
            {
                sql.Append(')');//Superset of RoleMember
            }
            sql.Append(')');//RoleMember
            // Applied outside the outermost group, so every branch above, including the self match
            // and the opponent roles, must be current on the central-time instant.
            if (currentRoleRequired)
            {
                sql.Append(" AND ").AppendName(RoleMemberFieldIndex.fldDateEnd).Append(">=").AppendValue(dateTimeCentral);
                sql.Append(" AND ").AppendName(RoleMemberFieldIndex.fldDateStart).Append("<=").AppendValue(dateTimeCentral);
            }
            //RoleMember ends here
            if (personIds != null)
            {
                sql.Append(" AND ");
                sql.AppendNameIn(RoleMemberFieldIndex.fldPerson, personIds);
            }
            return sql.ToString();
        }

        /// <summary>
        /// Zero ids return an empty array with no query. One id uses a primary-key Find and yields
        /// a one-element array or an empty array. Two or more ids use a single IN query.
        /// </summary>
        public static RoleMember[] FindAllByRoleMembershipIds(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, ICollection<int> roleMembershipIds)
        {
            if (roleMembershipIds.Count == 0) { return new RoleMember[0]; }
            if (roleMembershipIds.Count == 1)
            {
                RoleMember entity = new RoleMember();
                if (RoleMemberOrm.Find(entity, orm, roleMembershipIds.First(), false, fieldIndexes))
                {
                    return new RoleMember[] { entity };
                }
                return new RoleMember[0];
            }
            var condition = FindAllByRoleMembershipIdsSqlCondition(orm, roleMembershipIds);
            var result = RoleMemberOrm.FindAll(orm, fieldIndexes, condition, null, -1);
            return result;
        }
        
        /// <summary>
        /// Async twin of FindAllByRoleMembershipIds with the same empty, single and multiple id
        /// cases.
        /// </summary>
        public static async Task<RoleMember[]> FindAllByRoleMembershipIdsAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, ICollection<int> roleMembershipIds)
        {
            if (roleMembershipIds.Count == 0) { return new RoleMember[0]; }
            if (roleMembershipIds.Count == 1)
            {
                RoleMember entity = new RoleMember();
                if (await RoleMemberOrm.FindAsync(entity, orm, roleMembershipIds.First(), false, fieldIndexes))
                {
                    return new RoleMember[] { entity };
                }
                return new RoleMember[0];
            }
            var condition = FindAllByRoleMembershipIdsSqlCondition(orm, roleMembershipIds);
            var result = await RoleMemberOrm.FindAllAsync(orm, fieldIndexes, condition, null, -1);
            return result;
        }
        
        
        static string FindAllByRoleMembershipIdsSqlCondition(IOrm orm, ICollection<int> roleMembershipIds)
        {
            var sql = orm.CreateSqlBuilder();
            sql.AppendNameIn(RoleMemberFieldIndex.fldId, roleMembershipIds);
            return sql.ToString();
        }

        /// <summary>
        /// Builds the inclusive window start &lt;= now &lt;= end from the site's central time.
        /// Unlike the predicate above, it keeps minutes and seconds.
        /// </summary>
        public static string GetCurrentMembershipSqlCondition(IOrm orm, SiteParametersContext store)
        {
            DateTime dateTimeCentral = CommonAMSHelpers.ConvertUtcToCentral(DateTime.UtcNow, store.SiteCentralTimeZoneOffsetMinutes);
            var sql = orm.CreateSqlBuilder();
            sql.AppendName(RoleMemberFieldIndex.fldDateStart).Append("<=").AppendValue(dateTimeCentral);
            sql.Append(" AND ");
            sql.AppendName(RoleMemberFieldIndex.fldDateEnd).Append(">=").AppendValue(dateTimeCentral);
            return sql.ToString();
        }

        public static RoleMember[] FindAllByPersonRoleRegion(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return FindAllByPersonRoleRegion(orm, fieldIndexes, new[] { personId }, roleId, regionId, groupId, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store);
        }

        /// <summary>
        /// Defaults to memberships of any date, includes role 32, and skips the logon check.
        /// </summary>
        public static RoleMember[] FindAllByPersonRoleRegion(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, SiteParametersContext store)
        {
            return FindAllByPersonRoleRegion(orm, fieldIndexes, new[] { personId }, roleId, regionId, groupId, false, true, false, store);
        }

        public static RoleMember[] FindAllByPersonRoleRegion(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, IList<int> personIds, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return FindAllByPersonRoleRegion(orm, fieldIndexes, personIds, roleId, regionId, new[] { groupId }, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store);
        }

        public static RoleMember[] FindAllByPersonRoleRegion(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, IList<int> personIds, int roleId, int regionId, IList<int> groupIds,
            bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return FindAllByPersonRoleRegion(orm, fieldIndexes, personIds, new[] { roleId }, new[] { regionId }, groupIds, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store);
        }

        /// <summary>
        /// The most general overload, which every other sync overload funnels into. Each list is
        /// wrapped from the scalar arguments by the shorter overloads.
        /// </summary>
        public static RoleMember[] FindAllByPersonRoleRegion(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, IList<int> personIds, IList<int> roleIds, IList<int> regionIds, IList<int> groupIds,
            bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return RoleMemberOrm.FindAll(orm, fieldIndexes, FindAllByPersonRoleRegionSqlCondition(orm, personIds, roleIds, regionIds, groupIds, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store), null, -1);
        }
        
        public static async Task<RoleMember[]> FindAllByPersonRoleRegionAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return await FindAllByPersonRoleRegionAsync(orm, fieldIndexes, new[] { personId }, roleId, regionId, groupId, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store);
        }

        /// <summary>
        /// Uses the same defaults as its sync counterpart: any date, role 32 included, no logon
        /// check.
        /// </summary>
        public static async Task<RoleMember[]> FindAllByPersonRoleRegionAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, SiteParametersContext store)
        {
            return await FindAllByPersonRoleRegionAsync(orm, fieldIndexes, new[] { personId }, roleId, regionId, groupId, false, true, false, store);
        }

        public static async Task<RoleMember[]> FindAllByPersonRoleRegionAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, IList<int> personIds, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return await FindAllByPersonRoleRegionAsync(orm, fieldIndexes, personIds, roleId, regionId, new[] { groupId }, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store);
        }

        public static async Task<RoleMember[]> FindAllByPersonRoleRegionAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, IList<int> personIds, int roleId, int regionId, IList<int> groupIds,
            bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return await FindAllByPersonRoleRegionAsync(orm, fieldIndexes, personIds, new[] { roleId }, new[] { regionId }, groupIds, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store);
        }

        public static async Task<RoleMember[]> FindAllByPersonRoleRegionAsync(IOrm orm, RoleMemberFieldIndex[] fieldIndexes, IList<int> personIds, IList<int> roleIds, IList<int> regionIds, IList<int> groupIds,
            bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            return await RoleMemberOrm.FindAllAsync(orm, fieldIndexes, FindAllByPersonRoleRegionSqlCondition(orm, personIds, roleIds, regionIds, groupIds, membershipMustBeCurrent, includeOpponents, checkRoleCanLogon, store), null, -1);
        }

        /// <summary>
        /// Each filter is skipped when its list is null or empty, or when its first element is -1,
        /// which therefore acts as "any". Only the first element is checked for -1.
        /// </summary>
        static string FindAllByPersonRoleRegionSqlCondition(IOrm orm, IList<int> personIds, IList<int> roleIds, IList<int> regionIds, IList<int> groupIds,
            bool membershipMustBeCurrent, bool includeOpponents, bool checkRoleCanLogon, SiteParametersContext store)
        {
            var sql = orm.CreateSqlBuilder();
            // The variable and stays empty until a clause is written, so the first clause has no
            // leading AND. Example: personIds [-1], roleIds [4], regionIds [-1], groupIds [-1],
            // includeOpponents true and no other flags yield just "Role IN (4)".
            string and = "";
            //No need to include PermHolder. If Person Id matches valid, the person will also match valid PermHolderId
            //This is because of primary key and FK relationship
            if (personIds != null && personIds.Count > 0 && personIds[0] != -1)
            {
                sql.Append(and).AppendNameIn(RoleMemberFieldIndex.fldPerson, personIds);
                and = " AND ";
            }
            if (roleIds != null && roleIds.Count > 0 && roleIds[0] != -1)
            {
                sql.Append(and).AppendNameIn(RoleMemberFieldIndex.fldRole, roleIds);
                and = " AND ";
            }
            if (regionIds != null && regionIds.Count > 0 && regionIds[0] != -1)
            {
                sql.Append(and).AppendNameIn(RoleMemberFieldIndex.fldRegion, regionIds);
                and = " AND ";
            }
            if (membershipMustBeCurrent)
            {
                string mbrCond = RoleMemberDB.GetCurrentMembershipSqlCondition(orm, store);
                if (!string.IsNullOrEmpty(mbrCond))
                {
                    sql.Append(and).Append('(').Append(mbrCond).Append(')');
                    and = " AND ";
                }
            }
            // Keeps memberships that appear in tblGroupMember for any of the given groups, with no
            // date check on the group membership.
            if (groupIds != null && groupIds.Count > 0 && groupIds[0] != -1)
            {
                sql.Append(and).AppendName(RoleMemberFieldIndex.fldId).Append(" IN ");
                sql.Append('(');
                sql.Append(" SELECT ").AppendName(GroupMemberFieldIndex.fldRoleMembership);
                sql.Append("   FROM ").AppendName("tblGroupMember");
                sql.Append("  WHERE ").AppendNameIn(GroupMemberFieldIndex.fldGroup, groupIds);
                sql.Append(')');
                and = " AND ";
            }
            // When opponents are not wanted, role id 32 is excluded outright.
            if (!includeOpponents)
            {
                sql.Append(and).AppendNameNotIn(RoleMemberFieldIndex.fldRole, new[] { 32 });
                and = " AND ";
            }
            // Limits results to roles whose tblRole row has CanLogOn set to true.
            if (checkRoleCanLogon)
            {
                sql.Append(and).AppendName(RoleMemberFieldIndex.fldRole).Append(" IN ");
                sql.Append('(');
                sql.Append(" SELECT ").AppendName(RoleFieldIndex.fldRole);
                sql.Append("   FROM ").AppendName("tblRole");
                sql.Append("  WHERE ").AppendNameEqualsValue(RoleFieldIndex.fldCanLogOn, true);
                sql.Append(')');
                and = " AND ";
            }
            return sql.ToString();
        }
    }
    
}
