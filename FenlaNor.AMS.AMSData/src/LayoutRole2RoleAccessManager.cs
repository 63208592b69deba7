/*
 * Decides whether a role may reach a layout for a set of target roles, using role-to-role access
 * records looked up per layout and access type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class LayoutRole2RoleAccessManager
    {
        /// <summary>
        /// An empty target list never grants access, and one target uses a single record lookup.
        /// With several targets, it fetches every target role allowed from fromRoleId and returns
        /// true on the first one found in toRoleIds. A null toRoleIds throws on the Length read.
        /// </summary>
        public static bool CanAccessLayout(IDataAccess dataAccess, int layoutId, int fromRoleId,
            int[] toRoleIds, LayoutRole2RoleAccessType accessType)
        {
            if (toRoleIds.Length == 0)
            {
                return false;
            }
            else if (toRoleIds.Length == 1)
            {
                return AccessAllowedByRoles(dataAccess, layoutId, fromRoleId, toRoleIds[0], accessType);
            }
            else
            {
                IEnumerable<int> accessibleByIds = dataAccess.FindAllToRoleIdsByLayoutIdFromRoleId(layoutId, fromRoleId, accessType)
                    .Select(x => x.RoleToId).ToList();
                foreach (int accessibleById in accessibleByIds)
                {
                    if (Array.IndexOf(toRoleIds, accessibleById) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same three-way logic as the overload above, with the access type fixed to View.
        /// </summary>
        public static bool CanAccessLayout(IDataAccess dataAccess, int layoutId, int fromRoleId, int[] toRoleIds)
        {
            if (toRoleIds.Length == 0)
            {
                return false;
            }
            else if (toRoleIds.Length == 1)
            {
                return AccessAllowedByRoles(dataAccess, layoutId, fromRoleId, toRoleIds[0], LayoutRole2RoleAccessType.View);
            }
            else
            {
                IEnumerable<int> accessibleByIds = dataAccess.FindAllToRoleIdsByLayoutIdFromRoleId(layoutId, fromRoleId, LayoutRole2RoleAccessType.View)
                    .Select(x => x.RoleToId).ToList();
                foreach (int accessibleById in accessibleByIds)
                {
                    if (Array.IndexOf(toRoleIds, accessibleById) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Checks one accessor/asset role pair for the layout with a single ORM lookup through the
        /// orm held by dataAccess.
        /// </summary>
        public static bool AccessAllowedByRoles(IDataAccess dataAccess, int layoutId, int accessorRoleId, int assetRoleId, LayoutRole2RoleAccessType accessType)
        {
            return LayoutRole2RoleAccessOrm.Find(new LayoutRole2RoleAccess(), dataAccess.Orm, layoutId, accessorRoleId, assetRoleId, accessType, false);
        }
    }
}
