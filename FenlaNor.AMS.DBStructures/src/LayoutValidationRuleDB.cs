/*
 * Both finders build one equality condition through the shared helper and pass it to the ORM with
 * null field and ordering arguments, so they differ only in being awaited or not.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Finds the validation rules for one layout, unordered.
    /// </summary>
    public static class LayoutValidationRuleDB
    {
        #region ***Find and Pattern Finds Open***

        public static LayoutValidationRule[] FindAllByLayout(IOrm orm, int layoutId)
        {
            return LayoutValidationRuleOrm.FindAll(orm, null, FindAllByLayoutSqlCondition(orm, layoutId), null, -1);
        }

        #endregion
        #region ***Find and Pattern Finds Async***

        public async static Task<LayoutValidationRule[]> FindAllByLayoutAsync(IOrm orm, int layoutId)
        {
            // Shares the condition helper with the synchronous finder, so a change to the filter
            // reaches both.
            return await LayoutValidationRuleOrm.FindAllAsync(orm, null, FindAllByLayoutSqlCondition(orm, layoutId), null, -1);
        }

        #endregion
        #region ***Helper Methods***

        private static string FindAllByLayoutSqlCondition(IOrm orm, int layoutId)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            // A single equality on the layout column needs no empty-list guard, unlike the
            // IN-based finders.
            builder.AppendNameEqualsValue(LayoutValidationRuleFieldIndex.fldLayout, layoutId);
            return builder.ToString();
        }

        #endregion
    }
}
