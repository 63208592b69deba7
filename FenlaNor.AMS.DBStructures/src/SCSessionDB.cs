/*
 * Reads sessions either by their own keys or by the weeks they belong to, each in a sync and an
 * async form. By-key lookups always use the shared default ordering. By-week lookups accept a
 * caller's ordering and fall back to the default when it is null. Both paths reduce to a single IN
 * clause built by a private helper, so a single week ID is wrapped in a one-element array to reuse
 * the list form.
 */
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCSessionDB
    {
        /// <summary>
        /// Default sort is by day within the week, then time of day, then week, then name. Sessions
        /// from several weeks are therefore grouped by weekday first, not by week: Monday of week 1
        /// and Monday of week 2 both come before Tuesday of week 1.
        /// </summary>
        public static readonly IList<SCSessionFieldIndex> DefaultOrderByFieldIndexes = new SCSessionFieldIndex[] {
			SCSessionFieldIndex.fldDayIntoWeek    ,
			SCSessionFieldIndex.fldTimeOfDay ,
			SCSessionFieldIndex.fldWeekId          ,
			SCSessionFieldIndex.fldName     
		};
        /// <summary>
        /// Gets the sessions with the given IDs.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="sessionIds"></param>
        /// <returns></returns>
        public static SCSession[] GetSessions(IOrm orm, SCSessionFieldIndex[] fieldIndexes, IList<int> sessionIds)
        {
            return SCSessionOrm.FindAll(orm, fieldIndexes, GetSessionsSqlCondition(orm, sessionIds), DefaultOrderByFieldIndexes);
        }
        public static async Task<SCSession[]> GetSessionsAsync(IOrm orm, SCSessionFieldIndex[] fieldIndexes, IList<int> sessionIds)
        {
            return await SCSessionOrm.FindAllAsync(orm, fieldIndexes, GetSessionsSqlCondition(orm, sessionIds), DefaultOrderByFieldIndexes);
        }
        /// <summary>
        /// Matches sessions by their own key, independent of week.
        /// </summary>
        private static string GetSessionsSqlCondition(IOrm orm, IList<int> sessionIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCSessionFieldIndex.fldSessionId, sessionIds);
            return sqlCondition.ToString();
        }
        public static SCSession[] GetSessions(IOrm orm, SCSessionFieldIndex[] fieldIndexes, int weekId, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes)
        {
            // A null orderBy selects DefaultOrderByFieldIndexes. Pass an explicit list to sort
            // differently, for example by name only.
            if (orderByFieldIndexes == null)
            {
                orderByFieldIndexes = DefaultOrderByFieldIndexes;
            }
            // The single week becomes {weekId}, which produces the same condition as the list
            // overload called with one element.
            return SCSessionOrm.FindAll(orm, fieldIndexes, GetSessionsSqlConditionByWeekIds(orm, new[] { weekId }), orderByFieldIndexes, -1);
        }
        public static async Task<SCSession[]> GetSessionsAsync(IOrm orm, SCSessionFieldIndex[] fieldIndexes, int weekId, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes)
        {
            if (orderByFieldIndexes == null)
            {
                orderByFieldIndexes = DefaultOrderByFieldIndexes;
            }
            return await SCSessionOrm.FindAllAsync(orm, fieldIndexes, GetSessionsSqlConditionByWeekIds(orm, new[] { weekId }), orderByFieldIndexes, -1);
        }
        public static SCSession[] GetSessions(IOrm orm, SCSessionFieldIndex[] fieldIndexes, IList<int> weekIds, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes)
        {
            if (orderByFieldIndexes == null)
            {
                orderByFieldIndexes = DefaultOrderByFieldIndexes;
            }
            return SCSessionOrm.FindAll(orm, fieldIndexes, GetSessionsSqlConditionByWeekIds(orm, weekIds), orderByFieldIndexes, -1);
        }
        public static async Task<SCSession[]> GetSessionsAsync(IOrm orm, SCSessionFieldIndex[] fieldIndexes, IList<int> weekIds, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes)
        {
            if (orderByFieldIndexes == null)
            {
                orderByFieldIndexes = DefaultOrderByFieldIndexes;
            }
            return await SCSessionOrm.FindAllAsync(orm, fieldIndexes, GetSessionsSqlConditionByWeekIds(orm, weekIds), orderByFieldIndexes, -1);
        }
        /// <summary>
        /// Matches sessions whose week key is in the list. For example, weeks {3, 5} return the
        /// sessions of both weeks in one query.
        /// </summary>
        private static string GetSessionsSqlConditionByWeekIds(IOrm orm, IList<int> weekIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCSessionFieldIndex.fldWeekId, weekIds);
            return sqlCondition.ToString();
        }
    }
}
