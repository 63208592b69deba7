/*
 * Loads exercise types by id, with awaitable and blocking variants that share one IN condition
 * builder and request no ordering.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCExerciseTypeDB
    {
        public static async Task<SCExerciseType[]> GetTypesAsync(IOrm orm, SCExerciseTypeFieldIndex[] fieldIndexes, ICollection<int> typeIds)
        {
            // An empty id set returns an empty array at once, with no query built or run.
            if (typeIds.Count == 0)
            {
                return new SCExerciseType[0];
            }
            return await SCExerciseTypeOrm.FindAllAsync(orm, fieldIndexes, GetTypesSqlCondition(orm, typeIds), null, -1);
        }

        public static SCExerciseType[] GetTypes(IOrm orm, SCExerciseTypeFieldIndex[] fieldIndexes, ICollection<int> typeIds)
        {
            if (typeIds.Count == 0)
            {
                return new SCExerciseType[0];
            }
            return SCExerciseTypeOrm.FindAll(orm, fieldIndexes, GetTypesSqlCondition(orm, typeIds), null, -1);
        }

        /// <summary>
        /// Builds an "ExerciseTypeId IN (...)" condition with the ORM's SQL builder.
        /// </summary>
        private static string GetTypesSqlCondition(IOrm orm, ICollection<int> typeIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(SCExerciseTypeFieldIndex.fldExerciseTypeId, typeIds);
            return builder.ToString();
        }
    }
}
