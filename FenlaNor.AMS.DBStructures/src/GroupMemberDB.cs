/*
 * Loads group-member rows filtered either by a set of group ids or by a set of role-membership
 * ids, each in a synchronous and an asynchronous form. For each filter, both forms return an empty
 * array without touching the database when the id collection is empty. Otherwise they build the
 * same IN condition through a shared private helper and hand it to GroupMemberOrm.
 */
using DalneTor.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class GroupMemberDB
    {
        public static async Task<GroupMember[]> FindAllByGroupIdsAsync(IOrm orm, GroupMemberFieldIndex[] fieldIndexes, ICollection<int> groupIds)
        {
            // The collection must not be null, because Count is read directly. An empty one
            // returns here, so no IN condition over zero ids is ever built.
            if (groupIds.Count == 0)
            {
                return new GroupMember[0];
            }

            return await GroupMemberOrm.FindAllAsync(orm, fieldIndexes, FindAllByGroupIdsSqlCondition(orm, groupIds), null, -1);
        }
        public static GroupMember[] FindAllByGroupIds(IOrm orm, GroupMemberFieldIndex[] fieldIndexes, ICollection<int> groupIds)
        {
            if (groupIds.Count == 0)
            {
                return new GroupMember[0];
            }

            return GroupMemberOrm.FindAll(orm, fieldIndexes, FindAllByGroupIdsSqlCondition(orm, groupIds));
        }
        private static string FindAllByGroupIdsSqlCondition(IOrm orm, ICollection<int> groupIds)
        {
            // The result is a bare predicate with no WHERE keyword. FindAll and FindAllAsync take
            // it as their condition argument.
            var condition = orm.CreateSqlBuilder();
            condition.AppendNameIn(GroupMemberFieldIndex.fldGroup, groupIds);
            return condition.ToString();
        }

        public static async Task<GroupMember[]> FindAllByRoleMembershipAsync(IOrm orm, GroupMemberFieldIndex[] fieldIndexes, ICollection<int> roleMembershipIds)
        {
            if (roleMembershipIds.Count == 0)
            {
                return new GroupMember[0];
            }

            return await GroupMemberOrm.FindAllAsync(orm, fieldIndexes, FindAllByRoleMembershipSqlCondition(orm, roleMembershipIds), null, -1);
        }
        public static GroupMember[] FindAllByRoleMembership(IOrm orm, GroupMemberFieldIndex[] fieldIndexes, ICollection<int> roleMembershipIds)
        {
            if (roleMembershipIds.Count == 0)
            {
                return new GroupMember[0];
            }

            return GroupMemberOrm.FindAll(orm, fieldIndexes, FindAllByRoleMembershipSqlCondition(orm, roleMembershipIds));
        }
        /// <summary>
        /// Same shape as the group-id helper, but filters on the role-membership column.
        /// </summary>
        private static string FindAllByRoleMembershipSqlCondition(IOrm orm, ICollection<int> roleMembershipIds)
        {
            var condition = orm.CreateSqlBuilder();
            condition.AppendNameIn(GroupMemberFieldIndex.fldRoleMembership, roleMembershipIds);
            return condition.ToString();
        }
    }
}
