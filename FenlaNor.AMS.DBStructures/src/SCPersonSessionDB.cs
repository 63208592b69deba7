using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// A person's sessions, by id, by week, by session group, or grouped by date and session.
    /// </summary>
    public static class SCPersonSessionDB
    {
        public static SCPersonSession[] GetPersonSessionsByPersonSessionIds(IOrm orm, SCPersonSessionFieldIndex[] fieldIndexes,
            IList<int> personSessionIds, IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCPersonSessionFieldIndex.fldPersonSessionId, personSessionIds);
            return SCPersonSessionOrm.FindAll(orm, fieldIndexes, sqlCondition.ToString(), orderByFieldIndexes, -1);
        }

        public static SCPersonSession[] GetPersonSessions(IOrm orm, int personWeekId)
        {
            return GetPersonSessions(orm, new[] { personWeekId });
        }

        /// <summary>
        /// Sessions of the given person weeks, in session date order.
        /// </summary>
        public static SCPersonSession[] GetPersonSessions(IOrm orm, IList<int> personWeekIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCPersonSessionFieldIndex.fldPersonWeekId, personWeekIds);
            return SCPersonSessionOrm.FindAll(orm, null, sqlCondition.ToString(), new[] { SCPersonSessionFieldIndex.fldDateSession }, -1);
        }

        public static SCPersonSession[] GetPersonSessionsBySessionGroupId(IOrm orm, SCPersonSessionFieldIndex[] fieldIndexes, int sessionGroupId)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameEqualsValue(SCPersonSessionFieldIndex.fldSessionGroupId, sessionGroupId);
            return SCPersonSessionOrm.FindAll(orm, fieldIndexes, sqlCondition.ToString(), new[] { SCPersonSessionFieldIndex.fldDateSession }, -1);
        }

        /// <summary>
        /// Nested lookup of person id, then session calendar date with the time dropped, then
        /// session id, ending in the list of matching sessions. The date range covers the whole
        /// of the last day; a key is created only when a session exists for it.
        /// </summary>
        public static Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>> GetSCPersonSessionsByPersonDateSCSessionId(
            IOrm orm, int personId, DateTime sessionMinDate, DateTime sessionMaxDate, int[] sessionIds, int personWeekId)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameEqualsValue(SCPersonSessionFieldIndex.fldPersonId, personId);
            sqlCondition.Append(" AND ").AppendName(SCPersonSessionFieldIndex.fldDateSession).Append(">=").AppendValue(sessionMinDate);
            sqlCondition.Append(" AND ").AppendName(SCPersonSessionFieldIndex.fldDateSession).Append("<").AppendValue(sessionMaxDate.Date.AddDays(1));
            sqlCondition.Append(" AND ").AppendNameIn(SCPersonSessionFieldIndex.fldSessionId, sessionIds);
            sqlCondition.Append(" AND ").AppendNameEqualsValue(SCPersonSessionFieldIndex.fldPersonWeekId, personWeekId);

            return SCPersonSession.GroupByPersonDateAndSession(SCPersonSessionOrm.FindAll(orm, null, sqlCondition.ToString(), null, -1));
        }
    }
}
