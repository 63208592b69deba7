/*
 * GetLayoutItems loads every profile-tab layout along with the current role's permission for each
 * layout. It also loads the role-to-role access records grouped by layout, the region cache and
 * the person's role memberships. GetAccessibleLayouts then keeps the layouts that pass
 * LayoutDataAccess.GetCanAccessLayout, and each survivor becomes a LayoutListItem tile. The work
 * runs synchronously, so the returned Task is already complete.
 */
using AMSApp.ViewModels;

using DalneTor.Core;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Lists the profile tab layouts that the current user may view for a given person.
    /// </summary>
    public class ProfileLayoutItemLoader : IListItemLoader
    {
        /// <summary>
        /// Set once by the constructor and used by GetLayoutItems and Update.
        /// </summary>
        int _personId;
        SiteParametersContext _store;
        UserContext _userContext;

        public ProfileLayoutItemLoader(SiteParametersContext store, UserContext userContext, int personId)
        {
            _userContext = userContext;
            _store = store;
            _personId = personId;
        }

        /// <summary>
        /// This loader contributes no stored files.
        /// </summary>
        public IList<StoredFile> GetStoredFiles(IDataAccess dal)
        {
            return new List<StoredFile>();
        }

        /// <summary>
        /// A layout with no permission entry or no access records is dropped before the access
        /// check runs. The person's region and role ids come from their role memberships. The
        /// accessible regions are worked out from the current user's region.
        /// </summary>
        public static List<Layout> GetAccessibleLayouts(UserContext userContext, int personId, LayoutType layoutType, PageAction pageAction, RoleMember[] personRoleMembers, RegionCache regionCache, Layout[] layouts, Dictionary<int, List<LayoutRole2RoleAccess>> layoutRole2RoleAccess, Dictionary<int, LayoutPermission> layoutIdToLayoutPermission)
        {
            List<int> regionIds = personRoleMembers.Select(x => x.RegionId).ToList();
            int[] personRoleIds = personRoleMembers.Select(x => x.RoleId).ToArray();
            int[] accessibleRegionIds = regionCache.AccessibleRegionIds(userContext.Region, false, true);

            List<Layout> returnValue = new List<Layout>();
            foreach (Layout layout in layouts)
                if (layoutIdToLayoutPermission.TryGetValue(layout.LayoutId, out LayoutPermission layoutPermission))
                    if (layoutRole2RoleAccess.TryGetValue(layout.LayoutId, out List<LayoutRole2RoleAccess> access))
                        if (LayoutDataAccess.GetCanAccessLayout(userContext.User, userContext.Role, accessibleRegionIds, personId, personRoleIds, regionIds, pageAction, layout.LayoutId, access, layoutPermission, FP.UnknownId, layoutType))
                            returnValue.Add(layout);

            return returnValue;
        }

        public Task<List<ITileListItem>> GetLayoutItems(IDataAccess dal)
        {
            List<ITileListItem> returnValue = new List<ITileListItem>();

            PageAction pageAction = PageAction.View;
            LayoutType layoutType = LayoutType.ProfileTab;
            Layout[] layouts = dal.GetLayoutsByLayoutType(layoutType);

            List<int> layoutIds = layouts.Select(x => x.LayoutId).ToList();
            // ToDictionary needs at most one permission per layout id; a duplicate LayoutId
            // throws.
            Dictionary<int, LayoutPermission> layoutIdToLayoutPermission = LayoutPermissionDB.GetLayoutPermissionsByLayoutIdsRoleId(dal, layoutIds, _userContext.Role, _userContext.Region).ToDictionary(x => x.LayoutId);

            LayoutRole2RoleAccessType layoutRole2RoleAccessType = LayoutDataAccess.GetAccessType(pageAction, layoutType);
            // Grouping by LayoutId lets GetAccessibleLayouts look up all access records for a
            // layout in one step.
            Dictionary<int, List<LayoutRole2RoleAccess>> layoutRole2RoleAccess = dal.FindAllToRoleIdsByLayoutIdsFromRoleId(layoutIds, _userContext.Role, layoutRole2RoleAccessType).GroupBy(x => x.LayoutId).ToDictionary(x => x.Key, x => x.ToList());

            RegionCache regionCache = RegionManager.GetCache(dal.Orm);
            RoleMember[] personRoleMembers = dal.FindAllByPersonRoleRegion(null, _personId, -1, -1, -1, SiteHelper.GetStore(_userContext.Region, _userContext.Role));

            List<Layout> accessibleLayouts = GetAccessibleLayouts(_userContext, _personId, layoutType, pageAction, personRoleMembers, regionCache, layouts, layoutRole2RoleAccess, layoutIdToLayoutPermission);

            StoredFileImageUrlResolver imageResolver = new StoredFileImageUrlResolver(_store.SiteId);

            foreach (Layout layout in accessibleLayouts)
            {
                LayoutListItem item = new LayoutListItem(layout, "", _store, imageResolver);
                returnValue.Add(item);
            }

            // The list is already built, so it is wrapped in a completed task.
            return Task.FromResult(returnValue);
        }

        public void Update(ITileListItem newItem, ITileListItem existing)
        {
            // Merging a refreshed tile into an existing one is handed to
            // AssessmentLayoutItemLoader.Work, using this loader's store.
            AssessmentLayoutItemLoader.Work(newItem, existing, _store);
        }
    }
}
