/*
 * Keeps an in-memory tree of Group records in a static store and answers lookups and family
 * queries from it: ancestors, the group itself, and descendants. LoadGroupsFromDal builds the
 * whole tree and replaces the stored data in a single assignment. Until it has run, the stored
 * data is null, so the methods that loop over the roots need a load first. Each group is wrapped
 * in a GroupTreeElement and linked to its parent by ParentGroupId. A dictionary keyed by GroupId
 * serves direct lookups, while Find and GetAllGroups walk the tree from the roots.
 */
using System;
using System.Collections.Generic;

using DalneTor;

namespace FenlaNor.AMS.Metadata
{
	public static class GroupManagerDal
	{

		/// <summary>
		/// Roots and the id dictionary are built together and swapped in as one object, so the two
		/// always describe the same load.
		/// </summary>
		private sealed class GroupData
		{
			public GroupTreeElement[] GroupRoots;
			public Dictionary<int, GroupTreeElement> Dictionary;
		}

		private static class GroupStore
		{
			/// <summary>
			/// Null until the first load.
			/// </summary>
			private static GroupData _data;

			public static GroupTreeElement[] GroupsRoot()
			{
				return _data == null ? null : _data.GroupRoots;
			}

			public static GroupTreeElement Find(int id)
			{
				if (_data == null)
				{
					return null;
				}
				GroupTreeElement element;
				// An id that is not in the dictionary gives null rather than throwing.
				return _data.Dictionary.TryGetValue(id, out element) ? element : null;
			}

			/// <summary>
			/// Returns the same roots array as GroupsRoot.
			/// </summary>
			public static GroupTreeElement[] GroupsRootIgnoreTimeout()
			{
				return _data == null ? null : _data.GroupRoots;
			}

			public static void LoadGroupsFromDal(Group[] allGroupsFromDal)
			{
				// The new data is assigned only after LoadGroupTree returns, so a load that throws
				// leaves the previous tree in place.
				_data = LoadGroupTree(allGroupsFromDal);
			}

