using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Gets roles
        /// </summary>
        /// <returns></returns>
        public Role[] GetRoles()
        {
            return _db.GetItems<Role>((int)DbTable.Role, Role.Create);
        }

        /// <summary>
        /// Finds a Role record
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public Role FindRole(int roleId)
        {
            return _db.FindItem<Role>((int)DbTable.Role, Role.Create, roleId);
        }

        /// <summary>
        /// Gets role array filtered by role type
        /// </summary>
        /// <param name="roleType"></param>
        /// <returns></returns>
        public Role[] GetRolesByRoleType(KnownRoleType roleType)
        {
            return GetRolesByRoleType(new KnownRoleType[] { roleType });
        }

        /// <summary>
        /// Gets role array filtered by role type
        /// </summary>
        /// <param name="roleTypes"></param>
        /// <returns></returns>
        public Role[] GetRolesByRoleType(KnownRoleType[] roleTypes)
        {
            var roleTypesHashSet = new HashSet<KnownRoleType>(roleTypes);
            // Undefined in the requested types matches every role, whatever else is in the list.
            var roles = _db.GetItems<Role>((int)DbTable.Role, Role.Create, item => roleTypesHashSet.Contains(KnownRoleType.AllCombined) || roleTypesHashSet.Contains(item.RoleType));
            // Results are sorted by name, so GetRoleIdsByRoleType returns ids in name order.
            return roles.OrderBy(x => x.Name).ToArray();
        }

        /// <summary>
        /// Gets role ids filtered by role type
        /// </summary>
        /// <param name="roleTypes"></param>
        /// <returns></returns>
        public int[] GetRoleIdsByRoleType(KnownRoleType[] roleTypes)
        {
            var roles = GetRolesByRoleType(roleTypes);
            int[] ret = new int[roles.Length];
            // The output keeps the same order as the name-sorted roles.
            for (int i = 0; i < roles.Length; i = checked(i + 1))
            {
                ret[i] = roles[i].RoleId;
            }
            return ret;
        }
    }
}
