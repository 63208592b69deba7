/*
 * Reads exercise tag rows through the ORM, sync or async, and wraps each returned RecordData in an
 * SCExerciseTag. Field and order lists are mapped from the enum to int positions before the ORM
 * sees them.
 */
namespace FenlaNor.AMS.Metadata {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DalneTor;
    using DalneTor.Metadata;

    /// <summary>
    /// Reads of tblSCExerciseTag, in the form of the other generated record classes.
    /// </summary>
    public static class SCExerciseTagOrm {
        /// <summary>
        /// Finds all records with the given fields (null means all fields) matching the SQL condition.
        /// </summary>
        public static SCExerciseTag[] FindAll(IOrm orm,
                IEnumerable<SCExerciseTagFieldIndex> fieldIndexes = null,
                string sqlCondition = null,
                IEnumerable<SCExerciseTagFieldIndex> orderByFieldIndexes = null,
                int topLimitCount = -1) {
            // Distinct is always false here; a positive topLimitCount caps the rows and -1 reads
            // them all. Each SCExerciseTag is built from a RecordData the ORM returned, keeping
            // the ORM's order.
            return Utilities.ConvertAll<RecordData, SCExerciseTag>(
                        orm.ReadAll(SCExerciseTagMetadata.Invariant,
                            Utilities.NullableConvertAll<SCExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCExerciseTagFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, false),
                        (RecordData data) => { return new SCExerciseTag(data); });
        }

        /// <summary>
        /// Same query as FindAll but awaits ReadAllAsync; its parameters have no defaults, so
        /// callers pass each one, including -1 for no limit.
        /// </summary>
        public static async Task<SCExerciseTag[]> FindAllAsync(IOrm orm,
                IEnumerable<SCExerciseTagFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseTagFieldIndex> orderByFieldIndexes,
                int topLimitCount) {
            return Utilities.ConvertAll<RecordData, SCExerciseTag>(
                        await orm.ReadAllAsync(SCExerciseTagMetadata.Invariant,
                            Utilities.NullableConvertAll<SCExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCExerciseTagFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, false),
                        (RecordData data) => { return new SCExerciseTag(data); });
        }

        /// <summary>
        /// Shared by both finders for the field list and the order list.
        /// </summary>
        private static int CastFieldIndexToInt(SCExerciseTagFieldIndex index) {
            // The enum value is the field's position in the table metadata.
            return (Int32)index;
        }
    }
}
