/*
 * Finds LayoutRole2RoleAccess rows that start from a given role, for one layout or for a set of
 * layouts, with or without an access-type filter. Each public method, sync or async, picks one of
 * three private condition builders, which join their clauses with AND. It passes the resulting
 * string to LayoutRole2RoleAccessOrm with null field indexes and null ordering. Unlike the other
 * layout lookups, the multi-layout method has no empty-collection shortcut, so layoutIds goes
 * straight to AppendNameIn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class LayoutRole2RoleAccessDB
    {
        #region ***Find and Pattern Finds Open***

        /// <summary>
        /// Combines an IN filter over several layouts with equality on the from-role and on the
        /// access type; for example layouts {1, 2}, role 7 and one access type return only rows
        /// matching all three.
        /// </summary>
        public static LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdsFromRoleId(IOrm orm, ICollection<int> layoutIds, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return LayoutRole2RoleAccessOrm.FindAll(orm, null, FindAllToRoleIdsByLayoutIdsFromRoleIdSqlCondition(orm, layoutIds, fromRoleId, accessType), null, -1);
        }

        /// <summary>
        /// Without an access type, rows of every access type for this layout and from-role are
        /// returned.
        /// </summary>
        public static LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(IOrm orm, int layoutId, int fromRoleId)
        {
            return LayoutRole2RoleAccessOrm.FindAll(orm, null, FindAllToRoleIdsByLayoutIdFromRoleIdSqlCondition(orm, layoutId, fromRoleId), null, -1);
        }

        public static LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(IOrm orm, int layoutId, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return LayoutRole2RoleAccessOrm.FindAll(orm, null, FindAllToRoleIdsByLayoutIdFromRoleIdSqlCondition(orm, layoutId, fromRoleId, accessType), null, -1);
        }

        #endregion
        #region ***Find and Pattern Finds Async***

        /// <summary>
        /// Async twin of the multi-layout lookup; it builds the same condition, so both paths
        /// return the same rows.
        /// </summary>
        public async static Task<LayoutRole2RoleAccess[]> FindAllToRoleIdsByLayoutIdsFromRoleIdAsync(IOrm orm, ICollection<int> layoutIds, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return await LayoutRole2RoleAccessOrm.FindAllAsync(orm, null, FindAllToRoleIdsByLayoutIdsFromRoleIdSqlCondition(orm, layoutIds, fromRoleId, accessType), null, -1);
        }

        public async static Task<LayoutRole2RoleAccess[]> FindAllToRoleIdsByLayoutIdFromRoleIdAsync(IOrm orm, int layoutId, int fromRoleId)
        {
            return await LayoutRole2RoleAccessOrm.FindAllAsync(orm, null, FindAllToRoleIdsByLayoutIdFromRoleIdSqlCondition(orm, layoutId, fromRoleId), null, -1);
        }

        public async static Task<LayoutRole2RoleAccess[]> FindAllToRoleIdsByLayoutIdFromRoleIdAsync(IOrm orm, int layoutId, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            return await LayoutRole2RoleAccessOrm.FindAllAsync(orm, null, FindAllToRoleIdsByLayoutIdFromRoleIdSqlCondition(orm, layoutId, fromRoleId, accessType), null, -1);
        }

        #endregion
        #region ***Helper Methods***

        /// <summary>
        /// Clauses are appended in the order layout, from-role, access type, each separated by a
        /// literal " AND ", so no clause may be dropped without also removing its separator.
        /// </summary>
        private static string FindAllToRoleIdsByLayoutIdsFromRoleIdSqlCondition(IOrm orm, ICollection<int> layoutIds, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(LayoutRole2RoleAccessFieldIndex.fldLayout, layoutIds);
            builder.Append(" AND ");
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldRoleFrom, fromRoleId);
            builder.Append(" AND ");
            // The enum is compared as its underlying integer value, so renumbering
            // LayoutRole2RoleAccessType members changes which stored rows match.
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldAccessType, (int)accessType);
            return builder.ToString();
        }

        /// <summary>
        /// Two-clause variant with equality on the layout instead of IN; it has no access-type
        /// clause, so it matches every access type.
        /// </summary>
        private static string FindAllToRoleIdsByLayoutIdFromRoleIdSqlCondition(IOrm orm, int layoutId, int fromRoleId)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldLayout, layoutId);
            builder.Append(" AND ");
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldRoleFrom, fromRoleId);
            return builder.ToString();
        }

        /// <summary>
        /// Same as the two-clause overload plus the access-type clause; for example layout 5, role
        /// 3 yields layout = 5 AND from-role = 3 AND access type = its integer.
        /// </summary>
        private static string FindAllToRoleIdsByLayoutIdFromRoleIdSqlCondition(IOrm orm, int layoutId, int fromRoleId, LayoutRole2RoleAccessType accessType)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldLayout, layoutId);
            builder.Append(" AND ");
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldRoleFrom, fromRoleId);
            builder.Append(" AND ");
            builder.AppendNameEqualsValue(LayoutRole2RoleAccessFieldIndex.fldAccessType, (int)accessType);
            return builder.ToString();
        }

        #endregion
    }
}
