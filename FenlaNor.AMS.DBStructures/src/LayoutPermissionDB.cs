/*
 * Fetches LayoutPermission rows for a set of layout ids, either synchronously or asynchronously.
 * It builds an IN condition on fldLayout and passes it to LayoutPermissionOrm with null for the
 * field-index and ordering arguments. An empty id collection returns an empty array before any
 * builder or ORM call is made.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class LayoutPermissionDB
    {
        #region ***Find and Pattern Finds Open***

        public static LayoutPermission[] FindAllByLayoutIds(IOrm orm, ICollection<int> layoutIds)
        {
            if (layoutIds.Count == 0)
            {
                return new LayoutPermission[0];
            }

            return LayoutPermissionOrm.FindAll(orm, null, FindAllByLayoutIdsSqlCondition(orm, layoutIds), null, -1);
        }

        #endregion
        #region ***Find and Pattern Finds Async***

        public async static Task<LayoutPermission[]> FindAllByLayoutIdsAsync(IOrm orm, ICollection<int> layoutIds)
        {
            if (layoutIds.Count == 0)
            {
                return new LayoutPermission[0];
            }

            return await LayoutPermissionOrm.FindAllAsync(orm, null, FindAllByLayoutIdsSqlCondition(orm, layoutIds), null, -1);
        }

        #endregion
        #region ***Helper Methods***

        /// <summary>
        /// Both find methods share this helper, so the sync and async lookups always filter on the
        /// same column.
        /// </summary>
        private static string FindAllByLayoutIdsSqlCondition(IOrm orm, ICollection<int> layoutIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(LayoutPermissionFieldIndex.fldLayout, layoutIds);
            return builder.ToString();
        }

        #endregion
    }
}
