/*
 * Fetches the weeks of one programme, or with no programme filter when the id is -1. The async and
 * blocking forms share GetWeeksSqlCondition, so the -1 rule holds in both.
 */
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Weeks of a programme, in the order the caller passes.
    /// </summary>
    public static class SCWeekDB
    {
        public static async Task<SCWeek[]> GetWeeksAsync(
                IOrm orm,
                SCWeekFieldIndex[] fieldIndexes,
                int programId,
                IEnumerable<SCWeekFieldIndex> orderByFieldIndexes)
        {
            return await SCWeekOrm.FindAllAsync(orm, fieldIndexes, GetWeeksSqlCondition(orm, programId), orderByFieldIndexes, -1);
        }

        public static SCWeek[] GetWeeks(
                IOrm orm,
                SCWeekFieldIndex[] fieldIndexes,
                int programId,
                IEnumerable<SCWeekFieldIndex> orderByFieldIndexes)
        {
            // Unlike the async form, FindAll is called here without the trailing -1.
            return SCWeekOrm.FindAll(orm, fieldIndexes, GetWeeksSqlCondition(orm, programId), orderByFieldIndexes);
        }
        /// <summary>
        /// For programId 7 the condition is one ProgramId equality test. For -1 nothing is
        /// appended, and the builder's text goes to the ORM as it is.
        /// </summary>
        private static string GetWeeksSqlCondition(IOrm orm, int programId)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            // -1 leaves the condition empty, so no programme filter is applied.
            if (programId != -1)
            {
                sqlCondition.AppendNameEqualsValue(SCWeekFieldIndex.fldProgramId, programId);
            }
            return sqlCondition.ToString();
        }
    }
}
