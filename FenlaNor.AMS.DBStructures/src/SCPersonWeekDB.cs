/*
 * Reads person weeks for one or more person programmes with a single IN condition, sorted by week
 * start; fieldIndexes picks the columns read.
 */
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Collections.Generic;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// A person's weeks of their assigned programmes, in start date order.
    /// </summary>
    public static class SCPersonWeekDB
    {
        public static SCPersonWeek[] GetPersonWeeks(IOrm orm, SCPersonWeekFieldIndex[] fieldIndexes, int personProgramId)
        {
            // Wraps the single id so both overloads share one query.
            return GetPersonWeeks(orm, fieldIndexes, new[] { personProgramId });
        }

        public static SCPersonWeek[] GetPersonWeeks(IOrm orm, SCPersonWeekFieldIndex[] fieldIndexes, IList<int> personProgramIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCPersonWeekFieldIndex.fldPersonProgramId, personProgramIds);
            // Ordering is always by fldDateStart; -1 sets no row limit.
            return SCPersonWeekOrm.FindAll(orm, fieldIndexes, sqlCondition.ToString(), new[] { SCPersonWeekFieldIndex.fldDateStart }, -1);
        }
    }
}
