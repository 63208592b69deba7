/*
 * Holds the filter settings for person and assessment lists, along with the static routines that
 * apply them. Options come from the constructor defaults, from a layout or from calendar
 * preferences. Callers pass them, with the allowed group and role ids and a PersonInfoCache, to
 * FilterPersonListItem. That method checks, in order, the group selection, role and show mode,
 * current membership, membership at all, and search text, and it stops at the first check that
 * fails. FilterAssessmentItem and GetFilteredPersonItems apply the same per-person check to
 * assessment entities and to person lists. An id of -1 means no filter on that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Mutable settings bag; each id property uses -1 for "do not filter on this", which the static
    /// filters test for explicitly.
    /// </summary>
    public sealed class PersonFilterOptions
    {
        /// <summary>
        /// By default it shows athletes who currently belong to a group, with no group, role,
        /// creator or layout restriction and no search text.
        /// </summary>
        public PersonFilterOptions()
        {
            LayoutId = -1;
            CurrentGroupMembersOnly = true;
            IncludeUsersInNoGroups = false;
            SearchText = string.Empty;
            GroupId = -1;
            RoleId = -1;
            CreatorId = -1;
            ShowMode = AssessmentDefaultShowMode.Athletes;
        }

        public bool CurrentGroupMembersOnly { get; set; }

        public bool IncludeUsersInNoGroups { get; set; }

        public string SearchText { get; set; }

        public int GroupId { get; set; }

        public AssessmentDefaultShowMode ShowMode { get; set; }

        public int RoleId { get; set; }

        public int CreatorId { get; set; }

        public int LayoutId { get; set; }

        public DateTime FromDate { get; set; } = FP.UnknownDate;

        public DateTime ToDate { get; set; } = FP.UnknownDate;

        /// <summary>
        /// Values are the CodeId_YesNo codes, so a selected value can be cast back and passed to
        /// YesNoToBool.
        /// </summary>
        public static IList<ListControlValue> GetYesNoListItems(IAMSStrings amsStrings)
        {
            return new List<ListControlValue>
            {
                new ListControlValue { Text = amsStrings.Yes, Value = (int)CodeId_YesNo.Yes },
                new ListControlValue { Text = amsStrings.No, Value = (int)CodeId_YesNo.No },
            };
        }

        /// <summary>
        /// Only Yes maps to true; No and any other code give false.
        /// </summary>
        public static bool YesNoToBool(CodeId_YesNo value)
        {
            return value == CodeId_YesNo.Yes;
        }

        /// <summary>
        /// Builds one item per mode, in the order given, carrying the mode's integer value so a
        /// selection casts back to AssessmentDefaultShowMode.
        /// </summary>
        public static IList<ListControlValue> GetShowModeItems(SiteParametersContext store, IAMSStrings amsStrings, IList<AssessmentDefaultShowMode> showModes)
        {
            List<ListControlValue> items = new List<ListControlValue>();
            foreach (AssessmentDefaultShowMode mode in showModes)
            {
                items.Add(new ListControlValue(GetShowModeText(store, amsStrings, mode), (int)mode));
            }
            return items;
        }

        /// <summary>
        /// Combined modes join the site's plural athlete label and a localized word with a fixed "
        /// and ", e.g. AthletesLiteral "Players" with Staff "Staff" gives "Players and Staff".
        /// </summary>
        public static string GetShowModeText(SiteParametersContext store, IAMSStrings amsStrings, AssessmentDefaultShowMode showMode)
        {
            string result = string.Empty;
            switch (showMode)
            {
                case AssessmentDefaultShowMode.All:
                    result = amsStrings.All;
                    break;
                case AssessmentDefaultShowMode.BothAthletesAndStaff:
                    result = store.AthletesLiteral + " and " + amsStrings.Staff;
                    break;
                case AssessmentDefaultShowMode.Athletes:
                    result = store.AthletesLiteral;
                    break;
                case AssessmentDefaultShowMode.Staff:
                    result = amsStrings.Staff;
                    break;
                case AssessmentDefaultShowMode.Opponents:
                    result = amsStrings.Opponents;
                    break;
                case AssessmentDefaultShowMode.BothAthletesAndOpponents:
                    result = store.AthletesLiteral + " and " + amsStrings.Opponents;
                    break;
                // Unlisted modes show the singular athlete label.
                default:
                    result = store.AthleteLiteral;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Each filter id of -1 is skipped; otherwise the assessment must match it exactly, and
        /// with both set, both must match.
        /// </summary>
        public static bool FilterAssessmentListItem(Assessment assessment, int filterCreatorId, int filterLayoutId)
        {
            bool result = true;
            if (filterCreatorId != -1 && filterCreatorId != assessment.CreatorId)
                result = false;
            if (filterLayoutId != -1 && filterLayoutId != assessment.AssessmentLayoutId)
                result = false;
            return result;
        }

        /// <summary>
        /// KnownRoleType.Unknown selects every role. A null allowedPersonIds means no restriction,
        /// while an empty list removes every member. A person holding several matching roles
        /// contributes one id per role membership to the list passed to GetPersonsByPersonIds.
        /// </summary>
        public static IList<Person> GetPersonsByRoleType(IDataAccess dal, KnownRoleType roleType, IList<int> allowedPersonIds)
        {
            Role[] allRoles = RoleOrm.FindAll(dal.Orm);

            IList<Role> roles;
            if (roleType == KnownRoleType.Unknown)
            {
                roles = allRoles;
            }
            else
            {
                roles = new List<Role>();
                foreach (Role role in allRoles)
                {
                    if (role.RoleType == roleType)
                        roles.Add(role);
                }
            }

            RoleMember[] roleMembers = dal.GetRoleMembersByRoleIds(roles.Select(x => x.RoleId).ToArray());
            if (allowedPersonIds != null)
            {
                roleMembers = roleMembers.Where(x => allowedPersonIds.Contains(x.PersonId)).ToArray();
            }

            int[] personIds = roleMembers.Select(x => x.PersonId).ToArray();
            return dal.GetPersonsByPersonIds(null, personIds).ToList();
        }

        /// <summary>
        /// True only for the signed-in user, and then only if the show mode is All or one of the
        /// user's roles has a type that RoleManager maps to the mode; any other person gives false.
        /// The other filters use it as an alternative to holding an allowed role.
        /// </summary>
        public static bool Include(UserContext userContext, int personId, PersonFilterOptions options, Dictionary<int, Role> personRoles)
        {
            bool result = false;
            if (personId == userContext.User)
            {
                if (options.ShowMode == AssessmentDefaultShowMode.All)
                {
                    result = true;
                }
                else
                {
                    KnownRoleType[] roleTypes = RoleManager.GetKnownRoleTypesFromShowMode(options.ShowMode);

                    if (personRoles.Any(x => roleTypes.Contains(x.Value.RoleType)))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// filterGroupIds and filterRoleIds are the groups and roles the caller allows,
        /// options.RoleId and SearchText narrow further, and text is the string matched against the
        /// search words.
        /// </summary>
        public static bool FilterPersonListItem(UserContext userContext, PersonFilterOptions options, int personId, string text, IList<int> filterGroupIds, HashSet<int> filterRoleIds, PersonInfoCache personInfo)
        {
            int filterRoleId = options.RoleId;
            bool filterCurrentGroupMembersOnly = options.CurrentGroupMembersOnly;
            bool filterIncludeUsersInNoGroups = options.IncludeUsersInNoGroups;
            string searchText = options.SearchText;

            bool result = true;

            // A selected role outside the allowed set is ignored, as if no role were selected,
            // rather than rejecting everyone.
            if (!filterRoleIds.Contains(filterRoleId))
                filterRoleId = -1;

            Dictionary<int, Group> personGroups = personInfo.GetGroups(personId);
            Dictionary<int, List<GroupMember>> personGidToGroupMemberships = personInfo.GetGroupIdToGroupMembers(personId);
            List<RoleMember> personRoleMembers = personInfo.GetRoleMembersForPerson(personId).Values.ToList();
            HashSet<int> personRoleIds = personInfo.GetRoleIds(personId);
            Dictionary<int, Role> personRoles = personInfo.GetRoles(personId);

            // First gate: when specific groups are selected, the person must belong to one of them
            // through a qualifying role.
            result = FilterPersonByGroupSelection(userContext, personId, filterRoleId, filterGroupIds, filterRoleIds, personGroups, personGidToGroupMemberships,
            personRoleMembers, personRoles, options);

            if (result)
            {
                // Narrows the person's group memberships so that the later current-member and
                // no-group checks count only memberships in the selected groups held through an
                // allowed role, or through any role when Include holds for the person.
                List<GroupMember> personGroupMemberships = GetGroupMemberships(filterGroupIds, personGidToGroupMemberships);

                HashSet<int> personsFilterRoleIds = new HashSet<int>(personRoleIds.Where(x => filterRoleIds.Contains(x)).ToList());
                // x.PersonId is this person, so when Include holds every role membership is kept.
                List<RoleMember> roleMemberships = personRoleMembers.Where(x => (personsFilterRoleIds.Contains(x.RoleId) || Include(userContext, x.PersonId, options, personRoles))).ToList();
                HashSet<int> roleMembershipIds = new HashSet<int>(roleMemberships.Select(x => x.RoleMembershipId).ToList());
                personGroupMemberships = personGroupMemberships.Where(x => roleMembershipIds.Contains(x.RoleMembershipId)).ToList();
                bool calculatedResult = false;
                // The person qualifies by being the signed-in user matched by the show mode, by
                // holding an allowed role, or because the show mode is All.
                if (Include(userContext, personId, options, personRoles))
                {
                    calculatedResult = true;
                }
                else if (personsFilterRoleIds.Count > 0 || options.ShowMode == AssessmentDefaultShowMode.All)
                {
                    calculatedResult = true;
                }

                if (calculatedResult)
                {
                    // With no single role selected, a person without any allowed role survives
                    // only when no roles are allowed at all and the person is the signed-in user.
                    if (filterRoleId == -1)
                    {
                        if (!personRoleIds.Any(x => filterRoleIds.Contains(x)))
                        {
                            if (filterRoleIds.Count > 0 || personId != userContext.User)
                                result = false;
                        }
                    }
                    else
                    {
                        // With a role selected, only memberships of that role are kept, so a
                        // person in the group under a different role does not count as a current
                        // member.
                        roleMemberships = roleMemberships.Where(x => x.RoleId == filterRoleId).ToList();
                        HashSet<int> roleMembershipdIds = new HashSet<int>(roleMemberships.Select(x => x.RoleMembershipId).ToList());

                        personGroupMemberships = personGroupMemberships.Where(x => roleMembershipdIds.Contains(x.RoleMembershipId)).ToList();
                        if (!personRoleIds.Contains(filterRoleId))
                            result = false;
                    }

                    if (result)
                    {
                        if (filterCurrentGroupMembersOnly)
                        {
                            // A membership is current when it has started and not yet ended (start
                            // <= now < end); one current membership is enough.
                            DateTime now = DateTime.UtcNow;
                            if (personGroupMemberships.Where(x => x.DateStartCentral <= now && x.DateEndCentral > now).ToArray().Length == 0)
                                result = false;
                        }

                        if (result)
                        {
                            // Without IncludeUsersInNoGroups, a person left with no qualifying
                            // memberships is dropped even when the current-member check was off.
                            if (!filterIncludeUsersInNoGroups && personGroupMemberships.Count == 0)
                                result = false;

                            if (result)
                            {
                                result = FilterBySearchText(searchText, text);
                            }
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a list of group memberships to use for filtering. If no filter groups are passed, contains all groups the person is a member of.
        /// </summary>
        private static List<GroupMember> GetGroupMemberships(IList<int> filterGroupIds, Dictionary<int, List<GroupMember>> groupIdToGroupMemberships)
        {
            List<GroupMember> results = new List<GroupMember>();
            // Only the first id is checked for the -1 sentinel, so an empty list or a leading -1
            // means all of the person's groups. Selected groups the person is not in add nothing.
            if (filterGroupIds.Count > 0 && filterGroupIds.FirstOrDefault() != -1)
            {
                foreach (int gid in filterGroupIds)
                {
                    List<GroupMember> groupMemberships;
                    if (groupIdToGroupMemberships.TryGetValue(gid, out groupMemberships))
                    {
                        results.AddRange(groupMemberships);
                    }
                }
            }
            else
            {
                foreach (List<GroupMember> groupMemberships in groupIdToGroupMemberships.Values)
                {
                    results.AddRange(groupMemberships);
                }
            }
            return results;
        }

        /// <summary>
        /// Splits the search on single spaces and drops empty pieces; the text passes if any word
        /// occurs in it, ignoring case. For example, "ann smi" matches "Joanna Brown" through
        /// "ann". A null or empty search passes everything.
        /// </summary>
        public static bool FilterBySearchText(string searchText, string t)
        {
            bool result = true;
            if (!string.IsNullOrEmpty(searchText))
            {
                List<string> searchTexts = searchText.Split(' ').Where(x => !string.IsNullOrEmpty(x)).ToList();
                bool found = false;
                foreach (string st in searchTexts)
                {
                    if (t.IndexOf(st, StringComparison.OrdinalIgnoreCase) >= 0)
                        found = true;
                }
                if (!found)
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// With no group selection (an empty list or a leading -1), everyone passes. Otherwise the
        /// person passes on the first selected group they belong to whose linked role memberships
        /// include the selected role. With no role selected, those memberships must include any
        /// allowed role, or any role at all when Include holds. A group with no linked role
        /// membership never qualifies.
        /// </summary>
        private static bool FilterPersonByGroupSelection(UserContext userContext, int personId, int roleId, IList<int> filterGroupIds, HashSet<int> filterRoleIds,
            Dictionary<int, Group> personGroups, Dictionary<int, List<GroupMember>> groupIdToGroupMemberships, List<RoleMember> personRoleMembers, Dictionary<int, Role> personRoles, PersonFilterOptions options)
        {
            bool result = true;

            if (filterGroupIds.Count > 0 && filterGroupIds.FirstOrDefault() != -1)
            {
                bool validGroupFound = false;
                foreach (int groupId in filterGroupIds)
                {
                    if (personGroups.ContainsKey(groupId))
                    {
                        List<GroupMember> groupMemberships;
                        if (groupIdToGroupMemberships.TryGetValue(groupId, out groupMemberships))
                        {
                            List<int> roleMembershipIdsForGroup = groupMemberships.Select(x => x.RoleMembershipId).ToList();
                            List<RoleMember> roleMemberships = personRoleMembers.Where(x => roleMembershipIdsForGroup.Contains(x.RoleMembershipId)).ToList();

                            if (roleId != -1)
                            {
                                List<int> roleIdsForPerson = roleMemberships.Select(x => x.RoleId).ToList();
                                if (!roleIdsForPerson.Contains(roleId))
                                    continue;

                                validGroupFound = true;
                                break;
                            }
                            else
                            {
                                List<int> roleIdsForPerson = roleMemberships.Select(y => y.RoleId).ToList();
                                if (!roleIdsForPerson.Any(x => filterRoleIds.Contains(x) || Include(userContext, personId, options, personRoles)))
                                    continue;

                                validGroupFound = true;
                                break;
                            }
                        }
                    }
                }
                if (!validGroupFound)
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// Only the group flags and show mode come from the layout; LayoutId, the dates and the
        /// search text keep the constructor defaults.
        /// </summary>
        public static PersonFilterOptions GetFiltersByLayout(Layout layout)
        {
            return new PersonFilterOptions
            {
                GroupId = -1,
                RoleId = -1,
                CurrentGroupMembersOnly = layout.CurrentGroupMembersOnlyDefault,
                IncludeUsersInNoGroups = layout.IncludeUsersInNoGroupsDefault,
                ShowMode = (AssessmentDefaultShowMode)layout.DefaultShowMode,
            };
        }

        /// <summary>
        /// Group, role, show mode and the two membership flags are read from the user's stored
        /// calendar and app preferences.
        /// </summary>
        public static PersonFilterOptions GetFiltersForCalendar(PersonPreferenceHelper preferences)
        {
            return new PersonFilterOptions
            {
                GroupId = preferences.GetInt32(PreferenceInt32Ids.CalendarGroup),
                RoleId = preferences.GetInt32(PreferenceInt32Ids.CalendarRole),
                CurrentGroupMembersOnly = preferences.GetBoolean(PreferenceBooleanIds.AppCurrentGroupMembersOnly),
                IncludeUsersInNoGroups = preferences.GetBoolean(PreferenceBooleanIds.AppIncludeUsersInNoGroups),
                ShowMode = (AssessmentDefaultShowMode)preferences.GetInt32(PreferenceInt32Ids.CalendarShowMode),
            };
        }

        /// <summary>
        /// Passes when at least one entity passes the person filter under its own name and the
        /// assessment matches the creator and layout filters; an assessment with no entities never
        /// passes.
        /// </summary>
        public static bool FilterAssessmentItem(UserContext userContext, PersonFilterOptions options, IList<int> filterGroupIds, AssessmentItem assessmentItem, HashSet<int> filterRoleIds, PersonInfoCache personInfo)
        {
            bool personFilterResult = assessmentItem.Entities.Any(x => FilterPersonListItem(userContext, options, x.Id, x.Name, filterGroupIds, filterRoleIds, personInfo));

            bool assessmentFilterResult = FilterAssessmentListItem(assessmentItem.Assessment, options.CreatorId, options.LayoutId);

            return (personFilterResult && assessmentFilterResult);
        }

        /// <summary>
        /// Search text is matched against "First Last", and the input order is kept.
        /// </summary>
        public static IList<PersonListItem> GetFilteredPersonItems(UserContext userContext, IList<PersonListItem> allItems, PersonFilterOptions options, IList<int> filterGroupIds, HashSet<int> filterRoleIds, PersonInfoCache personInfo)
        {
            List<PersonListItem> results = new List<PersonListItem>();
            foreach (PersonListItem item in allItems)
            {
                if (FilterPersonListItem(userContext, options, item.Person.PersonId, item.Person.FirstName + " " + item.Person.LastName, filterGroupIds, filterRoleIds, personInfo))
                {
                    results.Add(item);
                }
            }
            return results;
        }
    }

    /// <summary>
    /// Carries a filter selection to event handlers.
    /// </summary>
    public class PersonFiltersEventArgs : EventArgs
    {
        public PersonFilterOptions Options { get; set; }

        public PersonFiltersEventArgs(PersonFilterOptions options)
        {
            Options = options;
        }
    }
}
