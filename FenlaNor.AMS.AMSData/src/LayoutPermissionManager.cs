/*
 * Answers which layouts a role may add, copy, edit or view, using an in-memory copy of every
 * layout permission row plus each layout's active flag and type. The nested store loads that copy
 * through the ORM and keeps it for 30 minutes by UTC clock. Once that time has passed, it reloads
 * on the next lookup made with a non-null ORM. Lookups filter one role's permissions by layout
 * ids, active state and layout type. GetPermittedLayoutIds then tests the first permission of each
 * layout against five scopes (creator, about me, own-region groups, other-region groups,
 * existence) and returns the passing layout ids per scope or merged into one set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class LayoutPermissionManager
    {
        #region Load and Refresh
        /// <summary>
        /// Always use this method to load permissions from database.
        /// </summary>
        public static void LoadFromDb(DalneTor.Metadata.IOrm orm)
        {
            // Replaces the cache unconditionally and restarts the 30-minute validity window,
            // whether or not the cache was stale.
            LayoutPermissionStore.LoadFromDb(orm);
        }

        /// <summary>
        /// The method will refresh the data from the db iff the time limit (currently 30mins) is exceeded.
        /// </summary>
        /// <param name="orm">Orm used to reload the data; when null, no refresh takes place.</param>
        public static void RefreshIfStale(DalneTor.Metadata.IOrm orm)
        {
            // A store that has never been loaded counts as stale, so the first call with a
            // non-null orm performs the initial load.
            LayoutPermissionStore.RefreshIfStale(orm);
        }

        #endregion Load and Refresh

        #region Combine


        /// <summary>
        /// Combines the given arrays of layout ids into a single set. Null arrays are skipped.
        /// </summary>
        public static HashSet<int> CombineLayoutIds(int[][] sourceLayoutIds)
        {
            HashSet<int> layoutIds = new HashSet<int>();
            // Duplicates across arrays collapse into one entry; e.g. {1,2}, null, {2,3} gives
            // {1,2,3}. The outer array itself must be non-null, since its Length is read.
            for (int i = 0; i < sourceLayoutIds.Length; i++)
            {
                if (sourceLayoutIds[i] != null)
                {
                    layoutIds.UnionWith(sourceLayoutIds[i]);
                }
            }
            return layoutIds;
        }
        #endregion Combine
        
        /// <summary>
        /// Find permissions for a role and a given list of layout ids. Optionally only active layouts.
        /// </summary>
        /// <param name="orm">Used to refresh the cached permissions when they are stale.</param>
        public static List<LayoutPermission> FindAllByRoleIdLayoutIds(DalneTor.Metadata.IOrm orm, int roleId, ICollection<int> layoutIds, bool activeOnly, ICollection<LayoutType> layoutTypes)
        {
            // Delegates straight to the store, so a stale cache is reloaded here before filtering
            // whenever orm is non-null.
            return LayoutPermissionStore.FindAllByRoleIdLayoutIds(orm, roleId, layoutIds, activeOnly, layoutTypes);
        }

        #region GetPermittedLayoutIds

        /// <summary>
        /// Calls GetPermittedLayoutIds without restricting the layout ids
        /// </summary>
        public static HashSet<int> GetPermittedLayoutIds(DalneTor.Metadata.IOrm orm, int roleId, PageAction accessType)
        {
            // The single -1 is the sentinel that LoadMyPermissions turns into null, which the
            // store reads as every layout of this role.
            return GetPermittedLayoutIds(orm, roleId, accessType, new int[] { -1 });
        }

        /// <summary>
        /// Get permitted LayoutIds for the given role and access type.
        /// </summary>
        /// <param name="restrictToLayoutIds">A list of LayoutIds to restrict the results to. If restrictToLayoutIds has Count of 1 and its value is -1, it will be ignored.</param>
        public static HashSet<int> GetPermittedLayoutIds(DalneTor.Metadata.IOrm orm, int roleId, PageAction accessType, IList<int> restrictToLayoutIds)
        {
            // Empty, non-null arrays tell the ref overload to compute every scope; passing null
            // for one of them would skip that scope.
            int[] layoutIdsCreator = new int[0], layoutIdsAboutMe = new int[0], layoutIdsGroupMyRegion = new int[0],
                layoutIdsGroupOtherRegions = new int[0], layoutIdsExistence = new int[0];

            // activeOnly false and null layoutTypes mean inactive layouts and layouts of every
            // type are included.
            GetPermittedLayoutIds(orm, roleId, accessType,
                restrictToLayoutIds, ref layoutIdsCreator, ref layoutIdsAboutMe, ref layoutIdsGroupMyRegion,
                ref layoutIdsGroupOtherRegions, ref layoutIdsExistence, false, null);

            // Union the results; return.
            return CombineLayoutIds(new int[][] { layoutIdsCreator, layoutIdsAboutMe, layoutIdsGroupMyRegion, layoutIdsGroupOtherRegions, layoutIdsExistence });
        }

        private static List<LayoutPermission> LoadMyPermissions(DalneTor.Metadata.IOrm orm, int roleId, IList<int> restrictToLayoutIds, bool activeOnly, IList<LayoutType> layoutTypes)
        {
            // Only the exact one-element list {-1} is treated as no restriction; e.g. {-1, 5}
            // keeps filtering and matches only layout ids -1 and 5.
            if (restrictToLayoutIds != null && restrictToLayoutIds.Count == 1 && restrictToLayoutIds[0] == -1)
            {
                restrictToLayoutIds = null;
            }

            return FindAllByRoleIdLayoutIds(orm, roleId, restrictToLayoutIds, activeOnly, layoutTypes);
        }

        /// <summary>
        /// Linear scan that returns the first permission with that layout id, or null when none
        /// matches; on the grouped list from the store this is the first entry of that layout's
        /// block.
        /// </summary>
        private static LayoutPermission FindPermissionByLayout(List<LayoutPermission> permissions, int layoutId)
        {
            for (int i = 0; i < permissions.Count; i++)
            {
                if (permissions[i].LayoutId == layoutId)
                {
                    return permissions[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Creator scope: Add and Copy both need CanAdd here, unlike the other scopes, where Copy
        /// uses the edit flag. Any other PageAction value throws ArgumentOutOfRangeException.
        /// </summary>
        private static bool TestLayoutPermissionCreator(PageAction accessType, LayoutPermission layoutPermission)
        {
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Copy:
                    return layoutPermission.CanAdd;
                case PageAction.Edit:
                    return layoutPermission.CanEditIfCreatedByMe;
                case PageAction.View:
                    return layoutPermission.CanViewIfCreatedByMe;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType);
            }
        }

        /// <summary>
        /// About-me scope: Copy counts as editing, so it needs CanEditIfAboutMe rather than CanAdd.
        /// </summary>
        private static bool TestLayoutPermissionAboutMe(PageAction accessType, LayoutPermission layoutPermission)
        {
            switch (accessType)
            {
                case PageAction.Add:
                    return layoutPermission.CanAdd;
                case PageAction.Edit:
                case PageAction.Copy:
                    return layoutPermission.CanEditIfAboutMe;
                case PageAction.View:
                    return layoutPermission.CanViewIfAboutMe;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType);
            }
        }

        /// <summary>
        /// Same mapping as the about-me test, but read from the own-region group flags.
        /// </summary>
        private static bool TestLayoutPermissionGroupMyRegion(PageAction accessType, LayoutPermission layoutPermission)
        {
            switch (accessType)
            {
                case PageAction.Add:
                    return layoutPermission.CanAdd;
                case PageAction.Edit:
                case PageAction.Copy:
                    return layoutPermission.CanEditGroupsMyRegion;
                case PageAction.View:
                    return layoutPermission.CanViewGroupsMyRegion;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType);
            }
        }

        /// <summary>
        /// Same mapping again, read from the other-region group flags.
        /// </summary>
        private static bool TestLayoutPermissionGroupOtherRegions(PageAction accessType, LayoutPermission layoutPermission)
        {
            switch (accessType)
            {
                case PageAction.Add:
                    return layoutPermission.CanAdd;
                case PageAction.Edit:
                case PageAction.Copy:
                    return layoutPermission.CanEditGroupsOtherRegions;
                case PageAction.View:
                    return layoutPermission.CanViewGroupsOtherRegions;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType);
            }
        }

        /// <summary>
        /// Existence only ever grants viewing; Add, Edit and Copy always return false, so this
        /// scope stays empty for those access types.
        /// </summary>
        private static bool TestLayoutPermissionExistence(PageAction accessType, LayoutPermission layoutPermission)
        {
            switch (accessType)
            {
                case PageAction.Add:
                case PageAction.Edit:
                case PageAction.Copy:
                    return false;
                case PageAction.View:
                    return layoutPermission.Existence;
                default:
                    throw new ArgumentOutOfRangeException("accessType", "Unexpected access type = " + accessType);
            }
        }

        /// <summary>
        /// Each ref array acts as an in/out switch. Null on entry means that scope is neither
        /// tested nor written; non-null means it is replaced with the ids that pass. activeOnly and
        /// layoutTypes are passed to the store's filters, and restrictToLayoutIds keeps the {-1}
        /// sentinel meaning. An access type other than Add, Copy, Edit or View throws only once a
        /// permission is tested for a requested scope, so an empty permission list never throws.
        /// </summary>
        public static void GetPermittedLayoutIds(DalneTor.Metadata.IOrm orm, int roleId, PageAction accessType,
            IList<int> restrictToLayoutIds, ref int[] layoutIdsCreator, ref int[] layoutIdsAboutMe, ref int[] layoutIdsGroupMyRegion,
            ref int[] layoutIdsGroupOtherRegions, ref int[] layoutIdsExistence, bool activeOnly, IList<LayoutType> layoutTypes)
        {
            List<int> creator = new List<int>();
            List<int> aboutMe = new List<int>();
            List<int> groupMyRegion = new List<int>();
            List<int> groupOtherRegions = new List<int>();
            List<int> existence = new List<int>();

            // Load all my permissions
            List<LayoutPermission> myPermissions = LoadMyPermissions(orm, roleId, restrictToLayoutIds, activeOnly, layoutTypes);

            // To loop all permissions and test...
            int? currentLayoutId = null;
            int arrayLength = myPermissions.Count;
            for (int i = 0; i < arrayLength; i++)
            {
                int loopLayoutId = myPermissions[i].LayoutId;

                // The store returns each layout's permissions as one contiguous block, so
                // comparing with the previous layout id tests each layout once. For example,
                // layout ids 7, 7, 9 test 7 and 9, and the second row for 7 is never examined.
                if (loopLayoutId != currentLayoutId)
                {
                    // New layout id - so test this one
                    LayoutPermission layoutPermission = FindPermissionByLayout(myPermissions, loopLayoutId);

                    if (layoutPermission != null)
                    {
                        if (layoutIdsCreator != null)
                        {
                            if (TestLayoutPermissionCreator(accessType, layoutPermission))
                            {
                                creator.Add(loopLayoutId);
                            }
                        }
                        if (layoutIdsAboutMe != null)
                        {
                            if (TestLayoutPermissionAboutMe(accessType, layoutPermission))
                            {
                                aboutMe.Add(loopLayoutId);
                            }
                        }
                        if (layoutIdsGroupMyRegion != null)
                        {
                            if (TestLayoutPermissionGroupMyRegion(accessType, layoutPermission))
                            {
                                groupMyRegion.Add(loopLayoutId);
                            }
                        }
                        if (layoutIdsGroupOtherRegions != null)
                        {
                            if (TestLayoutPermissionGroupOtherRegions(accessType, layoutPermission))
                            {
                                groupOtherRegions.Add(loopLayoutId);
                            }
                        }
                        if (layoutIdsExistence != null)
                        {
                            if (TestLayoutPermissionExistence(accessType, layoutPermission))
                            {
                                existence.Add(loopLayoutId);
                            }
                        }
                    }
                    // Updated whether or not a permission was found, so the rest of this layout's
                    // block is skipped.
                    currentLayoutId = loopLayoutId;
                }
            }

            // Results are written back only for the scopes the caller requested. Ids keep the
            // order the store returned them in, with no duplicates, since each layout is tested
            // once.
            if (layoutIdsCreator != null)
            {
                layoutIdsCreator = creator.ToArray();
            }
            if (layoutIdsAboutMe != null)
            {
                layoutIdsAboutMe = aboutMe.ToArray();
            }
            if (layoutIdsGroupMyRegion != null)
            {
                layoutIdsGroupMyRegion = groupMyRegion.ToArray();
            }
            if (layoutIdsGroupOtherRegions != null)
            {
                layoutIdsGroupOtherRegions = groupOtherRegions.ToArray();
            }
            if (layoutIdsExistence != null)
            {
                layoutIdsExistence = existence.ToArray();
            }
        }

        #endregion GetPermittedLayoutIds


        /// <summary>
        /// Provides access to permissions by caching the entire permissions table in memory for fast access.
        /// The cache is reloaded from the database once it is stale.
        /// </summary>
        private static class LayoutPermissionStore
        {
            /// <summary>
            /// Starts at MinValue so the very first RefreshIfStale with a non-null orm loads the
            /// cache.
            /// </summary>
            private static DateTime _validUntil = DateTime.MinValue;
            private const int _timeoutMins = 30; // The amount of time between data refreshes to fetch the latest changes from the database.

            /// <summary>
            /// Permissions keyed by role id, then by layout id; each list holds all rows for that
            /// pair in load order. It stays null until the first load.
            /// </summary>
            private static Dictionary<int, Dictionary<int, List<LayoutPermission>>> _permissions;
            /// <summary>
            /// Active flag per layout id, read only by the activeOnly filter; a layout missing here
            /// is treated as inactive.
            /// </summary>
            private static Dictionary<int, bool> _layoutIsActive;
            private static Dictionary<int, LayoutType> _layoutTypes;

            public static void LoadFromDb(DalneTor.Metadata.IOrm orm)
            {
                // _validUntil is moved only after both loads return. If either load throws, the
                // expiry stays in the past and the next lookup with an orm tries again, though
                // _permissions may already hold the new data by then.
                _permissions = LoadValues(orm);
                LoadActiveAndTypeValues(orm);

                _validUntil = DateTime.UtcNow.AddMinutes(_timeoutMins);
            }

            public static void RefreshIfStale(DalneTor.Metadata.IOrm orm)
            {
                // A null orm skips the reload and keeps serving the old data, even after it has
                // expired.
                if (DateTime.UtcNow > _validUntil  &&  orm != null)
                {
                    LoadFromDb(orm);
                }
            }

            private static Dictionary<int, Dictionary<int, List<LayoutPermission>>> LoadValues(DalneTor.Metadata.IOrm orm)
            {
                // Loads every permission row in one call; the loop below groups the rows into the
                // nested role/layout map.
                LayoutPermission[] permissions = LayoutPermissionOrm.FindAll(orm, null
                    , null, null, -1);
                Dictionary<int, Dictionary<int, List<LayoutPermission>>> result
                    = new Dictionary<int, Dictionary<int, List<LayoutPermission>>>();
                foreach (var permission in permissions)
                {
                    Dictionary<int, List<LayoutPermission>> rolePermissions;
                    // Inner dictionaries and lists are created the first time a role or layout is
                    // seen, so roles with no rows have no entry at all.
                    if (!result.TryGetValue(permission.RoleId, out rolePermissions))
                    {
                        rolePermissions = new Dictionary<int, List<LayoutPermission>>();
                        result[permission.RoleId] = rolePermissions;
                    }

                    int layoutId = permission.LayoutId;
                    List<LayoutPermission> permissionList;
                    if (!rolePermissions.TryGetValue(layoutId, out permissionList))
                    {
                        permissionList = new List<LayoutPermission>();
                        rolePermissions[layoutId] = permissionList;
                    }
                    permissionList.Add(permission);
                }
                return result;
            }


            private static void LoadActiveAndTypeValues(DalneTor.Metadata.IOrm orm)
            {
                // Fetches all layouts with only the fields that the active and type maps need.
                Layout[] layouts = LayoutOrm.FindAll(orm, new LayoutFieldIndex[] { LayoutFieldIndex.fldLayout, LayoutFieldIndex.fldIsActive, LayoutFieldIndex.fldLayoutType }
                    , null, null, -1);
                Dictionary<int, bool> active = new Dictionary<int, bool>(layouts.Length);
                Dictionary<int, LayoutType> types = new Dictionary<int, LayoutType>(layouts.Length);
                foreach (var layout in layouts)
                {
                    // Indexer assignment means a repeated layout id keeps the values from its last
                    // row.
                    active[layout.LayoutId] = layout.IsActive;
                    // The stored type value is cast to the LayoutType enum without a range check.
                    types[layout.LayoutId] = (LayoutType)layout.LayoutType;
                }
                // Both maps are built in locals and assigned only after the loop, so the fields
                // never point at a half-filled dictionary.
                _layoutIsActive = active;
                _layoutTypes = types;
            }

            /// <summary>
            /// Refreshes the cache if stale, then returns the matching permissions.
            /// </summary>
            public static List<LayoutPermission> FindAllByRoleIdLayoutIds(DalneTor.Metadata.IOrm orm, int roleId, ICollection<int> layoutIds,
                bool activeOnly, ICollection<LayoutType> layoutTypes)
            {
                // The cache must already be loaded, either earlier or by this call with a non-null
                // orm; otherwise _permissions is still null when it is read below.
                RefreshIfStale(orm); 
                List<LayoutPermission> result = new List<LayoutPermission>();
                Dictionary<int, List<LayoutPermission>> permissions;
                // An unknown role yields an empty list rather than null.
                if (_permissions.TryGetValue(roleId, out permissions))
                {
                    foreach (var layoutPermission in permissions)
                    {
                        int layoutId = layoutPermission.Key;
                        bool valid = true;
                        // A null layoutIds means no filtering by id.
                        if (valid && layoutIds != null && !layoutIds.Contains(layoutId))
                        {
                            // It's not in the requested list of layout ids
                            valid = false;
                        }

                        if (valid)
                        {
                            if (activeOnly)
                            {
                                bool isActive;
                                if (!_layoutIsActive.TryGetValue(layoutId, out isActive) || !isActive)
                                {
                                    // It's inactive or unknown - skip
                                    valid = false;
                                }
                            }
                        }

                        // A null or empty layoutTypes disables the type filter. When types are
                        // given, layouts of any other type, or of unknown type, are dropped.
                        if (valid && layoutTypes != null && layoutTypes.Count > 0)
                        {
                            LayoutType layoutTypeStored;
                            if (!_layoutTypes.TryGetValue(layoutId, out layoutTypeStored) || !layoutTypes.Contains(layoutTypeStored))
                            {
                                // It isn't the requested type
                                valid = false;
                            }
                        }

                        if (valid)
                        {
                            // All rows of a passing layout are added together, which keeps each
                            // layout contiguous for the scan in GetPermittedLayoutIds.
                            result.AddRange(layoutPermission.Value);
                        }
                    }
                }
                return result;
            }
        }


    }
}
