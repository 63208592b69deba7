using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Lookup cache keyed by person id; each getter hands back an empty collection for an unknown
    /// person, so callers never see null.
    /// </summary>
    public sealed class PersonInfoCache
    {
        //Dictionary<int, Dictionary<int, RoleMember>>
        //                     personId          roleItemId, RoleMember
        private readonly Dictionary<int, Dictionary<int, RoleMember>> _personIdToRoleMemberDictionary;
        //Dictionary<int, Dictionary<int, Role>>
        //                     personId  roleId, Role
        private readonly Dictionary<int, Dictionary<int, Role>> _personIdToRoleDictionary;
        //Dictionary<int, Dictionary<int, Group>>
        //personId  groupId, Group
        private readonly Dictionary<int ,Dictionary<int, Group>> _personIdToGroupDictionary;
        //Dictionary<int, Dictionary<int,List<GroupMember>>>
        // personId,         groupId , GroupMember
        private readonly Dictionary<int, Dictionary<int, List<GroupMember>>> _personIdToGroupIdToGroupMembers;

        public PersonInfoCache()
        {
            _personIdToGroupDictionary = new Dictionary<int, Dictionary<int, Group>>();
            _personIdToGroupIdToGroupMembers = new Dictionary<int, Dictionary<int, List<GroupMember>>>();
            _personIdToRoleDictionary = new Dictionary<int, Dictionary<int, Role>>();
            _personIdToRoleMemberDictionary = new Dictionary<int, Dictionary<int, RoleMember>>();
        }

        /// <summary>
        /// Creates a PersonInfoCache object given a dictionary
        /// </summary>
        /// <param name="personIdToRoleMembers">Dictionary<int, Dictionary<int, RoleMember>> - PersonId to RoleMember dictionary</param>
        /// <param name="personIdToRoleDictionary">Dictionary<int, Dictionary<int, Role>> - PersonId to Role dictionary</param>
        /// <param name="personIdToGroupDictionary">Dictionary<int, Dictionary<int, Group>> - PersonId to Group dictionary</param>
        /// <param name="personIdToGroupIdToGroupMembers">Dictionary<int, Dictionary<int,List<GroupMember>>> - PersonId to Group Member dictionary</param>
        public PersonInfoCache(Dictionary<int, Dictionary<int, RoleMember>> personIdToRoleMembers, Dictionary<int, Dictionary<int, Role>> personIdToRoleDictionary,
            Dictionary<int ,Dictionary<int, Group>> personIdToGroupDictionary, Dictionary<int, Dictionary<int, List<GroupMember>>> personIdToGroupIdToGroupMembers)
        {
            // The given dictionaries are stored as they are, not copied, so later changes made
            // through them show up in this cache.
            _personIdToGroupDictionary = personIdToGroupDictionary;
            _personIdToRoleMemberDictionary = personIdToRoleMembers;
            _personIdToRoleDictionary = personIdToRoleDictionary;
            _personIdToGroupIdToGroupMembers = personIdToGroupIdToGroupMembers;
        }

        /// <summary>
        /// Gets the group memberships of a specific person
        /// </summary>
        /// <param name="personId">The Id of the person whos groups you want</param>
        /// <returns>dictionary of group id to the GroupMember objects associated with that Person</returns>
        public Dictionary<int, List<GroupMember>> GetGroupIdToGroupMembers(int personId)
        {
            Dictionary<int, List<GroupMember>> groupIdToMembers;
            // A missing person yields a fresh empty dictionary that is not stored, so adding to it
            // never changes the cache.
            if(!_personIdToGroupIdToGroupMembers.TryGetValue(personId, out groupIdToMembers))
            {
                groupIdToMembers = new Dictionary<int, List<GroupMember>>();
            }
            // For a cached person this is the live inner dictionary, and changes made by the
            // caller change the cache.
            return groupIdToMembers;
        }

        /// <summary>
        /// Gets all RoleMembers of the given person
        /// </summary>
        public Dictionary<int, RoleMember> GetRoleMembersForPerson(int personId)
        {
            Dictionary<int, RoleMember> roleMembers;
            // Same rule as the group members: unknown person gives a new empty dictionary, known
            // person gives the cached one.
            if(!_personIdToRoleMemberDictionary.TryGetValue(personId, out roleMembers))
            {
                roleMembers = new Dictionary<int, RoleMember>();
            }
            return roleMembers;
        }

        /// <summary>
        /// Gets all the groups associated with the given person
        /// </summary>
        public Dictionary<int, Group> GetGroups(int personId)
        {
            Dictionary<int, Group> dict;
            // Unknown person gives a new empty dictionary that is not kept in the cache.
            if (!_personIdToGroupDictionary.TryGetValue(personId, out dict))
            {
                dict = new Dictionary<int, Group>();
            }
            return dict;
        }

        /// <summary>
        /// Gets all the roles that the person has as a dictionary mapping roleId to Role
        /// </summary>
        public Dictionary<int, Role> GetRoles(int personId)
        {
            Dictionary<int, Role> dict;
            // Unknown person gives a new empty dictionary that is not kept in the cache.
            if (!_personIdToRoleDictionary.TryGetValue(personId, out dict))
            {
                dict = new Dictionary<int, Role>();
            }
            return dict;
        }

        /// <summary>
        /// Gets all the roles that the user has as a set of ids from the Roles
        /// </summary>
        public HashSet<int> GetRoleIds(int personId)
        {
            HashSet<int> roleIds;
            Dictionary<int, Role> dict;
            if (_personIdToRoleDictionary.TryGetValue(personId, out dict))
            {
                // The set is built from the role keys, so changing it leaves the cache untouched.
                roleIds = new HashSet<int>(dict.Keys);
            }
            else
            {
                // Unknown person gives an empty set, never null.
                roleIds = new HashSet<int>();
            }
            return roleIds;
        }
    }
}
