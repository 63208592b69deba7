/*
 * Looks up LayoutField rows whose layout id is in a given set, with synchronous and asynchronous
 * variants that mirror each other. Every overload funnels into the four-argument
 * FindAllByLayoutIds or its async twin. A single id is wrapped in a one-element array, and a
 * missing ordering is passed as null. That method returns an empty array for an empty id
 * collection. Otherwise it builds an IN condition on fldLayoutId through the private helper and
 * hands it to LayoutFieldOrm.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class LayoutFieldDB
    {
        #region ***Find and Pattern Finds Open***

        public static LayoutField[] FindAllByLayoutId(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, int layoutId)
        {
            // Passes null ordering, so rows come back in whatever order LayoutFieldOrm.FindAll
            // yields without an ordering argument.
            return FindAllByLayoutId(orm, fieldIndexes, layoutId, null);
        }

        public static LayoutField[] FindAllByLayoutId(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, int layoutId, IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes)
        {
            // Wrapping the id as { layoutId } reuses the multi-id path, so a single id still
            // produces an IN condition with one element.
            return FindAllByLayoutIds(orm, fieldIndexes, new int[] { layoutId }, orderByFieldIndexes);
        }

        public static LayoutField[] FindAllByLayoutIds(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, ICollection<int> layoutIds)
        {
            return FindAllByLayoutIds(orm, fieldIndexes, layoutIds, null);
        }

        public static LayoutField[] FindAllByLayoutIds(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, ICollection<int> layoutIds, IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes)
        {
            // An empty collection returns before any builder or ORM call, so no condition with an
            // empty IN list is ever built; a null collection throws NullReferenceException here.
            if (layoutIds.Count == 0)
            {
                return new LayoutField[0];
            }

            // The caller's fieldIndexes and orderByFieldIndexes are passed through unchanged; only
            // the condition is built locally.
            return LayoutFieldOrm.FindAll(orm, fieldIndexes, FindAllByLayoutIdsSqlCondition(orm, layoutIds), orderByFieldIndexes, -1);
        }

        #endregion
        #region ***Find and Pattern Finds Async***

        public async static Task<LayoutField[]> FindAllByLayoutIdAsync(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, int layoutId)
        {
            return await FindAllByLayoutIdAsync(orm, fieldIndexes, layoutId, null);
        }

        public async static Task<LayoutField[]> FindAllByLayoutIdAsync(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, int layoutId, IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes)
        {
            return await FindAllByLayoutIdsAsync(orm, fieldIndexes, new int[] { layoutId }, orderByFieldIndexes);
        }

        public async static Task<LayoutField[]> FindAllByLayoutIdsAsync(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, ICollection<int> layoutIds)
        {
            return await FindAllByLayoutIdsAsync(orm, fieldIndexes, layoutIds, null);
        }

        public async static Task<LayoutField[]> FindAllByLayoutIdsAsync(IOrm orm, LayoutFieldFieldIndex[] fieldIndexes, ICollection<int> layoutIds, IEnumerable<LayoutFieldFieldIndex> orderByFieldIndexes)
        {
            // Same early return as the synchronous version, so an empty id list completes without
            // touching the database.
            if (layoutIds.Count == 0)
            {
                return new LayoutField[0];
            }

            return await LayoutFieldOrm.FindAllAsync(orm, fieldIndexes, FindAllByLayoutIdsSqlCondition(orm, layoutIds), orderByFieldIndexes, -1);
        }

        #endregion
        #region ***Helper Methods***

        /// <summary>
        /// Shared by the sync and async paths, so a change to the filter here affects both alike.
        /// </summary>
        private static string FindAllByLayoutIdsSqlCondition(IOrm orm, ICollection<int> layoutIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(LayoutFieldFieldIndex.fldLayoutId, layoutIds);
            return builder.ToString();
        }

        #endregion
    }
}
