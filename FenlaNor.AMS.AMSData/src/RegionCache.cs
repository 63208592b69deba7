/*
 * Builds an in-memory tree from a flat array of regions and answers lookups against it. The
 * lookups cover finding a region by id or by DNS hint, walking up to ancestors or down to
 * descendants, and picking the nearest region on the path to the root that satisfies a condition.
 * The tree is built once in the constructor and never changed afterwards. All lookups search from
 * the single root chosen while building, so regions attached under another root are never found.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Lookups that miss either throw InvalidOperationException or return null, "", 0 or a default
    /// value, depending on the mustBeFound flag or the method.
    /// </summary>
    public sealed class RegionCache
    {
        //--- Make a region tree ---

        private readonly RegionTreeElement _root;

        public RegionCache(Region[] regions)
        {
            if (regions == null) { throw new ArgumentNullException("regions"); }
            // The regions array is only read here; the tree holds its own nodes, each wrapping one
            // Region.
            _root = LoadRegionTree(regions);
        }

        /// <summary>
        /// Runs in two passes. The first pass wraps every region in a node and records its id at
        /// the same index. The second pass links each node to its parent. Example: (1, parent 1),
        /// (2, parent 1), (3, parent 2) gives root 1 with child 2, and 2 has child 3.
        /// </summary>
        private static RegionTreeElement LoadRegionTree(Region[] regions)
        {
            RegionTreeElement[] nodes = new RegionTreeElement[regions.Length];
            int[] regionIds = new int[regions.Length];
            RegionTreeElement rootNode = null;
            for (int n = 0; n < regions.Length; n++)
            {
                nodes[n] = new RegionTreeElement(regions[n]);
                regionIds[n] = regions[n].RegionId;
            }
            for (int n = 0; n < regions.Length; n++)
            {
                int parentIndex = -1;
                // A region that names itself as parent is treated as a root candidate.
                if (regions[n].ParentRegionId == regions[n].RegionId)
                {
                    parentIndex = -1;
                }
                else
                {
                    // Array.IndexOf returns the first index holding that id, so when ids repeat,
                    // children attach to the first occurrence. An unknown parent id gives -1,
                    // which makes the node a root candidate.
                    parentIndex = Array.IndexOf(regionIds, regions[n].ParentRegionId);
                }
                if (parentIndex >= 0)
                {
                    nodes[n].Parent = nodes[parentIndex];
                    nodes[parentIndex].Children.Add(nodes[n]);
                }
                else
                {
                    // Only the first root candidate in array order becomes the root. Later
                    // candidates stay in their own detached trees, which no search reaches.
                    if (rootNode == null)
                    {
                        rootNode = nodes[n];
                    }
                }
            }
            if (rootNode == null)
            {
                throw new InvalidOperationException("Did not find root region");
            }
            return rootNode;
        }

        public Region Find(int regionId, bool mustBeFound)
        {
            return Find(_root, regionId, mustBeFound);
        }

        /// <summary>
        /// Searches depth-first from the root, visiting children in the order of the input array,
        /// and returns the first node whose id matches.
        /// </summary>
        private Region Find(RegionTreeElement root, int regionId, bool mustBeFound)
        {
            RegionTreeElement result = RegionTreeElement.Find(regionId, root);
            if (result != null)
            {
                return result.Node;
            }
            if (mustBeFound)
            {
                throw new InvalidOperationException("Missing regionId = " + regionId + " from RegionCache");
            }
            return null;
        }

        public Region FindByDnsSafeHostNoDB(string dnsSafeHost, bool mustBeFound)
        {
            // Returns the first node in preorder whose non-empty DnsHint is a case-insensitive
            // prefix of the host. A parent is tested before its children, so a hint on an ancestor
            // wins over one on a descendant.
            RegionTreeElement result = RegionTreeElement.FindByDnsSafeHost(dnsSafeHost, _root);
            if (result != null)
            {
                return result.Node;
            }
            if (mustBeFound)
            {
                throw new InvalidOperationException("Missing dnsSafeHost = " + dnsSafeHost + " from RegionCache");
            }
            return null;
        }

        public void FindGameAnalysisCallType(int fromRegionId, out string callType, out int codingLevel, bool mustBeFound)
        {
            // These defaults are what callers get back when no region on the path defines a call
            // type and mustBeFound is false.
            callType = "";
            codingLevel = -1;
            Region match = FindMatchForRegionOrAncestors(fromRegionId, mustBeFound, (region) =>
            {
                return !string.IsNullOrEmpty(region.GameAnalysisCallType);
            });
            if (match != null)
            {
                callType = match.GameAnalysisCallType;
                codingLevel = match.GameAnalysisCodingLevel;
            }
        }

        public string FindGameAnalysisConnectionStringName(int fromRegionId, bool mustBeFound)
        {
            Region match = FindMatchForRegionOrAncestors(fromRegionId, mustBeFound, (region) =>
            {
                return !string.IsNullOrEmpty(region.GameAnalysisConnectionStringName);
            });
            if (match != null)
            {
                return match.GameAnalysisConnectionStringName;
            }
            return "";
        }

        /// <summary>
        /// Only the product numbers listed in the switch produce parameters; every other value,
        /// including the default that FindProductNumber returns, gives null.
        /// </summary>
        public ProductParams FindProductParams(int fromRegionId, bool mustBeFound)
        {
            ProductNumber num = FindProductNumber(fromRegionId, mustBeFound);
            ProductNumber productNumber = num;
            switch ((int)productNumber)
            {
                case 5:
                case 6:
                case 10:
                case 14:
                case 15:
                case 18:
                case 20:
                    return ProductParams.InitProductParams(num);
            }
            return null;
        }

        public ProductNumber FindProductNumber(int fromRegionId, bool mustBeFound)
        {
            // A null predicate matches the first region tested, which is the region itself, so
            // this reads the product number of fromRegionId directly. If the id is unknown, the
            // default below is used instead.
            Region match = FindMatchForRegionOrAncestors(fromRegionId, mustBeFound, null);
            if (match != null)
            {
                return (ProductNumber)match.ProductNumber;
            }
            return (ProductNumber)28;
        }

        /// <summary>
        /// Returns the nearest region, starting with the region itself and moving toward the root,
        /// that satisfies the predicate. Example: for the chain A &gt; B &gt; C with a predicate
        /// true for A and B, a search from C returns B. An unknown id yields an empty list, so the
        /// method throws or returns null.
        /// </summary>
        public Region FindMatchForRegionOrAncestors(int fromRegionId, bool mustBeFound, Predicate<Region> predicate)
        {
            Region[] ancestorsWithSelf = GetAccessibleRegions(fromRegionId, true, false);
            // The list is ordered root first and self last, so walking it backwards tests the
            // closest regions first.
            for (int n = ancestorsWithSelf.Length - 1; n >= 0; n--)
            {
                if (predicate == null || predicate(ancestorsWithSelf[n]))
                {
                    return ancestorsWithSelf[n];
                }
            }
            if (mustBeFound)
            {
                throw new InvalidOperationException("Did not find matching region from region = " + fromRegionId);
            }
            return null;
        }

        public string FindRegionName(int regionId)
        {
            Region region = Find(regionId, false);
            if (region != null)
            {
                return region.Text;
            }
            return string.Empty;
        }

        public string FindRegionShortName(int regionId)
        {
            Region region = Find(regionId, false);
            if (region != null)
            {
                return region.ShortName;
            }
            return string.Empty;
        }

        public int FindRegionBackgroundColor(int regionId)
        {
            Region region = Find(regionId, false);
            if (region != null)
            {
                return region.BackgroundColor;
            }
            return 0;
        }

        public int FindRegionForegroundColor(int regionId)
        {
            Region region = Find(regionId, false);
            if (region != null)
            {
                return region.ForegroundColor;
            }
            return 0;
        }

        public Region[] GetAllRegions()
        {
            int rootRegionId = _root.Node.RegionId;
            // Gives the root followed by every reachable region, in the depth-first, name-sorted
            // order that LoadFamily produces.
            return LoadFamily(rootRegionId, _root, false, true);
        }

        public Region[] GetAccessibleRegions(int regionId, bool includeAncestors, bool includeDescendants)
        {
            return LoadFamily(regionId, _root, includeAncestors, includeDescendants);
        }

        /// <summary>
        /// Returns ids ordered upward from the region toward the root. Example: for 1 &gt; 2 &gt; 3
        /// with regionId 3 and includeSelf false, the list [1,2,3] is cut to [1,2] and then
        /// reversed to [2,1].
        /// </summary>
        public int[] GetAncestorsInAscendingOrder(int regionId, bool includeSelf)
        {
            int[] result = new int[0];
            Region[] ancestorsWithSelf = GetAccessibleRegions(regionId, true, false);
            if (ancestorsWithSelf.Length > 0)
            {
                int ancestorCount = ancestorsWithSelf.Length;
                if (!includeSelf)
                {
                    // Self is the last element of the list, so shortening the count by one drops
                    // it.
                    ancestorCount = ancestorsWithSelf.Length - 1;
                }
                result = new int[ancestorCount];
                for (int n = 0; n < ancestorCount; n++)
                {
                    result[n] = ancestorsWithSelf[n].RegionId;
                }
            }
            Array.Reverse(result);
            return result;
        }

        /// <summary>
        /// Returns the region followed by its descendants in preorder, with siblings sorted by
        /// Text. When includeSelf is false the start index moves to 1, which skips the region
        /// itself at index 0. An unknown id gives an empty array.
        /// </summary>
        public int[] GetChildrenInDepthFirstOrder(int regionId, bool includeSelf)
        {
            int[] result = new int[0];
            Region[] node = GetAccessibleRegions(regionId, false, true);
            if (node.Length > 0)
            {
                int nodeCount = node.Length;
                int n = 0;
                if (!includeSelf)
                {
                    nodeCount = node.Length - 1;
                    n = 1;
                }
                result = new int[nodeCount];
                int j = 0;
                for (; n < node.Length; n++)
                {
                    j++;
                    result[j - 1] = node[n].RegionId;
                }
            }
            return result;
        }

        public int[] AccessibleRegionIds(int regionId, bool includeAncestors, bool includeDescendants)
        {
            Region[] node = GetAccessibleRegions(regionId, includeAncestors, includeDescendants);
            int[] result = new int[node.Length];
            for (int n = 0; n < node.Length; n++)
            {
                result[n] = node[n].RegionId;
            }
            return result;
        }

        /// <summary>
        /// Builds the union of each region's family and removes duplicate ids. Ids keep the order
        /// in which they were first seen. List.Contains makes each check linear in the size of the
        /// union built so far.
        /// </summary>
        public int[] AccessibleRegionIds(int[] regionIds, bool includeAncestors, bool includeDescendants)
        {
            List<int> union = new List<int>();
            for (int n = 0; n < regionIds.Length; n++)
            {
                int regionId = regionIds[n];
                Region[] familyMembers = GetAccessibleRegions(regionId, includeAncestors, includeDescendants);
                for (int j = 0; j < familyMembers.Length; j++)
                {
                    if (!union.Contains(familyMembers[j].RegionId))
                    {
                        union.Add(familyMembers[j].RegionId);
                    }
                }
            }
            return union.ToArray();
        }

        /// <summary>
        /// Assembles the result as ancestors from the root downward, then the node itself, then its
        /// descendants in depth-first order. An id that is not in the tree yields an empty array
        /// rather than an exception.
        /// </summary>
        private Region[] LoadFamily(int regionId, RegionTreeElement regionRootElement, bool includeAncestors, bool includeDescendants)
        {
            List<Region> list = new List<Region>();
            RegionTreeElement node = RegionTreeElement.Find(regionId, regionRootElement);
            if (node != null)
            {
                if (includeAncestors)
                {
                    List<Region> ancestors = new List<Region>();
                    // GetAllAncestors inserts each parent at index 0 while climbing, which leaves
                    // the root at the front.
                    node.GetAllAncestors(ancestors);
                    list.AddRange(ancestors);
                }
                list.Add(node.Node);
                if (includeDescendants)
                {
                    List<Region> descendants = new List<Region>();
                    node.GetAllChildren(descendants);
                    list.AddRange(descendants);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Counts parent steps up to the root, so the root is level 0. Example: for root &gt; 2
        /// &gt; 3, region 3 gives 2.
        /// </summary>
        public int GetRegionLevel(int regionId)
        {
            RegionTreeElement node = RegionTreeElement.Find(regionId, _root);
            int result = 0;
            do
            {
                if (node == _root)
                {
                    return result;
                }
                result++;
                if (node.Parent == null)
                {
                    return result;
                }
                node = node.Parent;
            } while (result <= 100);
            return result;
        }

        /// <summary>
        /// A node in the tree. Parent is set only while the tree is built; Children keeps the order
        /// of the input array.
        /// </summary>
        private sealed class RegionTreeElement
        {
            public RegionTreeElement Parent { get; set; }

            public Region Node { get; private set; }

            public List<RegionTreeElement> Children { get; private set; }

            public RegionTreeElement(Region region)
            {
                Node = region;
                Parent = null;
                Children = new List<RegionTreeElement>();
            }

            public void GetAllAncestors(List<Region> theList)
            {
                if (Parent != null)
                {
                    theList.Insert(0, Parent.Node);
                    Parent.GetAllAncestors(theList);
                }
            }

            /// <summary>
            /// Sorts a copy of Children by Text, so the stored order, which Find and
            /// FindByDnsSafeHost depend on, stays unchanged.
            /// </summary>
            public void GetAllChildren(List<Region> theList)
            {
                if (Children.Count > 0)
                {
                    RegionTreeElement[] kids = Children.ToArray();
                    Array.Sort(kids, CompareByText);
                    for (int n = 0; n < kids.Length; n++)
                    {
                        theList.Add(kids[n].Node);
                        kids[n].GetAllChildren(theList);
                    }
                }
            }

            public static RegionTreeElement Find(int regionId, RegionTreeElement currentNode)
            {
                if (currentNode.Node.RegionId == regionId)
                {
                    return currentNode;
                }
                RegionTreeElement result = null;
                foreach (RegionTreeElement kid in currentNode.Children)
                {
                    result = Find(regionId, kid);
                    if (result != null)
                    {
                        break;
                    }
                }
                return result;
            }

            public static RegionTreeElement FindByDnsSafeHost(string dnsSafeHost, RegionTreeElement currentNode)
            {
                if (!string.IsNullOrEmpty(currentNode.Node.DnsHint) && dnsSafeHost.StartsWith(currentNode.Node.DnsHint, StringComparison.OrdinalIgnoreCase))
                {
                    return currentNode;
                }
                RegionTreeElement result = null;
                foreach (RegionTreeElement kid in currentNode.Children)
                {
                    result = FindByDnsSafeHost(dnsSafeHost, kid);
                    if (result != null)
                    {
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Compares ordinally and ignores case, so sibling order does not depend on the current
            /// culture.
            /// </summary>
            private static int CompareByText(RegionTreeElement regionTreeElement1, RegionTreeElement regionTreeElement2)
            {
                return string.Compare(regionTreeElement1.Node.Text, regionTreeElement2.Node.Text, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
