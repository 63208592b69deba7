/*
 * Turns groups into list-control items for a picker. GetGroupListItems can put an "All Groups"
 * entry first, then maps each group through Create, which takes the region name from the cached
 * region lookup and resolves a per-site portrait path.
 */
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
  public static class GroupHelper
  {
    public static IList<IListItem> GetGroupListItems(IAMSStrings amsStrings, IList<Group> groups, int siteId, bool includeAll)
    {
      var items = new List<IListItem>();

      if (includeAll)
      {
        // Value -1 marks the all-groups choice, kept apart from real group ids.
        items.Insert(0, new ListControlValue() { Text = amsStrings.All + " " + amsStrings.Groups, Value = -1 });
      }

      items.AddRange(groups.Select(x => Create(x, siteId)).ToList());
      return items;
    }

    public static IListItem Create(Group group, int siteId)
    {
      var value = new ListControlValue();
      value.Text = group.Name;
      value.Value = group.GroupId;
      var region = RegionManager.GetCacheNoDB().FindRegionName(group.RegionId);

      if (!string.IsNullOrEmpty(region))
      {
        value.Description = region;
      }

      // A group without a stored image gets a fixed placeholder file name instead of a site path.
      if (group.Image != FP.UnknownId)
      {
        value.ImageUrl = StoredFileHelper.GetStoredFileFullPath(siteId, StoredFileHelper.GetStoredFileName(group.Image));
      }
      else
      {
        value.ImageUrl = "emptygroupportrait.png";
      }

      return value;
    }
  }
}
