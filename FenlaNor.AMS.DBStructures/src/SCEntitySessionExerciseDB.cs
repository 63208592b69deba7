/*
 * Loads session-exercise rows for a set of person-session ids through SCEntitySessionExerciseOrm.
 * The sync and async entry points share one condition builder and pass the caller's ordering and
 * fields straight through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCEntitySessionExerciseDB
    {
        /// <summary>
        /// An empty id collection returns an empty array without querying. Otherwise every matching
        /// row is returned, since the limit argument is -1.
        /// </summary>
        public static async Task<IList<SCEntitySessionExercise>> GetExercisesAsync(IOrm orm, SCEntitySessionExerciseFieldIndex[] fieldIndexes, ICollection<int> personSessionIds, IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes)
        {
            if (personSessionIds.Count == 0) { return new SCEntitySessionExercise[0]; }
            var condition = GetExercisesSqlCondition(orm, personSessionIds);
            return await SCEntitySessionExerciseOrm.FindAllAsync(orm, fieldIndexes, condition, orderByFieldIndexes, -1);
        }
        
        /// <summary>
        /// Synchronous twin of GetExercisesAsync with the same empty-input shortcut.
        /// </summary>
        public static IList<SCEntitySessionExercise> GetExercises(IOrm orm, SCEntitySessionExerciseFieldIndex[] fieldIndexes, ICollection<int> personSessionIds, IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes)
        {
            if (personSessionIds.Count == 0) { return new SCEntitySessionExercise[0]; }
            var condition = GetExercisesSqlCondition(orm, personSessionIds);
            return SCEntitySessionExerciseOrm.FindAll(orm, fieldIndexes, condition, orderByFieldIndexes, -1);
        }

        static string GetExercisesSqlCondition(IOrm orm, ICollection<int> personSessionIds)
        {
            var sql = orm.CreateSqlBuilder();
            // Exercises are matched by the PersonSessionId column, so the ids passed in must be
            // per-person session ids. Ordering is left to the caller through orderByFieldIndexes.
            sql.AppendNameIn(SCEntitySessionExerciseFieldIndex.fldPersonSessionId, personSessionIds);
            return sql.ToString();
        }
    }
}
