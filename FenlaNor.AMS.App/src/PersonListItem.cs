/*
 * Wraps a Person as a bindable list item and builds the per-person role and group lookups used to
 * describe people in a list. GetPersonHelper reads role memberships, roles and group memberships
 * through the data access layer and indexes them by person id into a PersonInfoCache.
 * GetPersonItems then walks the selected persons, takes each one's role ids and roles from that
 * cache, and passes them to GetDescription, which joins the names of the roles that match the
 * current filter. Each item exposes name, id, colours, image path and description, and raises
 * PropertyChanged so a bound view refreshes. Build the cache first, then pass it to
 * GetPersonItems.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public class PersonListItem : ExtendedIListItem, INotifyPropertyChanged
	{
		private Person _person;
        private string _imageUrl;

        /// <summary>
        /// CanEdit, CanView, CanDelete and HasProgress are fixed at false, so these items are
        /// display-only.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return false;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public IFPImageSource ImageSource
        {
            get { return null; }
        }

        public string FirstName
        {
            get
            {
                return Person.FirstName;
            }
        }

        public string LastName
        {
            get
            {
                return Person.LastName;
            }
        }

        /// <summary>
        /// The null check skips raising when nothing has subscribed. Every caller in this class
        /// passes the property name explicitly, so CallerMemberName is not relied on.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Person Person
        {
            get { return _person; }
            // FirstName, LastName, Text and Value are all read from Person, so they are raised
            // here too, or bound views would keep the old name and id. There is no equality check,
            // so assigning the same instance still raises all five events.
            set
            {
                _person = value;
                OnPropertyChanged("Person");
                OnPropertyChanged("FirstName");
                OnPropertyChanged("LastName");
                OnPropertyChanged("Text");
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// The four colour setters raise PropertyChanged only when the value actually changes,
        /// unlike ImageUrl and Description, which raise on every set.
        /// </summary>
        private int _backgroundColorArgb = FPColor.DefaultBackgroundColor;

        private int _foregroundColorArgb = FPColor.DefaultTextColor;

        private int _selectedBackgroundColorArgb = FPColor.LightBlue;

        private int _selectedForegroundColorArgb = FPColor.White;

        private string _description = string.Empty;

        /// <summary>
        /// Person is assigned through its property, so events fire, although nothing can have
        /// subscribed yet. Person must not be null by the time FirstName, LastName, Text or Value
        /// are read, because they dereference it.
        /// </summary>
        public PersonListItem(Person person, string imageUrl, string description)
        {
            _imageUrl = imageUrl;
            Person = person;
            _description = description;
        }

		/// <summary>
		/// Only groups returned by GetCommonGroups for the current user are kept, with inactive
		/// groups and descendants included and membership required today. A group membership whose
		/// group is outside that set is dropped from the cache.
		/// </summary>
		public static PersonInfoCache GetPersonHelper(IDataAccess dal, UserContext userContext, SiteParametersContext store)
		{
			//Get the roles in those groups.     
			Group[] knownGroups = dal.GetCommonGroups(userContext.ToRoleMember(), store, null, new GetCommonGroupsParams
			{
				ActiveOnly = false,
				GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
				GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
				CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
				GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
				GroupTypes = new CodeId_GroupType[] { CodeId_GroupType.AllCombined },
				RequireMembershipToday = true,
				IncludeAncestors = false,
				IncludeDescendants = true,
			});

            var roleMemberships = RoleMemberOrm.FindAll(dal.Orm);

            var allRoles = RoleOrm.FindAll(dal.Orm);
            // If two roles share a RoleId, the later one overwrites the earlier.
            var rolesById = new Dictionary<int, Role>();
            foreach (var role in allRoles)
			{
                rolesById[role.RoleId] = role;
			}

			var knownGroupsById = new Dictionary<int, Group>();
			foreach (var group in knownGroups)
			{
				knownGroupsById[group.GroupId] = group;
			}

			var groupMemberships = GroupMemberOrm.FindAll(dal.Orm);
			// Group memberships refer to a role membership rather than to a person, so this map is
			// needed later to find the person for each one.
			var personIdByRoleMemberId = new Dictionary<int, int>();

			foreach (var rolemember in roleMemberships)
			{
				personIdByRoleMemberId[rolemember.RoleMembershipId] = rolemember.PersonId;
			}

			var allRolesByPersonId = new Dictionary<int, Dictionary<int, Role>>();
			var allRoleMembershipsByPersonId = new Dictionary<int, Dictionary<int, RoleMember>>();
            // Every role membership is stored under its person, even when its RoleId is missing
            // from rolesById. Only roles that are found go into allRolesByPersonId, so a person
            // can have memberships but no role entries.
            foreach (var roleMember in roleMemberships)
			{
				if (!allRoleMembershipsByPersonId.TryGetValue( roleMember.PersonId, out var allRoleMembershipsById))
				{
                    allRoleMembershipsById = new Dictionary<int, RoleMember>();
                    allRoleMembershipsByPersonId.Add(roleMember.PersonId, allRoleMembershipsById);
				}
                allRoleMembershipsById[roleMember.RoleMembershipId] = roleMember;

				if (rolesById.TryGetValue(roleMember.RoleId, out var role))
				{
					if (!allRolesByPersonId.TryGetValue(roleMember.PersonId, out var allRolesById))
					{
						allRolesById = new Dictionary<int, Role>();
						allRolesByPersonId.Add(roleMember.PersonId, allRolesById);
					}
					allRolesById[role.RoleId] = role;
				}
			}

            var allGroupsByPersonId = new Dictionary<int, Dictionary<int, Group>>();
            var allGroupMemberByPersonId = new Dictionary<int, Dictionary<int, List<GroupMember>>>();
            foreach (var groupMembership in groupMemberships)
			{
                // Both lookups must succeed. A membership in an unknown group, or one whose role
                // membership id maps to no person, is skipped.
                if (knownGroupsById.TryGetValue(groupMembership.GroupId, out var group) &&
                       personIdByRoleMemberId.TryGetValue(groupMembership.RoleMembershipId, out var personId))
				{
                    if (!allGroupsByPersonId.TryGetValue(personId, out var allGroupsById))
					{
                        allGroupsById = new Dictionary<int, Group>();
                        allGroupsByPersonId.Add(personId, allGroupsById);
					}
                    allGroupsById[group.GroupId] = group;

                    if (!allGroupMemberByPersonId.TryGetValue(personId, out var allGroupMembershipsByGroupId))
					{
                        allGroupMembershipsByGroupId = new Dictionary<int, List<GroupMember>>();
                        allGroupMemberByPersonId.Add(personId, allGroupMembershipsByGroupId);
					}
                    // A person can hold several memberships in one group, one through each role
                    // membership. For example, if person 5 has role memberships 10 and 11, each in
                    // group 3, then allGroupMemberByPersonId[5][3] lists two entries, while
                    // allGroupsByPersonId[5] holds group 3 only once.
                    if (!allGroupMembershipsByGroupId.TryGetValue(groupMembership.GroupId, out var allGroupMemberships))
                    {
                        allGroupMemberships = new List<GroupMember>();
                        allGroupMembershipsByGroupId.Add(groupMembership.GroupId, allGroupMemberships);
                    }
                    allGroupMemberships.Add(groupMembership);
                }
			}

			return new PersonInfoCache(allRoleMembershipsByPersonId, allRolesByPersonId, allGroupsByPersonId, allGroupMemberByPersonId);
		}

        /// <summary>
        /// Returns one item per person in the input order, each with its portrait path and a role
        /// description. personHelper must be the cache built by GetPersonHelper.
        /// </summary>
        public static IList<PersonListItem> GetPersonItems(IList<Person> selectedPersons, int siteId, PersonFilterOptions options, 
            Dictionary<AssessmentDefaultShowMode, HashSet<int>> showModeToRoleIdsDictionary, PersonInfoCache personHelper)
        {
            List<PersonListItem> personListItems = new List<PersonListItem>();
            foreach (Person person in selectedPersons)
            {
                string imageUrl = StoredFileHelper.GetPortraitPath(person, siteId);

                // The roles returned for the person serve as the lookup from role id to name
                // inside GetDescription.
                string description = GetDescription(personHelper.GetRoleIds(person.PersonId), options, personHelper.GetRoles(person.PersonId), showModeToRoleIdsDictionary);

                PersonListItem item = new PersonListItem(person, imageUrl, description);
                personListItems.Add(item);
            }

            return personListItems;
        }

        public string Text
        {
            get
            {
                // For example, FirstName "Ann" and LastName "Lee" give "Ann Lee". A null part
                // concatenates as empty, leaving a stray space.
                return FirstName + " " + LastName;
            }
        }

        public int Value
        {
            get
            {
                // The person id doubles as the item's value, so it identifies the selected person.
                return Person.PersonId;
            }
        }

        public string Tooltip
        {
            get
            {
                return string.Empty;
            }
        }

        public int BackgroundColorArgb
        {
            get { return _backgroundColorArgb; }
            set
            {
                if (_backgroundColorArgb != value)
                {
                    _backgroundColorArgb = value;
                    OnPropertyChanged("BackgroundColorArgb");
                }
            }
        }

        public int ForegroundColorArgb
        {
            get { return _foregroundColorArgb; }
            set
            {
                if (_foregroundColorArgb != value)
                {
                    _foregroundColorArgb = value;
                    OnPropertyChanged("ForegroundColorArgb");
                }
            }
        }

        public int SelectedBackgroundColorArgb
        {
            get { return _selectedBackgroundColorArgb; }
            set
            {
                if (_selectedBackgroundColorArgb != value)
                {
                    _selectedBackgroundColorArgb = value;
                    OnPropertyChanged("SelectedBackgroundColorArgb");
                }
            }
        }

        public int SelectedForegroundColorArgb
        {
            get { return _selectedForegroundColorArgb; }
            set
            {
                if (_selectedForegroundColorArgb != value)
                {
                    _selectedForegroundColorArgb = value;
                    OnPropertyChanged("SelectedForegroundColorArgb");
                }
            }
        }

        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                _imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public bool CanView
        {
            get
            {
                return false;
            }
        }

        public bool CanDelete
        {
            get
            {
                return false;
            }
        }

        public ListItemType ItemType
        {
            get
            {
                return ListItemType.Person;
            }
        }

        public bool HasProgress
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the person's role names that match the filter. Role ids
        /// that are missing from roleDictionary are skipped, and an empty result is an empty
        /// string. In the specific-role branch, if roleIds is {2, 7}, options.RoleId is 7 and role
        /// 7 is named "Teacher", the result is "Teacher".
        /// </summary>
        public static string GetDescription(ICollection<int> roleIds, PersonFilterOptions options, Dictionary<int, Role> roleDictionary, Dictionary<AssessmentDefaultShowMode, HashSet<int>> showModeToRoleIdsDictionary)
        {
            List<string> roleNames = new List<string>();

            if (options.RoleId == -1) // If RoleId == -1, it means we are filtering items by Show Mode.
            {
                // If the current ShowMode has no entry in the dictionary, no names are collected
                // and the description is empty.
                if (showModeToRoleIdsDictionary.TryGetValue(options.ShowMode, out HashSet<int> roleIdsForShowMode))
                {
                    // Names follow the order of roleIds. For example, if roleIds is {2, 7}, the
                    // show-mode set is {2, 7, 9}, and roles 2 and 7 are named "Coach" and
                    // "Teacher", the result is "Coach, Teacher".
                    foreach (int roleId in roleIds.Where(x => roleIdsForShowMode.Contains(x)).ToList())
                    {
                        if (roleDictionary.TryGetValue(roleId, out Role role))
                        {
                            roleNames.Add(role.Name);
                        }
                    }
                }
            }
            else // Otherwise, we are filtering by a specific role
            {
                // Only the filtered role can match, so the result holds at most that one name,
                // unless roleIds repeats it.
                foreach (int item in roleIds)
                {
                    if (options.RoleId == item)
                    {
                        if (roleDictionary.TryGetValue(item, out Role role))
                        {
                            roleNames.Add(role.Name);
                        }
                    }
                }
            }

            return string.Join(", ", roleNames);
        }
    }
}
