/*
 * Builds the entries for a role pick list: one leading "all roles" entry with value -1, followed
 * by one entry per role sorted by its display text. Create turns a single role into an entry
 * carrying its name and id.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public static class RoleHelper
    {
        public static IList<IListItem> GetRoleListItems(IAMSStrings amsStrings, IList<Role> roles)
        {
            List<IListItem> items = new List<IListItem>()
            {
                new ListControlValue()
                {
                    Text = amsStrings.All + " " + amsStrings.Roles,
                    Value = -1
                }
            };
            // Only the role entries are sorted, so the "all roles" entry stays first whatever its
            // text.
            items.AddRange(roles.Select(x => Create(x)).OrderBy(x => x.Text).ToList());

            return items;
        }

        public static IListItem Create(Role role)
        {
            ListControlValue item = new ListControlValue()
            {
                Text = role.Name,
                Value = role.RoleId
            };
            return item;
        }
    }
}
