using System.Collections.Generic;
using System.Linq;

using DalneTor.GameAnalysis;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The rows of the app's side menu: the entries MenuHelper grants the user, in the user's sort
    /// order, each with its caption and the MenuItem number as its value.
    /// </summary>
    public static class AppMenuHelper
    {
        public static IList<IListItem> GetMenuItems(IDataAccess dal, int personId, int roleId, int roleMembershipId, int regionId, SiteParametersContext store, IAMSStrings amsStrings, IPlatformApp platformApp, ProductParams productParams)
        {
            return MenuHelper.GetSortedMenuItems(dal, personId, roleId, roleMembershipId, regionId, store, platformApp, productParams)
                .Select(x => (IListItem)new ListControlValue(MenuHelper.GetMenuItemText(dal, amsStrings, x, store, personId, roleId, roleMembershipId, regionId, productParams, platformApp), (int)x))
                .ToList();
        }
    }
}