			private static GroupData LoadGroupTree(Group[] groups)
			{
				var array = new GroupTreeElement[groups.Length];
				for (int i = 0; i < groups.Length; i++)
					array[i] = new GroupTreeElement(groups[i]);
				// ToDictionary throws on a duplicate GroupId, so input with repeated ids fails the
				// whole load.
				var dictionary = System.Linq.Enumerable.ToDictionary(array, x => x.Node.GroupId);
				foreach (GroupTreeElement localNode in array)
				{
					Group grp = localNode.Node;
					// find parent
					GroupTreeElement localParentNode;
					// A group whose parent id equals its own id has no parent. So does a group
					// whose parent id is missing from the input; both become roots.
					if (grp.ParentGroupId == grp.GroupId)
						localParentNode = null;
					else
						localParentNode = dictionary.TryGetValue(grp.ParentGroupId, out GroupTreeElement v) ? v : null;
					if (localParentNode != null)
					{
						localNode.Parent = localParentNode;
						localParentNode.Children.Add(localNode);
					}
				}
				// Roots are collected in input order, and that order drives GetAllGroups.
				var roots = new List<GroupTreeElement>();
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Parent == null)
						roots.Add(array[i]);
				}
				return new GroupData() { GroupRoots = roots.ToArray(), Dictionary = dictionary };
			}
		}


		sealed class GroupTreeElement
		{
			internal GroupTreeElement Parent { get; set; }
			internal Group Node { get; set; }
			internal List<GroupTreeElement> Children { get; set; }

			public GroupTreeElement(Group Group)
			{
				Node = Group;
				Parent = null;
				Children = new List<GroupTreeElement>();
			}

			/// <summary>
			/// Each parent is inserted at index 0 before the method recurses upward, so the list
			/// ends root first. For a chain A→B→C, calling on C inserts B to give [B], then A at
			/// index 0 to give [A, B].
			/// </summary>
			public void GetAllAncestors(List<Group> theList)
			{
				if (Parent != null)
				{
					theList.Insert(0, Parent.Node);
					Parent.GetAllAncestors(theList);
				}
			}

			/// <summary>
			/// Appends descendants depth first, each child followed by its own subtree. Siblings
			/// are sorted by Name, ordinal and case-insensitive, and the sort runs on a copy so the
			/// stored Children order is left unchanged.
			/// </summary>
			public void GetAllChildren(List<Group> theList)
			{
				if (Children.Count > 0)
				{
					var children = Children.ToArray();

					Array.Sort(children, new ComparerByText());

					for (int i = 0; i < children.Length; i++)
					{
						theList.Add(children[i].Node);
						children[i].GetAllChildren(theList);
					}
				}
			}

			private sealed class ComparerByText : IComparer<GroupTreeElement>
			{
				public int Compare(GroupTreeElement GroupTreeElement1, GroupTreeElement GroupTreeElement2)
				{
					return string.Compare(GroupTreeElement1.Node.Name, GroupTreeElement2.Node.Name, StringComparison.OrdinalIgnoreCase);
				}
			}

			/// <summary>
			/// Walks up through parents, and maxCount bounds the walk. For example, with maxCount 3
			/// and a node two levels below its root, the count drops to 2 and then 1 before the
			/// root is reached. With maxCount 1 and a node that has a parent, the count hits 0 and
			/// the method throws.
			/// </summary>
			public static GroupTreeElement GetRoot(GroupTreeElement currentNode, int maxCount)
			{
				if (currentNode.Parent == null)
				{
					return currentNode;
				}
				maxCount -= 1;
				if (maxCount == 0)
				{
					throw new InvalidOperationException("Did not find root Group");
				}

				return GetRoot(currentNode.Parent, maxCount);
			}

			// search for specific group in group's tree
			public static GroupTreeElement Find(int groupId, GroupTreeElement currentNode)
			{
				// Depth-first search in stored child order that returns the first match, or null
				// when the subtree does not hold the id.
				if (currentNode.Node.GroupId == groupId)  // current node is what we're looking for 
				{
					return currentNode;
				}
				GroupTreeElement found = null;
				// scan all the children of the current node
				foreach (GroupTreeElement childNode in currentNode.Children)
				{
					found = Find(groupId, childNode);
					if (found != null)
						break;
				}
				return found;
			}
		}

		public static void LoadGroupsFromDal(Group[] allGroups)
		{
			GroupStore.LoadGroupsFromDal(allGroups);
		}

		#region Find...
		// search for specific group in group's tree
		public static Group Find(int groupId, bool mustBeFound)
		{
			// Searches root by root through the tree, not through the dictionary, so the cost
			// grows with the number of groups. An unknown id throws when mustBeFound is true and
			// returns null otherwise.
			var AllGroupsRoot = GroupStore.GroupsRoot();
			GroupTreeElement Node = null;
			for (int i = 0; i < AllGroupsRoot.Length; i++)
			{
				Node = GroupTreeElement.Find(groupId, AllGroupsRoot[i]);
				if (Node != null)
					break;
			}
			if (Node == null)
			{
				if (mustBeFound)
				{
					throw new InvalidOperationException("Missing group = " + groupId.ToString() + " from GroupStore");
				}
				else
				{
					return null;
				}
			}
			return Node.Node;
		}

		#region FindNoDB
		public static Group FindNoDB(int groupId, bool mustBeFound)
		{
			// Same search and outcomes as Find, except the roots come from
			// GroupsRootIgnoreTimeout.
			var AllGroupsRoot = GroupStore.GroupsRootIgnoreTimeout();
			GroupTreeElement Node = null;
			for (int i = 0; i < AllGroupsRoot.Length; i++)
			{
				Node = GroupTreeElement.Find(groupId, AllGroupsRoot[i]);
				if (Node != null)
					break;
			}
			if (Node == null)
			{
				if (mustBeFound)
				{
					throw new InvalidOperationException("Missing group = " + groupId.ToString() + " from GroupStore");
				}
				else
				{
					return null;
				}
			}
			return Node.Node;
		}

		public static string FindGroupNameNoDB(int groupId)
		{
			// An unknown id gives the empty string, never null.
			string Name = "";
			var group = FindNoDB(groupId, false);
			if (group != null)
			{
				Name = group.Name;
			}
			return Name;
		}
		#endregion
		#endregion

		#region GetGroups
		public static Group[] GetAllGroups()
		{
			List<Group> returnVal = new List<Group>();
			GroupTreeElement[] all = GroupStore.GroupsRoot();
			foreach (GroupTreeElement element in all)
			{
				// Each root is passed with its own id, no ancestors and all descendants, so the
				// result lists every root in load order, each followed by its name-sorted subtree.
				returnVal.AddRange(LoadFamily(element.Node.GroupId, element, false, true));
			}
			return returnVal.ToArray();
		}
		#endregion

		#region Accessible groups
		/// Get Accessible groups for the specific parent Group
		/// This method doesn't look at the securityLevels
		internal static Group[] GetAccessibleGroups(int parentGroupId, bool includeAncestors, bool includeDescendants)
		{
			List<Group> returnVal = new List<Group>();
			// Uses the dictionary, so any loaded group can be the start. An unknown id leaves the
			// result empty, and ancestors come first, root first, then the group, then its
			// descendants.
			var groupElement = GroupStore.Find(parentGroupId);
			if (groupElement != null)
			{
				returnVal.AddRange(LoadFamily(includeAncestors, includeDescendants, groupElement));
			}
			return returnVal.ToArray();
		}

		/// Get Accessible groups for the specific parent Groups
		/// This method doesn't look at the securityLevels
		public static int[] AccessibleGroupIds(ICollection<int> groupIds, bool includeAncestors, bool includeDescendants)
		{
			// The HashSet drops ids shared by overlapping families, for example a child whose
			// family is already inside its parent's. The output order is the set's order, not the
			// input order.
			HashSet<int> accessibleIds = new HashSet<int>();
			foreach (int groupId in groupIds)
			{
				int[] returnValue = AccessibleGroupIds(groupId, includeAncestors, includeDescendants);
				accessibleIds.UnionWith(returnValue);
			}
			int[] outArray = new int[accessibleIds.Count];
			accessibleIds.CopyTo(outArray, 0);
			return outArray;
		}
		/// Get Accessible groups for the specific parent Group
		/// This method doesn't look at the securityLevels
		public static int[] AccessibleGroupIds(int groupId, bool includeAncestors, bool includeDescendants)
		{
			return Utilities.ConvertAll(GetAccessibleGroups(groupId, includeAncestors, includeDescendants), group => group.GroupId);
		}
		#endregion

		#region Helpers


		private static Group[] LoadFamily(int groupId, GroupTreeElement groupRootElement, bool includeAncestors, bool includeDescendants)
		{
			// Searches only under the given root; a group outside that subtree gives an empty
			// array.
			GroupTreeElement currentElement = GroupTreeElement.Find(groupId, groupRootElement);
			List<Group> returnVal = new List<Group>();
			if (currentElement != null)
			{
				if (includeAncestors)
				{
					List<Group> ancestors = new List<Group>();
					currentElement.GetAllAncestors(ancestors);
					returnVal.AddRange(ancestors);
				}
				returnVal.Add(currentElement.Node);
				if (includeDescendants)
				{
					List<Group> descendants = new List<Group>();
					currentElement.GetAllChildren(descendants);
					returnVal.AddRange(descendants);
				}
			}
			return returnVal.ToArray();
		}

		/// <summary>
		/// Takes the element directly, so no search is needed; a null element gives an empty array.
		/// </summary>
		private static Group[] LoadFamily(bool includeAncestors, bool includeDescendants, GroupTreeElement selectedNode)
		{
			List<Group> returnVal = new List<Group>();
			if (selectedNode != null)
			{
				if (includeAncestors)
				{
					List<Group> ancestors = new List<Group>();
					selectedNode.GetAllAncestors(ancestors);
					returnVal.AddRange(ancestors);
				}
				returnVal.Add(selectedNode.Node);
				if (includeDescendants)
				{
					List<Group> descendants = new List<Group>();
					selectedNode.GetAllChildren(descendants);
					returnVal.AddRange(descendants);
				}
			}
			return returnVal.ToArray();
		}

		#endregion
	}
}
