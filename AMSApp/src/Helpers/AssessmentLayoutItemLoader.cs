/*
 * Builds the tiles for the assessments menu. Layouts visible on that menu are narrowed to those
 * the user's role and region may add to, paired with their assessment counts, and wrapped as
 * LayoutListItem objects sorted by text. A separate query collects the distinct icon file IDs of
 * visible layouts so their stored files can be fetched. Update carries the layout, description and
 * store from an existing tile onto a newly built one and has it refresh its image.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    public class AssessmentLayoutItemLoader : IListItemLoader
    {
        UserContext _userContext;
        SiteParametersContext _store;

        public AssessmentLayoutItemLoader(UserContext userContext, SiteParametersContext store)
        {
            _userContext = userContext;
            _store = store;
        }

        /// <summary>
        /// The icons of the layouts on the assessments menu.
        /// </summary>
        public IList<StoredFile> GetStoredFiles(IDataAccess dal)
        {
            // Layouts with an unknown icon ID are skipped, and Distinct keeps one ID per shared
            // icon, so two layouts with the same image fetch it once. Unlike GetLayoutItems, this
            // query applies no permission filter.
            var iconIds = dal.GetAssessmentLayoutsWithWizards()
                .Where(x => x.IsVisibleOnAssessmentsMenu && x.IconImage != FP.UnknownId)
                .Select(x => x.IconImage)
                .Distinct()
                .ToList();
            return dal.GetStoredFiles(iconIds);
        }

        public Task<List<ITileListItem>> GetLayoutItems(IDataAccess dal)
        {
            // The work runs synchronously, and the result is wrapped in an already completed task
            // to fit the interface.
            return Task.FromResult(GetLayoutItems(dal, _store, _userContext));
        }

        public static List<ITileListItem> GetLayoutItems(IDataAccess dal, SiteParametersContext store, UserContext userContext)
        {
            Dictionary<int, int> layoutIdToAssessmentCount = new Dictionary<int, int>();
            IList<Layout> layouts = dal.GetAssessmentLayoutsWithWizards()
                .Where(x => x.IsVisibleOnAssessmentsMenu)
                .OrderBy(x => x.ShortName)
                .ToList();
            // Permissions for all visible layouts are fetched in one call, keyed by the user's
            // role and region, before the list is narrowed.
            var layoutPermissions = LayoutPermissionDB.GetLayoutPermissionsByLayoutIdsRoleId(dal, layouts.Select(x => x.LayoutId).ToList(), userContext.Role, userContext.Region);
            layouts = GetLayoutsWhereCanAdd(layoutPermissions, layouts);
            // Counts are requested only for the layouts that passed the permission filter.
            layoutIdToAssessmentCount = dal.GetLayoutIdToAssessmentCountDictionary(layouts.Select(x => x.LayoutId).ToList());
            return GetLayoutItems(store.SiteId, store, layouts, layoutIdToAssessmentCount);
        }

        public static IList<Layout> GetLayoutsWhereCanAdd(IEnumerable<LayoutPermission> layoutPermissions, IEnumerable<Layout> layouts)
        {
            List<Layout> list = new List<Layout>();
            foreach (var layout in layouts)
            {
                // Only the first permission row with a matching layout ID counts. A layout with no
                // row is left out, and so is one whose row has CanAdd false.
                var layoutPermission = layoutPermissions.Where(x => x.LayoutId == layout.LayoutId).FirstOrDefault();
                if (layoutPermission != null && layoutPermission.CanAdd)
                {
                    list.Add(layout);
                }
            }
            return list;
        }

        public static List<ITileListItem> GetLayoutItems(int siteId, SiteParametersContext store, IList<Layout> layouts, Dictionary<int, int> layoutIdToAssessmentCount)
        {
            var list = new List<ITileListItem>();
            var urlResolver = new StoredFileImageUrlResolver(siteId);
            foreach (var layout in layouts)
            {
                int count = 0;
                // A layout missing from the dictionary shows a count of 0, because TryGetValue
                // sets the out value to its default when the key is absent. For example, with no
                // entry for layout 7, its tile shows "0".
                layoutIdToAssessmentCount.TryGetValue(layout.LayoutId, out count);
                LayoutListItem item = new LayoutListItem(layout, count.ToString(CultureInfo.CurrentUICulture), store, urlResolver);
                list.Add(item);
            }
            // The final order is by tile text, so the earlier ShortName ordering does not decide
            // the result.
            return list.OrderBy(x => x.Text).ToList();
        }

        public void Update(ITileListItem newItem, ITileListItem existing)
        {
            Work(newItem, existing, _store);
        }

        public static void Work(ITileListItem newItem, ITileListItem existing, SiteParametersContext store)
        {
            // Both casts throw InvalidCastException if either item is not a LayoutListItem.
            var newLayoutItem = (LayoutListItem)newItem;
            var layoutItem = (LayoutListItem)existing;

            newLayoutItem.Store = store;
            newLayoutItem.Layout = layoutItem.Layout;
            newLayoutItem.Description = layoutItem.Description;
            // Called last, after the store, layout and description have been copied onto the new
            // item.
            newLayoutItem.TriggerImageChanged();
        }
    }
}
