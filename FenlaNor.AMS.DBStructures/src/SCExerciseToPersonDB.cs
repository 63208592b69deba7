/*
 * Loads exercise-to-person link rows for one or several exercise ids. Single-id overloads wrap the
 * id in a one-element array and forward to the collection overloads. Those return an empty array
 * for an empty set, or run the shared exercise id IN condition through the ORM with no ordering.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCExerciseToPersonDB
    {
        public static async Task<SCExerciseToPerson[]> FindAllByExerciseIdAsync(IOrm orm, SCExerciseToPersonFieldIndex[] fieldIndexes, int exerciseId)
        {
            // A single id becomes a one-element array, so it follows the same empty check and IN
            // condition as the collection overload.
            return await FindAllByExerciseIdAsync(orm, fieldIndexes, new int[] { exerciseId });
        }

        public static async Task<SCExerciseToPerson[]> FindAllByExerciseIdAsync(IOrm orm, SCExerciseToPersonFieldIndex[] fieldIndexes, ICollection<int> exerciseIds)
        {
            // An empty id set returns an empty array without contacting the database.
            if (exerciseIds.Count == 0)
            {
                return new SCExerciseToPerson[0];
            }
            return await SCExerciseToPersonOrm.FindAllAsync(orm, fieldIndexes, FindAllByExerciseIdSqlCondition(orm, exerciseIds), null, -1);
        }

        public static SCExerciseToPerson[] FindAllByExerciseId(IOrm orm, SCExerciseToPersonFieldIndex[] fieldIndexes, int exerciseId)
        {
            return FindAllByExerciseId(orm, fieldIndexes, new int[] { exerciseId });
        }

        /// <summary>
        /// Blocking counterpart of the collection overload, using the same condition builder.
        /// </summary>
        public static SCExerciseToPerson[] FindAllByExerciseId(IOrm orm, SCExerciseToPersonFieldIndex[] fieldIndexes, ICollection<int> exerciseIds)
        {
            if (exerciseIds.Count == 0)
            {
                return new SCExerciseToPerson[0];
            }
            return SCExerciseToPersonOrm.FindAll(orm, fieldIndexes, FindAllByExerciseIdSqlCondition(orm, exerciseIds), null);
        }

        /// <summary>
        /// Builds an "ExerciseId IN (...)" condition on the exercise-to-person link table.
        /// </summary>
        private static string FindAllByExerciseIdSqlCondition(IOrm orm, ICollection<int> exerciseIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(SCExerciseToPersonFieldIndex.fldExerciseId, exerciseIds);
            return builder.ToString();
        }
    }
}
