/*
 * Loads session exercise field rows whose session id is in a given set, with a blocking and an
 * awaitable entry point that share one condition builder. Both check for an empty id set first,
 * then build the IN condition and pass it, with the requested columns and ordering, to the ORM's
 * find call.
 */
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCEntitySessionExerciseFieldDB
    {
        public static SCEntitySessionExerciseField[] FindAllByPersonSessionIds(IOrm orm,
                                                                                               SCEntitySessionExerciseFieldFieldIndex[] fieldIndexes, ICollection<int> personSessionIds, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> orderByFieldIndexes)
        {
            // An empty id set returns an empty array at once, without building SQL or querying the
            // database.
            if (personSessionIds.Count == 0)
            {
                return new SCEntitySessionExerciseField[0];
            }

            // The condition matches the session id column against each given id and is the only
            // filter, so every row linked to those sessions comes back.
            string sqlCondition = FindAllByPersonSessionIdsSqlCondition(orm, personSessionIds);
            return SCEntitySessionExerciseFieldOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes);
        }

        public static async Task<SCEntitySessionExerciseField[]> FindAllByPersonSessionIdsAsync(IOrm orm,
                                                                                               SCEntitySessionExerciseFieldFieldIndex[] fieldIndexes, ICollection<int> personSessionIds, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> orderByFieldIndexes)
        {
            if (personSessionIds.Count == 0)
            {
                return new SCEntitySessionExerciseField[0];
            }

            string sqlCondition = FindAllByPersonSessionIdsSqlCondition(orm, personSessionIds);
            return await SCEntitySessionExerciseFieldOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
        }

        /// <summary>
        /// Builds a condition string of the form "EntitySessionId IN (...)" from the ORM's own SQL
        /// builder, so the quoting follows that ORM's dialect.
        /// </summary>
        private static string FindAllByPersonSessionIdsSqlCondition(IOrm orm, ICollection<int> personSessionIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionId, personSessionIds);
            return builder.ToString();
        }
    }
}
