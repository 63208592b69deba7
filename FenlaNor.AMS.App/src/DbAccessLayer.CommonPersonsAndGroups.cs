/*
 * Builds folder lists, visible groups and filtered person lists for a role member on a site. It
 * loads folders, groups and persons through the data access layer and filters them in memory. The
 * public GetChildPersonFolders overload returns either the root folders or the result of the
 * private-parameter overload, which picks a branch from the folder type and folder id.
 * GetVisibleGroups feeds that overload by calling GetCommonGroups with a fixed parameter set.
 * GetCommonPersons narrows persons by an id set from GetCommonPersonsPersonIdSubquery, then by
 * search text and gender, then sorts them. Two small lookups fetch video quality levels and report
 * layouts by a fixed item number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Builds the folders under one node. A folderId of -1 asks for the top level of Group,
        /// Region or GroupMember folders. GroupMember with folderId FP.UnknownId lists the public
        /// person folders of the group whose id is personOrGroupId. Any other combination returns
        /// the stored folders whose parent is folderId.
        /// </summary>
        public static IList<PersonFolder> GetChildPersonFolders(IDataAccess dal, UserContext userContext, SiteParametersContext store,
        FPFolderType folderType, int folderId, int personOrGroupId, ICollection<int> groupIdRestriction, bool includeAthletesOnly, bool includePastGroups, bool includeCurrentMembersOnly)
        {
            IList<PersonFolder> personFolders = new List<PersonFolder>();

            // Every folder is loaded, and the branches below assign Name on these same instances
            // before adding them.
            PersonFolder[] folders = PersonFolderOrm.FindAll(dal.Orm);

            if (folderType == FPFolderType.Group && folderId == -1)
            {
                // An empty id array means GetVisibleGroups applies no group restriction here.
                // ToDictionary throws if two visible groups share a GroupId.
                Dictionary<int, Group> dictGroups = GetVisibleGroups(dal, userContext, store, new int[0], folderType).ToDictionary(x => x.GroupId);
                foreach (PersonFolder folder in folders)
                {
                    // Only top-level group folders whose group is visible to this user are kept.
                    // Folders for groups the user cannot see are dropped.
                    if (folder.FolderType == FPFolderType.Group && folder.ParentFolderId == FP.UnknownId)
                    {
                        Group group;
                        if (dictGroups.TryGetValue(folder.PersonOrGroupId, out group))
                        {
                            // When past groups are excluded, a group whose end date has passed is
                            // left out even though it is visible.
                            if (GetIncludeGroup(includePastGroups, group))
                            {
                                // The display name is taken from the current group record rather
                                // than from the name stored on the folder.
                                folder.Name = group.Name;
                                personFolders.Add(folder);
                            }
                        }
                    }
                }
            }
            else if (folderType == FPFolderType.Region && folderId == -1)
            {
                // Get the DataSources
                Dictionary<int, Region> dictDataSources = RegionOrm.FindAll(dal.Orm, null, null, null).ToDictionary(x => x.RegionId);

                // For each folder for a data source
                foreach (PersonFolder folder in folders)
                {
                    Region region;
                    // A region folder is kept only if it is top level and its PersonOrGroupId
                    // matches a known region id. Its name then comes from the region text.
                    if (folder.FolderType == FPFolderType.Region && folder.ParentFolderId == FP.UnknownId && dictDataSources.TryGetValue(folder.PersonOrGroupId, out region))
                    {
                        folder.Name = region.Text;
                        personFolders.Add(folder);
                    }
                }
            }
            else if (folderType == FPFolderType.GroupMember && folderId == -1)
            {
                // Unlike the Group branch, this branch honours groupIdRestriction, and it builds
                // folders in memory instead of reading stored ones.
                foreach (Group group in GetVisibleGroups(dal, userContext, store, groupIdRestriction, folderType))
                {
                    if (GetIncludeGroup(includePastGroups, group))
                    {
                        // These folders exist only in memory. They carry PersonFolderId
                        // FP.UnknownId and the group id in PersonOrGroupId. A caller that passes
                        // these values back with the GroupMember type reaches the member-listing
                        // branch below.
                        personFolders.Add(new PersonFolder
                        {
                            FolderType = FPFolderType.GroupMember,
                            ParentFolderId = -1,
                            PersonFolderId = FP.UnknownId,
                            PersonOrGroupId = group.GroupId,
                            Name = group.Name,
                        });
                    }
                }
            }
            else if (folderType == FPFolderType.GroupMember && folderId == FP.UnknownId)
            {
                // Memberships of the single group given by personOrGroupId.
                GroupMember[] groupMembers = dal.GetGroupMembers(new[] { personOrGroupId });
                if (includeCurrentMembersOnly)
                {
                    // Both bounds are exclusive. A membership that starts or ends exactly now is
                    // dropped.
                    groupMembers = groupMembers.Where(x => x.DateStartCentral < DateTime.UtcNow && x.DateEndCentral > DateTime.UtcNow).ToArray();
                }

                // Memberships are mapped to role members through RoleMembershipId, so that persons
                // can be reached through PersonId.
                RoleMember[] roleMembers = dal.GetRoleMembers(groupMembers.Select(x => x.RoleMembershipId).ToArray());
                if (includeAthletesOnly)
                {
                    // The athlete role ids from the cached role manager go into a HashSet, so each
                    // role member is checked with a single lookup.
                    HashSet<int> roleIds = new HashSet<int>(RoleManager.GetCache(dal.Orm).AthleteRoleIds());
                    roleMembers = roleMembers.Where(x => roleIds.Contains(x.RoleId)).ToArray();
                }

                Person[] persons = dal.GetPersonsByPersonIds(null, roleMembers.Select(x => x.PersonId).ToArray());
                // This is a nested scan over every folder and every person. Only top-level
                // PersonPublic folders whose PersonOrGroupId equals a listed person's id are
                // returned, and each is named "First Last".
                foreach (PersonFolder folder in folders)
                {
                    foreach (Person person in persons)
                    {
                        if (person.PersonId == folder.PersonOrGroupId && folder.ParentFolderId == FP.UnknownId && folder.FolderType == FPFolderType.PersonPublic)
                        {
                            folder.Name = person.FirstName + " " + person.LastName;
                            personFolders.Add(folder);
                        }
                    }
                }
            }
            else
            {
                // In the fallback, the folder type is not checked and names are left as stored.
                // Any folder whose ParentFolderId equals folderId is returned.
                foreach (PersonFolder folder in folders)
                {
                    if (folder.ParentFolderId == folderId)
                    {
                        personFolders.Add(folder);
                    }
                }
            }

            return personFolders;
        }

        /// <summary>
        /// Returns true whenever includePastGroups is set. Otherwise a group counts only if its end
        /// date is at or after the local DateTime.Now, so a group that ended yesterday is dropped.
        /// </summary>
        private static bool GetIncludeGroup(bool includePastGroups, Group group)
        {
            bool includeGroup = false;
            if (!includePastGroups)
            {
                if (group.DateEndCentral >= DateTime.Now)
                {
                    includeGroup = true;
                }
            }
            else
            {
                includeGroup = true;
            }

            return includeGroup;
        }

        /// <summary>
        /// Asks GetCommonGroups for active Standard groups, with descendants, without future groups
        /// and with restricted memberships included. Ancestors are added only for Group folders and
        /// only when the site flag allows it. An empty syncGroupIds keeps every result; otherwise
        /// only listed ids remain. A null syncGroupIds throws on Count.
        /// </summary>
        private static IList<Group> GetVisibleGroups(IDataAccess dal, UserContext userContext, SiteParametersContext store, ICollection<int> syncGroupIds, FPFolderType folderType)
        {
            IList<Group> groups = new List<Group>();

            Group[] commonGroups = dal.GetCommonGroups(userContext.ToRoleMember(), store, null, new GetCommonGroupsParams()
            {
                ActiveOnly = true,
                GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                GroupTypes = new[] { CodeId_GroupType.Standard },
                RequireMembershipToday = false,
                IncludeAncestors = store.SiteIncludesAncestorGroupsForFiles && folderType == FPFolderType.Group,
                IncludeDescendants = true,
                IncludeFutureGroups = false,
                IncludeRestricedMembership = true,
            });
            if (syncGroupIds.Count == 0)
            {
                // The array from GetCommonGroups is returned directly as the IList.
                groups = commonGroups;
            }
            else
            {
                groups = commonGroups.Where(x => syncGroupIds.Contains(x.GroupId)).ToList();
            }

            return groups;
        }

        /// <summary>
        /// Returns null to mean that no person-id filter is needed. That happens only for a master
        /// administrator at region -1 when no parameter narrows the result. Any other case returns
        /// the PersonIds of the matching role members, and the same person can appear more than
        /// once.
        /// </summary>
        public int[] GetCommonPersonsPersonIdSubquery(UserContextRoleMember roleMember, GetCommonRoleMembersParams parameters)
        {
            // AMSDataAccessDal wraps this layer so that the role and asset caches can be reached
            // through its Orm.
            AssetAccessCache assetAccessCache = AssetAccessManager.GetCache(new AMSDataAccessDal(this).Orm);

            int[] personIdsFromSql = null;
            // A RoleIds list counts as unrestricted when it is null or when its count equals the
            // number of roles accessible to this role. Each permission flag must also be on, and
            // every region, group and current-status filter must be off.
            if (roleMember.RoleId == (int)KnownRoleId.MasterAdministrator &&
                roleMember.RegionId == -1 &&
                (parameters.RoleIds == null ||
                parameters.RoleIds.Count == RoleManager.GetCache(new AMSDataAccessDal(this).Orm).AllAccessibleRoleIdsSelect(assetAccessCache, roleMember.RoleId, false).Length) &&
                (parameters.RegionIds == null ||
                parameters.RegionIds.Count == 0) &&
                !parameters.CurrentRoleRequired &&
                !parameters.CurrentGroupRequired &&
                !parameters.HideAthletesInNoGroups &&
                (parameters.GroupIds == null ||
                parameters.GroupIds.Count == 0) &&
                parameters.SelectPersonSeeUnassignedPersons &&
                parameters.GroupCanSeeAllWithinRegionWithoutMembership &&
                parameters.GroupCanSelectSensitive &&
                parameters.GroupCanSelectSensitiveIfGroupMember &&
                parameters.CanCreateVisibleOnlyToMembers)
            {
                // no rights that restrict which person ids can see
            }
            else
            {
                // The store used for the subquery is looked up again from the role member's region
                // and role, not passed in by the caller.
                SiteParametersContext store = SiteHelper.GetStore(roleMember.RegionId, roleMember.RoleId);
                personIdsFromSql = GetCommonRoleMembers(roleMember, store, parameters).Select(x => x.PersonId).ToArray();
            }

            return personIdsFromSql;
        }

        /// <summary>
        /// Applies, in order, the explicit id filter, the permission-based id set, the search text,
        /// the gender filter and the field-index sort. Each step works on the array left by the
        /// previous one.
        /// </summary>
        public Person[] GetCommonPersons(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonPersonsParams parameters, IEnumerable<PersonFieldIndex> orderByFieldIndexes = null)
        {
            Person[] persons = GetPersons();

            // A PersonIds list holding only -1 means all persons. For example, {-1} keeps
            // everyone, while {5, 9} keeps persons 5 and 9.
            if (parameters.PersonIds != null)
            {
                if (parameters.PersonIds.Count != 1 || parameters.PersonIds.First() != -1)
                {
                    persons = persons.Where(x => parameters.PersonIds.Contains(x.PersonId)).ToArray();
                }
            }

            // The permission flags come from the caller's store. The remaining filters are copied
            // from the person parameters.
            int[] personIds = GetCommonPersonsPersonIdSubquery(roleMember, new GetCommonRoleMembersParams
            {
                RoleIds = parameters.RoleIds,
                RegionIds = parameters.RegionIds,
                CurrentRoleRequired = parameters.CurrentRoleRequired,
                CurrentGroupRequired = parameters.CurrentGroupRequired,
                HideAthletesInNoGroups = parameters.HideAthletesInNoGroups,
                IncludeSelf = parameters.IncludeSelf,
                GroupIds = parameters.GroupIds,
                SelectPersonSeeUnassignedPersons = store.AssetId_SelectPerson_SeeUnassignedPersons,
                GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                RoleMembershipIds = null
            });
            // A null result from the subquery means no restriction. A HashSet also makes duplicate
            // ids from several role memberships harmless.
            if (personIds != null)
            {
                HashSet<int> personIdsHashSet = new HashSet<int>(personIds);
                persons = persons.Where(x => personIdsHashSet.Contains(x.PersonId)).ToArray();
            }

            if (!string.IsNullOrEmpty(parameters.SearchText))
            {
                // A person matches when any single term matches, because the results are OR-ed
                // together. For example, "ann 42" matches a person named Ann and also anyone whose
                // id contains 42. Text made only of spaces yields no terms, so every person is
                // filtered out.
                string[] strings = parameters.SearchText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                persons = persons.Where(x =>
                                        {
                                            bool searchTextResult = false;
                                            foreach (string s in strings)
                                            {
                                                // The SoundEx code is computed again for each term
                                                // and each person. It is compared only when
                                                // IncludeSoundEx is set.
                                                string soundEx = AlvoTix.SoundEx(s);
                                                if (parameters.IncludeSoundEx)
                                                {
                                                    searchTextResult |= x.SoundExFirstName == soundEx ||
                                                                        x.SoundExLastName == soundEx;
                                                }
                                                // The substring test ignores case. It covers the
                                                // names, the id digits, the link code, both emails
                                                // and skill texts 0 to 9.
                                                searchTextResult |= x.FirstName.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.LastName.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.PersonId.ToString().IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.LinkCode.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.Email.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.Email2.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(0).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(1).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(2).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(3).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(4).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(5).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(6).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(7).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(8).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                       x.GetSkillTextByIndex(9).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0;
                                            }
                                            return searchTextResult;
                                        }).ToArray();
            }

            // A single entry of DoesNotConsider or -1 means no gender filter. An empty Genders
            // array removes everyone, because Contains never matches.
            if (parameters.Genders.Length != 1 ||
                (parameters.Genders[0] != (int)CodeId_Gender.DoesNotConsider && parameters.Genders[0] != -1))
            {
                persons = persons.Where(x => parameters.Genders.Contains(x.GenderId)).ToArray();
            }

            // The sort uses the given field indexes, read from each person's RecordData.
            return persons.OrderBy(item => item.RecordData, orderByFieldIndexes, fieldIndex => (int)fieldIndex).ToArray();
        }

        /// <summary>
        /// For each group, membership in the result is the AND of: the type filter, at least one
        /// visibility path, active state, the id short list, search text, and the past and future
        /// date checks. The visibility paths are OR-ed together: region-wide visibility, membership
        /// in a related ancestor or descendant group, or direct membership.
        /// </summary>
        public Group[] GetCommonGroups(UserContextRoleMember roleMember, SiteParametersContext store, GroupFieldIndex[] fieldIndexes, GetCommonGroupsParams parameters)
        {
            AMSDataAccessDal dal = new AMSDataAccessDal(this);
            int[] accessibleRegionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(roleMember.RegionId, false, true);
            // The central time is the UTC time shifted by the site offset and truncated to the
            // hour. For example, 14:37 UTC with an offset of -300 gives 09:37, then 09:00. A group
            // ending at 09:15 therefore still counts as current.
            DateTime dateTimeCentralNow = RemoveMinutesAndSeconds(DateTime.UtcNow.AddMinutes(store.SiteCentralTimeZoneOffsetMinutes));
            // Only the memberships of this one role membership are considered, not every
            // membership of the person.
            GroupMember[] groupMembers = dal.GetGroupMembersByRoleMembershipIds(new[] { roleMember.RoleMembershipId });

            List<Group> groupsResult = new List<Group>();
            Group[] groups = dal.GetGroups(null);
            // The groups are loaded into GroupManagerDal before the AccessibleGroupIds lookups
            // below, which use the same manager.
            GroupManagerDal.LoadGroupsFromDal(groups);
            foreach (Group group in groups)
            {
                bool include = true;
                // Both a null GroupTypes and a single -1 entry leave every group type allowed.
                if (parameters.GroupTypes != null)
                {
                    // If the input parameters has only one entry which is -1 then it represents
                    // "no group type restrictions" which include ALL group types.
                    if (parameters.GroupTypes.Length != 1 ||
                        parameters.GroupTypes[0] != (CodeId_GroupType)(-1))
                    {
                        if (Array.IndexOf(parameters.GroupTypes, (CodeId_GroupType)group.GroupType) < 0)
                        {
                            include = false;
                        }
                    }
                }

                bool selectInclude = false;
                // On the region-wide path, a group in an accessible region qualifies without any
                // membership. Sensitive groups and visible-only-to-members groups can still be
                // removed when the matching right is off.
                if (parameters.GroupCanSeeAllWithinRegionWithoutMembership)
                {
                    bool selectIncludeGroupCanSee = false;
                    if (accessibleRegionIds.Contains(group.RegionId))
                    {
                        selectIncludeGroupCanSee = true;    // Group accessible in the search
                    }
                    if (!parameters.GroupCanSelectSensitive)
                    {
                        selectIncludeGroupCanSee &= group.IsVisibleToAthletes;   // The can see sensitive group rights turned off, so only include groups not visible to athletes
                    }
                    if (!parameters.CanCreateVisibleOnlyToMembers)
                    {
                        selectIncludeGroupCanSee &= !group.IsVisibleOnlyToMembers;   // The can see visible-only-to members group rights turned off, so only include groups not visible to members
                    }
                    selectInclude |= selectIncludeGroupCanSee;
                }

                // Here a group qualifies if any membership of the user falls on a group in its
                // related id list. Date and private-membership checks apply only when region-wide
                // visibility is off.
                if (parameters.IncludeAncestors || parameters.IncludeDescendants)
                {
                    if (parameters.IncludeAncestors)
                    {
                        int[] groupIdsAndAncestors = GroupManagerDal.AccessibleGroupIds(group.GroupId, false, true);
                        foreach (GroupMember groupMember in groupMembers)
                        {
                            bool selectIncludeAncestors = false;
                            if (groupIdsAndAncestors.Contains(groupMember.GroupId))
                            {
                                if (!parameters.GroupCanSeeAllWithinRegionWithoutMembership)
                                {
                                    selectIncludeAncestors = true;
                                    if (parameters.RequireMembershipToday)
                                    {
                                        selectIncludeAncestors &= groupMember.DateStartCentral <= dateTimeCentralNow && groupMember.DateEndCentral >= dateTimeCentralNow; // Only count current group memberships
                                    }
                                    if (!parameters.IncludeRestricedMembership && store.SiteSupportsCamps)
                                    {
                                        selectIncludeAncestors &= groupMember.MembershipType != (int)GroupMembershipType.Private; // Leave out groups where athlete has restricted membership
                                    }
                                }
                                else
                                {
                                    selectIncludeAncestors = true;
                                }
                            }
                            // This check runs for every membership, but it can only clear a
                            // result; it cannot set one. A group not visible to athletes is kept
                            // only if either sensitive right is on.
                            if (!parameters.GroupCanSelectSensitive && !parameters.GroupCanSelectSensitiveIfGroupMember)
                            {
                                selectIncludeAncestors &= group.IsVisibleToAthletes;   // The can see sensitive group rights turned off, so only include groups not visible to athletes
                            }
                            selectInclude |= selectIncludeAncestors;
                        }
                    }

                    if (parameters.IncludeDescendants)
                    {
                        int[] groupIdsAndDescendants = GroupManagerDal.AccessibleGroupIds(group.GroupId, true, false);
                        foreach (GroupMember groupMember in groupMembers)
                        {
                            bool selectIncludeDescendants = false;
                            if (groupIdsAndDescendants.Contains(groupMember.GroupId))
                            {
                                if (!parameters.GroupCanSeeAllWithinRegionWithoutMembership)
                                {
                                    selectIncludeDescendants = true;
                                    if (parameters.RequireMembershipToday)
                                    {
                                        selectIncludeDescendants &= groupMember.DateStartCentral <= dateTimeCentralNow && groupMember.DateEndCentral >= dateTimeCentralNow; // Only count current group memberships
                                    }
                                    if (!parameters.IncludeRestricedMembership && store.SiteSupportsCamps)
                                    {
                                        selectIncludeDescendants &= groupMember.MembershipType != (int)GroupMembershipType.Private; // Leave out groups where athlete has restricted membership
                                    }
                                }
                                else
                                {
                                    selectIncludeDescendants = true;
                                }
                            }
                            if (!parameters.GroupCanSelectSensitive && !parameters.GroupCanSelectSensitiveIfGroupMember)
                            {
                                selectIncludeDescendants &= group.IsVisibleToAthletes;   // The can see sensitive group rights turned off, so only include groups not visible to athletes
                            }
                            selectInclude |= selectIncludeDescendants;
                        }
                    }
                }
                else
                {
                    // Without ancestors or descendants, only groups the user belongs to directly
                    // qualify through membership. The checks are the same as in the branches
                    // above.
                    foreach (GroupMember groupMember in groupMembers)
                    {
                        bool selectIncludeMyGroups = false;
                        if (group.GroupId == groupMember.GroupId)
                        {
                            if (!parameters.GroupCanSeeAllWithinRegionWithoutMembership)
                            {
                                selectIncludeMyGroups = true;
                                if (parameters.RequireMembershipToday)
                                {
                                    selectIncludeMyGroups &= groupMember.DateStartCentral <= dateTimeCentralNow && groupMember.DateEndCentral >= dateTimeCentralNow; // Only count current group memberships
                                }
                                if (!parameters.IncludeRestricedMembership && store.SiteSupportsCamps)
                                {
                                    selectIncludeMyGroups &= groupMember.MembershipType != (int)GroupMembershipType.Private; // Leave out groups where athlete has restricted membership
                                }
                            }
                            else
                            {
                                selectIncludeMyGroups = true;
                            }
                        }
                        if (!parameters.GroupCanSelectSensitive && !parameters.GroupCanSelectSensitiveIfGroupMember)
                        {
                            selectIncludeMyGroups &= group.IsVisibleToAthletes;   // The can see sensitive group rights turned off, so only include groups not visible to athletes
                        }
                        selectInclude |= selectIncludeMyGroups;
                    }

                }
                // A group of a wrong type is dropped even if a visibility path allowed it.
                include &= selectInclude;

                if (parameters.ActiveOnly)
                {
                    include &= group.IsActive;
                }

                // A non-empty short list restricts the result to groups whose own GroupId appears
                // in it.
                if (parameters.ParentIdShortList.Length != 0)
                {
                    include &= parameters.ParentIdShortList.Contains(group.GroupId);
                }

                if (!string.IsNullOrEmpty(parameters.SearchText))
                {
                    // The name test is case-sensitive, unlike the person search. The id is matched
                    // as invariant-culture digits.
                    include &= group.Name.Contains(parameters.SearchText) ||
                               group.GroupId.ToString(CultureInfo.InvariantCulture).Contains(parameters.SearchText);
                }

                // Both date filters compare against the hour-truncated central time computed at
                // the top.
                if (!parameters.IncludePastGroups)
                {
                    include &= group.DateEndCentral >= dateTimeCentralNow;
                }

                if (!parameters.IncludeFutureGroups)
                {
                    include &= group.DateStartCentral <= dateTimeCentralNow;
                }

                if (include)
                {
                    groupsResult.Add(group);
                }
            }

            return groupsResult.ToArray();
        }

        /// <summary>
        /// Drops minutes, seconds and fractions and keeps Kind. For example, 09:37:52.123 becomes
        /// 09:00:00.000.
        /// </summary>
        private static DateTime RemoveMinutesAndSeconds(DateTime value)
        {
            return new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind);

        }


        #region PersonFolder

        /// <summary>
        /// Public entry point. Root folders come from GetRootFolders, and every other type goes to
        /// the overload above with its arguments reordered. Either way, the list is sorted by Name
        /// and returned as an array.
        /// </summary>
        public static IList<PersonFolder> GetChildPersonFolders(IDataAccess dal, UserContext userContext, IAMSStrings amsStrings,
            FPFolderType folderType, int folderId, int personOrGroupId,
            bool includeAthletesOnly, bool includePastGroups, bool includeCurrentMembersOnly, ICollection<int> groupIdRestrictions, SiteParametersContext store)
        {
            IList<PersonFolder> personFolders = new List<PersonFolder>();

            #region PersonFolder

            if (folderType == FPFolderType.Root)
            {
                personFolders = GetRootFolders(dal, userContext, amsStrings, store);
            }
            else
            {
                personFolders = GetChildPersonFolders(dal, userContext, store, folderType, folderId, personOrGroupId, groupIdRestrictions, includeAthletesOnly, includePastGroups, includeCurrentMembersOnly);
            }

            // Always sort folders in name order
            personFolders = personFolders.OrderBy(x => x.Name).ToList();

            return personFolders.ToArray();

            #endregion // End PersonFolder
        }

        #endregion // End PersonFolder

        #region VideoQualityLevel

        /// <summary>
        /// Looks up one item by id. VideoQualityLevel.Create builds the result, and item number 44
        /// must match the one used in GetVideoQualityLevels.
        /// </summary>
        public VideoQualityLevel FindVideoQualityLevel(int videoQualityLevelId)
        {
            return _db.FindItem<VideoQualityLevel>(44, VideoQualityLevel.Create, videoQualityLevelId);
        }

        /// <summary>
        /// Uses the same item number 44 and factory as FindVideoQualityLevel, with null passed as
        /// the last argument.
        /// </summary>
        public VideoQualityLevel[] GetVideoQualityLevels()
        {
            return _db.GetItems<VideoQualityLevel>(44, VideoQualityLevel.Create, null);
        }

        #endregion // End VideoQualityLevel

        #region ReportLayout
        /// <summary>
        /// Looks up one report layout by id. Item number 43 must match the one used in
        /// GetReportLayouts.
        /// </summary>
        public ReportLayout FindReportLayout(int reportLayoutId)
        {
            return _db.FindItem<ReportLayout>(43, ReportLayout.Create, reportLayoutId);
        }

        /// <summary>
        /// Uses the same item number 43 and factory as FindReportLayout, with null passed as the
        /// last argument.
        /// </summary>
        public ReportLayout[] GetReportLayouts()
        {
            return _db.GetItems<ReportLayout>(43, ReportLayout.Create, null);
        }

        #endregion
    }
}
