using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
    {
    /// <summary>
    /// Encapsulates a Group tree.
    /// </summary>
    public static class GroupManager
        {
        /// <summary>
        /// Reloads the whole group tree from the database and restarts the 30 minute validity
        /// window, whether or not the cache was stale.
        /// </summary>
        public static async Task LoadGroupsFromDbAsync(IOrm orm)
            {
            await GroupStore.LoadGroupsFromDbAsync(orm);
            }

        public static void LoadGroupsFromDb(IOrm orm)
            {
            GroupStore.LoadGroupsFromDb(orm);
            }

        /// <summary>
        /// Find specified group
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="mustBeFound"></param>
        /// <returns>a group</returns>
        /// <exception cref="InvalidOperationException">If the group cannot be found and <paramref name="mustBeFound"/> is true</exception>
        public static Group Find(IOrm orm, int groupId, bool mustBeFound)
            {
            // GroupsRoot refreshes the cache first if it has expired, so this call may hit the
            // database.
            return FindInternal(GroupStore.GroupsRoot(orm), groupId, mustBeFound);
            }

        /// <summary>
        /// Find specified group from the cache, not from the Db.
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="mustBeFound"></param>
        /// <returns>a group</returns>
        /// <exception cref="InvalidOperationException">If the group cannot be found and <paramref name="mustBeFound"/> is true</exception>
        public static Group FindNoDB(int groupId, bool mustBeFound)
            {
            // Reads whatever tree is cached right now and never refreshes it. If nothing has been
            // loaded yet, the roots are null and the foreach in FindInternal throws.
            return FindInternal(GroupStore.GroupsRootIgnoreTimeout(), groupId, mustBeFound);
            }

        /// <summary>
        /// Searches every root in array order and returns the first match. A group ID that appears
        /// in more than one tree therefore resolves to the earliest root.
        /// </summary>
        private static Group FindInternal(GroupTreeElement[] roots, int groupId, bool mustBeFound)
            {
            foreach (GroupTreeElement groupRoot in roots)
                {
                var found = GroupTreeElement.Find(groupId, groupRoot);
                if (found != null)
                    return found.Node;
                }

            if (mustBeFound)
                throw new InvalidOperationException("Missing group = " + groupId + " from GroupStore");
            return null;
            }

        /// <summary>
        /// Find specified group
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns>group name or empty string if can't find it</returns>
        public static string FindGroupName(IOrm orm, int groupId)
            {
            var foundGroup = Find(orm, groupId, false);

            // An unknown ID yields an empty name instead of an exception, because Find is called
            // with mustBeFound false.
            var groupName = "";
            if (foundGroup != null)
                groupName = foundGroup.Name;
            return groupName;
            }

        /// <summary>
        /// Returns Groups that are actually accessible from the specified group BUT it's ignoring logged in permissions
        /// because it's likely being called for admin purposes when
        /// reports can only be viewed by someone who has logged in with superuser,
        /// i.e. doesn't care about access restrictions
        /// 
        /// </summary>
        /// <param name="groupId">specified group</param>
        /// <param name="includeAncestors">whether to include the ancestors</param>
        /// <param name="includeDescendants">whether to include the descendants</param>
        /// <returns>accessible groups</returns>
        public static async Task<Group[]> GetAccessibleGroupsAsync(IOrm orm, int groupId, bool includeAncestors, bool includeDescendants)
            {
            return await GetAccessibleGroupsAsync(orm, new[] { groupId }, includeAncestors, includeDescendants);
            }
        /// <summary>
        /// Merges the families of all the requested IDs across every root. The HashSet keeps only
        /// the first occurrence of each GroupId, so overlapping families are not duplicated. Order
        /// follows the input IDs, then roots, then LoadFamily's ancestor, self, descendant order.
        /// An empty groupIds gives an empty array.
        /// </summary>
        public static async Task<Group[]> GetAccessibleGroupsAsync(IOrm orm, IEnumerable<int> groupIds, bool includeAncestors, bool includeDescendants)
            {
            GroupTreeElement[] groupRootElements = await GroupStore.GroupsRootAsync(orm);
            List<Group> theList = new List<Group>();
            HashSet<int> idsInTheList = new HashSet<int>();
            foreach (int groupId in groupIds)
                {
                foreach (GroupTreeElement groupRootElement in groupRootElements)
                    {
                    foreach (var group in LoadFamily(groupId, groupRootElement, includeAncestors, includeDescendants))
                        if (idsInTheList.Add(group.GroupId))
                            theList.Add(group);
                    }
                }
            return theList.ToArray();
            }

        /// <summary>
        /// Synchronous twin of GetAccessibleGroupsAsync; keep the merge and de-duplication rules of
        /// the two in step.
        /// </summary>
        public static Group[] GetAccessibleGroups(IOrm orm, IEnumerable<int> groupIds, bool includeAncestors, bool includeDescendants)
            {
            GroupTreeElement[] groupRootElements = GroupStore.GroupsRoot(orm);
            List<Group> theList = new List<Group>();
            HashSet<int> idsInTheList = new HashSet<int>();
            foreach (int groupId in groupIds)
                {
                foreach (GroupTreeElement groupRootElement in groupRootElements)
                    {
                    foreach (var group in LoadFamily(groupId, groupRootElement, includeAncestors, includeDescendants))
                        if (idsInTheList.Add(group.GroupId))
                            theList.Add(group);
                    }
                }
            return theList.ToArray();
            }

        /// <summary>
        /// Retrieves groupIds of accessible groups, BUT it's ignoring logged in permissions,
        /// because it's likely being called for admin purposes whereby
        /// reports can only be viewed by someone who has logged in with superuser,
	    /// i.e. doesn't care about access restrictions
        /// 
        /// </summary>
        /// <param name="groupId">specified group</param>
        /// <param name="includeAncestors">whether to include the ancestors</param>
        /// <param name="includeDescendants">whether to include the descendants</param>
        /// <returns>groupIds of accessible groups</returns>
        public static int[] AccessibleGroupIds(IOrm orm, int groupId, bool includeAncestors, bool includeDescendants)
            {
            return AccessibleGroupIds(orm, new[] { groupId }, includeAncestors, includeDescendants);
            }


        /// <summary>
        /// Same result as GetAccessibleGroups but projected to IDs, keeping the same order.
        /// </summary>
        public static int[] AccessibleGroupIds(IOrm orm, IEnumerable<int> groupIds, bool includeAncestors, bool includeDescendants)
            {
            return Array.ConvertAll(GetAccessibleGroups(orm, groupIds, includeAncestors, includeDescendants),
                                                       group => group.GroupId);
            }

        /// <summary>
        /// Retrieves groupIds of accessible groups, BUT it's ignoring logged in permissions,
        /// because it's likely being called for admin purposes whereby
        /// reports can only be viewed by someone who has logged in with superuser,
	    /// i.e. doesn't care about access restrictions
        /// 
        /// </summary>
        /// <param name="groupIds">specified group</param>
        /// <param name="includeAncestors">whether to include the ancestors</param>
        /// <param name="includeDescendants">whether to include the descendants</param>
        /// <returns>groupIds of accessible groups</returns>
        public static async Task<int[]> AccessibleGroupIdsAsync(IOrm orm, IEnumerable<int> groupIds, bool includeAncestors, bool includeDescendants)
            {
            return Array.ConvertAll(await GetAccessibleGroupsAsync(orm, groupIds, includeAncestors, includeDescendants),
                                                       group => group.GroupId);
            }

        /// <summary>
        /// Loads the related ancestors and descendents for a given Group
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="groupRootElement">where to start searching i.e. the context being searched</param>
        /// <param name="includeAncestors"></param>
        /// <param name="includeDescendants"></param>
        /// <returns>the family of Groups, i.e. ancestors, Group, descendants</returns>
        private static Group[] LoadFamily(int groupId, GroupTreeElement groupRootElement, bool includeAncestors, bool includeDescendants)
            {
            List<Group> theList = new List<Group>();
            GroupTreeElement currentNode = GroupTreeElement.Find(groupId, groupRootElement);
            if (currentNode != null)
                {
                if (includeAncestors)
                    {
                    List<Group> ancestors = new List<Group>();
                    // GetAllAncestors inserts at index 0 as it climbs, so the list ends up with
                    // the topmost ancestor first.
                    currentNode.GetAllAncestors(ancestors);

                    theList.AddRange(ancestors);
                    }

                theList.Add(currentNode.Node);

                if (includeDescendants)
                    {
                    List<Group> children = new List<Group>();
                    currentNode.GetAllChildren(children);

                    theList.AddRange(children);
                    }
                }
            return theList.ToArray();
            }

        /// <summary>
        /// Encapsulates management of GroupStore i.e.
        /// Holds the list of distinct groups 
        /// </summary>
        static class GroupStore
            {
            /// <summary>
            /// MinValue makes the first GroupsRoot or GroupsRootAsync call always load from the
            /// database.
            /// </summary>
            static DateTime _validUntil = DateTime.MinValue;
            const int _timeoutMins = 30;
            static GroupTreeElement[] _groupRoots;

            public static GroupTreeElement[] GroupsRoot(IOrm orm)
                {
                RefreshIfStale(orm);
                return _groupRoots;
                }

            public static async Task<GroupTreeElement[]> GroupsRootAsync(IOrm orm)
                {
                await RefreshIfStaleAsync(orm);
                return _groupRoots;
                }

            /// <summary>
            /// Return the GroupTreeElement in spite of a time out.
            /// Used for Finding Group for common operations to speed up processing when
            /// the information in the Group is rarely/never modified.
            /// </summary>
            /// <returns></returns>
            public static GroupTreeElement[] GroupsRootIgnoreTimeout()
                {
                return _groupRoots;
                }

            public static void LoadGroupsFromDb(IOrm orm)
                {
                // The tree is built before _validUntil moves forward. If the load throws, the
                // cache stays stale and the next call retries.
                _groupRoots = LoadGroupTree(GroupOrm.FindAll(orm, null, null, null, -1));

                // Validity is measured from when the load finishes. For example, a load completing
                // at 10:00 UTC stays valid until 10:30 UTC.
                _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
                }

            public static async Task LoadGroupsFromDbAsync(IOrm orm)
                {
                _groupRoots = LoadGroupTree(await GroupOrm.FindAllAsync(orm, null, null, null, -1));

                _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
                }

            static async Task RefreshIfStaleAsync(IOrm orm)
                {
                // only rebuild when Interval passed since last update
                if (DateTime.UtcNow > _validUntil)
                    await LoadGroupsFromDbAsync(orm);
                }

            static void RefreshIfStale(IOrm orm)
                {
                // only rebuild when Interval passed since last update
                if (DateTime.UtcNow > _validUntil)
                    LoadGroupsFromDb(orm);
                }

            /// <summary>
            /// Links each group to its parent by ID and returns the parentless elements as roots. A
            /// group whose ParentGroupId equals its own GroupId, or names a parent that is not in
            /// the array, becomes a root. IndexOf makes this quadratic in the number of groups. If
            /// an ID appears twice, the first match becomes the parent.
            /// </summary>
            static GroupTreeElement[] LoadGroupTree(Group[] array)
                {
                GroupTreeElement[] result = new GroupTreeElement[array.Length];
                int[] ids = new int[array.Length];
                for (int i = 0; i < array.Length; i++)
                    {
                    result[i] = new GroupTreeElement(array[i]);
                    ids[i] = array[i].GroupId;
                    }
                List<GroupTreeElement> rootGroups = new List<GroupTreeElement>();
                for (int i = 0; i < array.Length; i++)
                    {
                    int parentGroupIndex;
                    // Treating a self-parent as a root stops a node from being added to its own
                    // Children, which would make the recursive walks run forever.
                    if (array[i].ParentGroupId == array[i].GroupId)
                        parentGroupIndex = -1;
                    else
                        parentGroupIndex = Array.IndexOf(ids, array[i].ParentGroupId);
                    if (parentGroupIndex >= 0)
                        {
                        result[i].Parent = result[parentGroupIndex];
                        result[parentGroupIndex].Children.Add(result[i]);
                        }
                    else
                        {
                        rootGroups.Add(result[i]);
                        }
                    }
                return rootGroups.ToArray();
                }
            }

        /// <summary>
        /// An element in the group tree.
        /// </summary>
        sealed class GroupTreeElement
            {
            public GroupTreeElement Parent { get; set; }
            public Group Node { get; private set; }
            public List<GroupTreeElement> Children { get; private set; }

            public GroupTreeElement(Group Group)
                {
                Node = Group;
                Parent = null;
                Children = new List<GroupTreeElement>();
                }

            // recursive function appends all ancestors of this element to the theList, with
            // the most ancestors appearing first i.e. in global root -> ... -> parent -> this Group order
            public void GetAllAncestors(List<Group> theList)
                {
                if (Parent != null)
                    {
                    theList.Insert(0, Parent.Node);
                    Parent.GetAllAncestors(theList);
                    }
                }

            // recursive function appends all descendants of this element to the theList, with
            // the closest ancestors appearing first i.e. in child -> ... -> ... -> global order
            public void GetAllChildren(List<Group> theList)
                {
                if (Children.Count > 0)
                    {
                    GroupTreeElement[] theChildren = Children.ToArray();
                    Array.Sort(theChildren, CompareByName);

                    foreach(var child in theChildren)
                        {
                        theList.Add(child.Node);
                        child.GetAllChildren(theList);
                        }
                    }
                }

            // recursive function walking up to the root element,
            // giving up after maxCount steps
            public static GroupTreeElement GetRoot(GroupTreeElement currentNode, int maxCount)
                {
                if (currentNode.Parent == null)
                    return currentNode;

                maxCount--;
                if (maxCount == 0)
                    throw new InvalidOperationException("Did not find root Group");

                return GetRoot(currentNode.Parent, maxCount);
                }

            // recursive function to find Group in the Group tree,
            // returns null only if groupId doesn't exist
            public static GroupTreeElement Find(int groupId, GroupTreeElement currentNode)
                {
                if (currentNode.Node.GroupId == groupId)
                    return currentNode;


                GroupTreeElement result = null;
                foreach (GroupTreeElement child in currentNode.Children)
                    {
                    result = Find(groupId, child);
                    if (result != null)
                        break;
                    }
                return result;
                }

            static int CompareByName(GroupTreeElement GroupTreeElement1, GroupTreeElement GroupTreeElement2)
                {
                return String.Compare(GroupTreeElement1.Node.Name, GroupTreeElement2.Node.Name, StringComparison.OrdinalIgnoreCase);
                }
            }
        }
    }
