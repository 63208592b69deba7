/*
 * Loads exercise tags by their tag ids, with awaitable and blocking variants that share one IN
 * condition builder and pass no ordering.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCExerciseTagDB
    {
        public static async Task<SCExerciseTag[]> GetTagsByTagIdsAsync(IOrm orm, SCExerciseTagFieldIndex[] fieldIndexes, ICollection<int> tagIds)
        {
            // An empty id set yields an empty array without building SQL or querying.
            if (tagIds.Count == 0)
            {
                return new SCExerciseTag[0];
            }
            return await SCExerciseTagOrm.FindAllAsync(orm, fieldIndexes, GetTagsByTagIdsCondition(orm, tagIds), null, -1);
        }

        public static SCExerciseTag[] GetTagsByTagIds(IOrm orm, SCExerciseTagFieldIndex[] fieldIndexes, ICollection<int> tagIds)
        {
            if (tagIds.Count == 0)
            {
                return new SCExerciseTag[0];
            }
            return SCExerciseTagOrm.FindAll(orm, fieldIndexes, GetTagsByTagIdsCondition(orm, tagIds), null, -1);
        }

        /// <summary>
        /// Builds an "ExerciseTagId IN (...)" condition with the ORM's SQL builder.
        /// </summary>
        private static string GetTagsByTagIdsCondition(IOrm orm, ICollection<int> tagIds)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameIn(SCExerciseTagFieldIndex.fldExerciseTagId, tagIds);
            return builder.ToString();
        }
    }
}
