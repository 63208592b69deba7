/*
 * Reads role membership records from the RoleMember table and narrows them by person, role,
 * region, membership id, group and date. The simple lookups build hash sets from their id lists
 * and hand a predicate to _db.GetItems, or look up one record with _db.FindItem.
 * FindAllByPersonRoleRegion and GetCommonRoleMembers instead load every membership and filter in
 * memory, joining in roles, group members and cached region and access data. Several methods treat
 * an empty list or a lone -1 as "no filter". GetCommonRoleMembers prepares its lookup sets and the
 * current central time once, then calls GetCommonRoleMembersPredicate for each membership.
 */
using DalneTor.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Database access layer
    /// </summary>
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Gets role members
        /// </summary>
        /// <returns></returns>
        public RoleMember[] GetRoleMembers()
        {
            // No predicate is passed, so every RoleMember row is returned. The overloads below
            // fall back to this method when their filter lists mean "no filter".
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create);
        }

        /// <summary>
        /// Applies each filter only when its argument is set. For personIds and groupIds, only the
        /// first element is checked for -1, so {-1, 5} applies no person filter at all. For roleId
        /// and regionId, -1 switches the filter off. A membership is kept only if every active
        /// filter holds.
        /// </summary>
        public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int[] personIds, int roleId, int regionId, IList<int> groupIds, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store)
        {
            // The current UTC time is shifted by the site's offset so it compares directly with
            // the Central start and end dates of each membership.
            DateTime dateTimeNowCentral = AMSData.CommonAMSHelpers.ConvertUtcToCentral(DateTime.UtcNow, store.SiteCentralTimeZoneOffsetMinutes);
            RoleMember[] roleMembers = GetRoleMembers();
            // ToDictionary throws if two roles share a RoleId, so role ids are expected to be
            // unique.
            Dictionary<int, Role> roles = GetRoles().ToDictionary(x => x.RoleId);
            HashSet<int> tempRoleMemberIds = null;
            // The set is built only under the same condition that is tested again in the loop, so
            // tempRoleMemberIds is never null where it is read.
            if (groupIds != null && groupIds.Count > 0 && groupIds[0] != -1)
            {
                //we could have multiple members from same group
                tempRoleMemberIds = new HashSet<int>(GetGroupMembers(groupIds).Select(x => x.RoleMembershipId).ToList());
            }
            List<RoleMember> sortedItems = new List<RoleMember>();
            foreach (RoleMember rm in roleMembers)
            {
                // Starts true and is ANDed with each active filter, so one failing filter excludes
                // the membership.
                bool criteria = true;

                if (personIds != null && personIds.Length > 0 && personIds[0] != -1)
                {
                    criteria &= personIds.Contains(rm.PersonId);
                }
                if (roleId != -1)
                {
                    criteria &= rm.RoleId == roleId;
                }
                if (regionId != -1)
                {
                    criteria &= rm.RegionId == regionId;
                }
                if(membershipMustBeCurrent)
                {
                    // Both bounds are inclusive: a membership that starts or ends exactly now
                    // still counts as current.
                    criteria &= (rm.DateStartCentral <= dateTimeNowCentral && rm.DateEndCentral >= dateTimeNowCentral);
                }
                if (groupIds != null && groupIds.Count > 0 && groupIds[0] != -1)
                {
                    criteria &= tempRoleMemberIds.Contains(rm.RoleMembershipId);
                }
                if (!includeOpponentsAndMedicalConsultants)
                {
                    // Role ids 64 and 32 are excluded unless the caller asks to include them.
                    criteria &= !new int[] { 64, 32 }.Contains(rm.RoleId);
                }
                if (checkRoleCanLogon)
                {
                    Role role;
                    // A membership whose role id has no Role record fails this check, just as a
                    // role that cannot log on does.
                    criteria &= roles.TryGetValue(rm.RoleId, out role) && role.CanLogOn;
                }
                if (criteria)
                {
                    sortedItems.Add(rm);
                }
            }
            return sortedItems.ToArray();
        }

        /// <summary>
        /// Gets role member array by role membership ids
        /// </summary>
        /// <param name="roleMembershipIds"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembers(ICollection<int> roleMembershipIds)
        {
            // The hash set gives constant-time lookups inside the per-row predicate. Passing a
            // null collection makes the HashSet constructor throw.
            var roleMembershipIdsHashSet = new HashSet<int>(roleMembershipIds);
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => roleMembershipIdsHashSet.Contains(item.RoleMembershipId));
        }

        public RoleMember[] FindAllByPerson(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds, bool currentOnly)
        {
            var personIdsHashSet = new HashSet<int>(personIds);
            // The predicate is built once and run by _db.GetItems for each row. It always requires
            // a person match and, when currentOnly is set, also requires today to fall within the
            // inclusive start and end dates.
            var criteria = new Predicate<RoleMember>((RoleMember x) =>
            {
                var ok = personIdsHashSet.Contains(x.PersonId);
                if (currentOnly)
                {
                    DateTime dateNowCentral = DateTime.Today;
                    ok &= x.DateEndCentral >= dateNowCentral;
                    ok &= x.DateStartCentral <= dateNowCentral;
                }
                return ok;
            });
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, criteria);
        }

        /// <summary>
        /// Gets role members by region ids
        /// </summary>
        /// <param name="regionIds"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembersByRegionIds(ICollection<int> regionIds)
        {
            var regionIdsHashSet = new HashSet<int>(regionIds);
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => regionIdsHashSet.Contains(item.RegionId));
        }

        /// <summary>
        /// Gets role member array by person ID(s) and role membership ID(s)
        /// </summary>
        /// <param name="personIds"></param>
        /// <param name="roleMembershipIds"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembersByPersonIdsRoleMembershipIds(ICollection<int> personIds, ICollection<int> roleMembershipIds)
        {
            var personIdsHashSet = new HashSet<int>(personIds);
            var roleMembershipIdsHashSet = new HashSet<int>(roleMembershipIds);
            // A row must match on both sets, so an empty list for either argument returns no rows.
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => personIdsHashSet.Contains(item.PersonId) && roleMembershipIdsHashSet.Contains(item.RoleMembershipId));
        }

        /// <summary>
        /// Gets Role Member records for the given person id.
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembers(int personId)
        {
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => item.PersonId == personId);
        }

        /// <summary>
        /// Gets Role Member records for the given person ids.
        /// </summary>
        /// <param name="personIds"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembersByPersonIds(ICollection<int> personIds)
        {
            var personIdsHashSet = new HashSet<int>(personIds);
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => personIdsHashSet.Contains(item.PersonId));
        }

        /// <summary>
        /// Finds a ROLEMEMBERSHIP record
        /// </summary>
        /// <param name="roleMembershipId"></param>
        /// <returns></returns>
        public RoleMember GetRoleMember(int roleMembershipId)
        {
            return _db.FindItem<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, roleMembershipId);
        }

        /// <summary>
        /// Gets role members by role ids
        /// </summary>
        /// <param name="roleIds"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembersByRoleIds(ICollection<int> roleIds)
        {
            // An empty roleIds means no role filter, so all memberships are returned.
            if (roleIds.Count == 0)
            {
                return GetRoleMembers();
            }
            HashSet<int> roleIdsHashSet = new HashSet<int>(roleIds);
            // Checked after building the set, so {-1} and {-1, -1} both collapse to one element
            // and return all memberships. A set such as {-1, 3} is used as a plain filter.
            if (roleIdsHashSet.Count == 1 && roleIdsHashSet.First() == -1)
            {
                return GetRoleMembers();
            }
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => roleIdsHashSet.Contains(item.RoleId));
        }

        /// <summary>
        /// Gets role members by role ids and date range
        /// </summary>
        /// <param name="roleIds"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembersByRoleIdsDates(ICollection<int> roleIds, DateTime fromDate, DateTime toDate)
        {
            HashSet<int> roleIdsHashSet = new HashSet<int>(roleIds);
            // This is an overlap test between the membership period and the requested range. For
            // example, with fromDate on day 10 and toDate on day 20, a membership for days 5 to 12
            // is kept, while one for days 21 to 30 is dropped because toDate is before its start.
            // FP.UnknownDate on either side removes that bound.
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => roleIdsHashSet.Contains(item.RoleId) &&
                (toDate == FP.UnknownDate || toDate >= item.DateStartCentral) &&
                (fromDate == FP.UnknownDate || fromDate <= item.DateEndCentral));
        }

        /// <summary>
        /// Gets role members filtered by role membership ids and role ids
        /// </summary>
        /// <param name="roleMembershipIds"></param>
        /// <param name="roleIds"></param>
        /// <returns></returns>
        public RoleMember[] GetRoleMembers(int[] roleMembershipIds, int[] roleIds)
        {
            // An empty roleIds or a lone -1 drops the role filter and filters by membership id
            // only, through the ICollection overload.
            if (roleIds.Length == 0 || (roleIds.Length == 1 && roleIds[0] == -1))
            {
                return GetRoleMembers(roleMembershipIds);
            }
            var roleMembershipIdsHashSet = new HashSet<int>(roleMembershipIds);
            var roleIdsHashSet = new HashSet<int>(roleIds);
            return _db.GetItems<RoleMember>((int)DbTable.RoleMember, RoleMember.Create, item => roleMembershipIdsHashSet.Contains(item.RoleMembershipId) && roleIdsHashSet.Contains(item.RoleId));
        }

        /// <summary>
        /// Gets a list of role members who are part of any jobs that the current user is in. The roles that can
        /// be selected by a role member are restricted by the current role member's role
        /// 
        /// Additionally, the options are restricted by the criteria provided.
        /// </summary>
        /// <param name="roleMember"></param>
        /// <param name="store"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public RoleMember[] GetCommonRoleMembers(UserContextRoleMember roleMember, SiteParametersContext store, AMSData.GetCommonRoleMembersParams parameters)
        {
            var dal = new AMSDataAccessDal(this);
            // Built from UTC plus the site offset. This value is used both to filter group members
            // and, through the predicate, to test role membership dates.
            DateTime dateTimeNowCentral = RemoveMinutesAndSeconds(DateTime.UtcNow.AddMinutes(store.SiteCentralTimeZoneOffsetMinutes));
            var roleMembers = GetRoleMembers();
            // The groups found here decide which group members, and so which memberships, can
            // match through the group path of the predicate.
            var commonGroups = GetCommonGroups(roleMember, store, null, new AMSData.GetCommonGroupsParams
            {
                GroupTypes = null,
                CanCreateVisibleOnlyToMembers = parameters.CanCreateVisibleOnlyToMembers,
                IncludePastGroups = !parameters.CurrentGroupRequired,
                IncludeFutureGroups = true,
                ActiveOnly = true,
                GroupCanSelectSensitive = parameters.GroupCanSelectSensitive,
                GroupCanSelectSensitiveIfGroupMember = parameters.GroupCanSelectSensitiveIfGroupMember,
                GroupCanSeeAllWithinRegionWithoutMembership = parameters.GroupCanSeeAllWithinRegionWithoutMembership,
                SearchText = string.Empty,
                IncludeAncestors = false,
                IncludeDescendants = true,
                IncludeRestricedMembership = false,
                RequireMembershipToday = false,
                ComparisonField = string.Empty,
                ParentIdShortList = new int[0],
            });
            var groupIds = commonGroups.Select(x => x.GroupId).ToList();
            var _groupMembers = GetGroupMembers(groupIds);
            bool groupFilterApplied = false;
            // Narrows the members to the requested groups. The flag it sets turns off the
            // unassigned-person path in the predicate.
            if (parameters.GroupIds != null && parameters.GroupIds.Count > 0)
            {
                _groupMembers = _groupMembers.Where(x => parameters.GroupIds.Contains(x.GroupId)).ToArray();
                groupFilterApplied = true;
            }
            if (parameters.CurrentGroupRequired)
            {
                // Keeps only group members whose group membership covers the current central time,
                // with both bounds inclusive.
                _groupMembers = _groupMembers.Where(x => (x.DateEndCentral >= dateTimeNowCentral && x.DateStartCentral <= dateTimeNowCentral)).ToArray();
            }
            var accessCache = AMSData.AssetAccessManager.GetCache(dal.Orm);
            // These role ids come from the role cache for the current user's role. Only those also
            // listed in parameters.RoleIds are used as opponent roles below.
            int[] accessibleOpponentRoleIds = AMSData.RoleManager.GetCache(dal.Orm).AccessibleOpponentRoleIdsSelect(accessCache, roleMember.RoleId);
            bool opponentFound = false;
            for (int i = 0; i < accessibleOpponentRoleIds.Length; i++)
            {
                if (parameters.RoleIds.Contains(accessibleOpponentRoleIds[i]))
                {
                    opponentFound = true;
                    break;
                }
            }

            // The array is sized to the requested role count, which caps how many matches can be
            // written. If no opponent role matches, it stays zero-filled, but the predicate
            // ignores it because opponentFound is false.
            int[] foundRoles = new int[parameters.RoleIds.Count];
            if (opponentFound)
            {
                var nextInx = 0;
                for (int i = 0; i < accessibleOpponentRoleIds.Length; i++)
                {
                    if (parameters.RoleIds.Contains(accessibleOpponentRoleIds[i]))
                    {
                        foundRoles[nextInx] = accessibleOpponentRoleIds[i];
                        nextInx = checked(nextInx + 1);
                    }
                }
                // When opponentFound is true at least one match was written, so the array is
                // trimmed to exactly the matched roles.
                if (nextInx > 0)
                {
                    Array.Resize(ref foundRoles, nextInx);
                }
            }
            // These are the regions reachable from the current user's region. They limit only the
            // unassigned-person path in the predicate.
            int[] myRegionIds = AMSData.RegionManager.GetCache(dal.Orm).AccessibleRegionIds(roleMember.RegionId, false, true);
            // Collects the membership ids of all remaining group members. A membership passes the
            // group path only if its id appears here.
            HashSet<int> roleMembershipIds = new HashSet<int>(_groupMembers.Select(x => x.RoleMembershipId).ToList());
            // A new hash set of found roles and regions is built for each membership before
            // calling the predicate.
            var items = roleMembers.Where(x => GetCommonRoleMembersPredicate(parameters, x, roleMembershipIds, new HashSet<int>(foundRoles), opponentFound, dateTimeNowCentral, groupFilterApplied, roleMember, new HashSet<int>(myRegionIds))).ToArray();
            return items;
        }

        /// <summary>
        /// Common filtering logic for GetCommonRoleMembers
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="roleMember"></param>
        /// <param name="roleMembershipIds"></param>
        /// <param name="foundRoles"></param>
        /// <param name="opponentFound"></param>
        /// <param name="dateTimeNowCentral"></param>
        /// <param name="groupFilterApplied"></param>
        /// <param name="userContext"></param>
        /// <param name="myRegionIds"></param>
        /// <returns></returns>
        public bool GetCommonRoleMembersPredicate(AMSData.GetCommonRoleMembersParams parameters, RoleMember roleMember, HashSet<int> roleMembershipIds, HashSet<int> foundRoles, bool opponentFound, DateTime dateTimeNowCentral, bool groupFilterApplied, UserContextRoleMember userContext, HashSet<int> myRegionIds)
        {
            // The result is (no membership-id list, or the id is in it) AND (self, group,
            // unassigned, opponent or role-64 match). Example: with IncludeSelf set, a membership
            // of the user's own person passes even when it is in no common group, as long as it is
            // not excluded by RoleMembershipIds.
            bool criteria = true;
            if (parameters.RoleMembershipIds != null)
            {
                criteria &= parameters.RoleMembershipIds.Contains(roleMember.RoleMembershipId);
            }
            bool personSelectionCriteria = false;
            if (parameters.IncludeSelf)
            {
                // Every membership of the user's own person matches.
                personSelectionCriteria = roleMember.PersonId == userContext.PersonId;
            }
            // The group path needs all three: a requested role, a requested region (when any
            // regions are given) and membership in the collected group members.
            bool groupCriteria = parameters.RoleIds.Contains(roleMember.RoleId);
            if (parameters.RegionIds.Count > 0)
            {
                groupCriteria &= parameters.RegionIds.Contains(roleMember.RegionId);
            }
            groupCriteria &= roleMembershipIds.Contains(roleMember.RoleMembershipId);
            personSelectionCriteria |= groupCriteria;
            bool finalCriteria = personSelectionCriteria;
            // Lets in memberships with no group link. This applies only when unassigned persons
            // may be shown, no explicit group filter was applied and such persons are not hidden.
            // It is still limited to requested roles, the requested regions, the user's accessible
            // regions and, if CurrentRoleRequired is set, current dates.
            if (parameters.SelectPersonSeeUnassignedPersons && !groupFilterApplied && !parameters.HideAthletesInNoGroups)
            {
                bool unassignedPersonCriteria = parameters.RoleIds.Contains(roleMember.RoleId);
                if (parameters.RegionIds.Count > 0)
                {
                    unassignedPersonCriteria &= parameters.RegionIds.Contains(roleMember.RegionId);
                }
                unassignedPersonCriteria &= myRegionIds.Contains(roleMember.RegionId);
                if (parameters.CurrentRoleRequired)
                {
                    unassignedPersonCriteria &= roleMember.DateEndCentral >= dateTimeNowCentral;
                    unassignedPersonCriteria &= roleMember.DateStartCentral <= dateTimeNowCentral;
                }
                finalCriteria |= unassignedPersonCriteria;
            }
            // Any membership in a matched opponent role passes, whatever its group or region.
            if (opponentFound && foundRoles.Count > 0)
            {
                bool opponentCriteria = foundRoles.Contains(roleMember.RoleId);
                finalCriteria |= opponentCriteria;
            }
            // When role id 64 is requested, every membership with that role passes without the
            // group or region checks.
            if (parameters.RoleIds.Contains(64))
            {
                bool roleCriteria = roleMember.RoleId == 64;
                finalCriteria |= roleCriteria;
            }
            // Applied last, so the RoleMembershipIds restriction limits every path above,
            // including the self match.
            criteria &= finalCriteria;
            return criteria;
        }
    }
}
