/*
 * Loads exercise-to-tag link rows for one or several exercise ids. The single-id overloads wrap
 * the id in a one-element array and delegate to the collection overloads. The collection overloads
 * return early on an empty set, and otherwise filter by the shared exercise id IN condition with
 * no ordering.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCExerciseToExerciseTagDB
    {
        public static async Task<SCExerciseToExerciseTag[]> FindAllByExerciseIdAsync(IOrm orm, SCExerciseToExerciseTagFieldIndex[] fieldIndexes, int exerciseId)
        {
            // Wrapping the single id in an array means one id produces an IN list of one value,
            // reusing the collection path.
            return await FindAllByExerciseIdAsync(orm, fieldIndexes, new int[] { exerciseId });
        }

        public static async Task<SCExerciseToExerciseTag[]> FindAllByExerciseIdAsync(IOrm orm, SCExerciseToExerciseTagFieldIndex[] fieldIndexes, ICollection<int> exerciseIds)
        {
            // With no exercise ids there is nothing to match, so an empty array returns without a
            // query.
            if (exerciseIds.Count == 0)
            {
                return new SCExerciseToExerciseTag[0];
            }
            return await SCExerciseToExerciseTagOrm.FindAllAsync(orm, fieldIndexes, FindAllByExerciseIdSqlCondition(orm, exerciseIds), null, -1);
        }

        public static SCExerciseToExerciseTag[] FindAllByExerciseId(IOrm orm, SCExerciseToExerciseTagFieldIndex[] fieldIndexes, int exerciseId)
        {
            return FindAllByExerciseId(orm, fieldIndexes, new int[] { exerciseId });
        }

        /// <summary>
        /// Mirrors the awaitable overload but calls the blocking ORM find.
        /// </summary>
        public static SCExerciseToExerciseTag[] FindAllByExerciseId(IOrm orm, SCExerciseToExerciseTagFieldIndex[] fieldIndexes, ICollection<int> exerciseIds)
        {
            if (exerciseIds.Count == 0)
            {
                return new SCExerciseToExerciseTag[0];
            }
            return SCExerciseToExerciseTagOrm.FindAll(orm, fieldIndexes, FindAllByExerciseIdSqlCondition(orm, exerciseIds), null);
        }

        /// <summary>
        /// Builds an "ExerciseId IN (...)" condition on the link table with the ORM's SQL builder.
        /// </summary>
        private static string FindAllByExerciseIdSqlCondition(IOrm orm, ICollection<int> exerciseIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(SCExerciseToExerciseTagFieldIndex.fldExerciseId, exerciseIds);
            return builder.ToString();
        }
    }
}
