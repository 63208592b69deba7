namespace FenlaNor.AMS.Metadata {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DalneTor;
    using DalneTor.Metadata;
    // generated methods

    public static class SCExerciseToExerciseTagOrm {
        // ====================
        // Find


        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static bool Find(this SCExerciseToExerciseTag item, IOrm orm,
                    /*(pk:T)*/      int exerciseTagId,
                    /*(pk:E)*/      int exerciseId,
                            bool mustBeFound) {
            // Passing null for the field indexes selects every field of the record.
            return Find(item, orm,
                    exerciseTagId,
                    exerciseId,
                    mustBeFound, fieldIndexes: null);
        }

        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static Task<bool> FindAsync(this SCExerciseToExerciseTag item, IOrm orm,
                    /*(pk:T)*/      int exerciseTagId,
                    /*(pk:E)*/      int exerciseId,
                            bool mustBeFound) {
            return FindAsync(item, orm,
                    exerciseTagId,
                    exerciseId,
                    mustBeFound, fieldIndexes: null);
        }

        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static bool Find(this SCExerciseToExerciseTag item, IOrm orm,
                    /*(pk:T)*/      int exerciseTagId,
                    /*(pk:E)*/      int exerciseId,
                            bool mustBeFound,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // save primary key
            int savedExerciseTagId;
            int savedExerciseId;
            // The current key is saved before the lookup so the object can be put back as it was
            // if no record matches.
            item.GetKey(out savedExerciseTagId,
                        out savedExerciseId);
            // set key and select
            item.SetKey(exerciseTagId,
                        exerciseId);
            // On a match the object keeps the new key and the values that were read; with
            // mustBeFound set, a missing record ends in the exception thrown by Select instead of
            // reaching the restore below.
            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // restore primary key
            item.SetKey(savedExerciseTagId,
                        savedExerciseId);
            return false;
        }

        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static async Task<bool> FindAsync(this SCExerciseToExerciseTag item, IOrm orm,
                    /*(pk:T)*/      int exerciseTagId,
                    /*(pk:E)*/      int exerciseId,
                            bool mustBeFound,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // save primary key
            int savedExerciseTagId;
            int savedExerciseId;
            // The async form follows the same order: save the key, set the requested key, select,
            // and restore the saved key only when nothing is found.
            item.GetKey(out savedExerciseTagId,
                        out savedExerciseId);
            // set key and select
            item.SetKey(exerciseTagId,
                        exerciseId);
            // If the select throws, the key is not restored and the object keeps the requested
            // key.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // restore primary key
            item.SetKey(savedExerciseTagId,
                        savedExerciseId);
            return false;
        }

        // ====================
        // Select

        /// <summary>
        /// Retrieves the record specified by the primary key and fills the other values in the record/object.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="mustBeFound">if set to <c>true</c> record the primary key must exist; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was found; otherwise false.</returns>
        public static bool Select(this SCExerciseToExerciseTag item, IOrm orm,
                                  bool mustBeFound) {
            return item.Select(orm,
                               mustBeFound, fieldIndexes: null);
        }

        /// <summary>
        /// Retrieves the record specified by the primary key and fills the other values in the record/object.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="mustBeFound">if set to <c>true</c> record the primary key must exist; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was found; otherwise false.</returns>
        public static Task<bool> SelectAsync(this SCExerciseToExerciseTag item, IOrm orm,
                                             bool mustBeFound) {
            return item.SelectAsync(orm,
                               mustBeFound, fieldIndexes: null);
        }

        /// <summary>
        /// Retrieves the record specified by the primary key and fills the other values in the record/object.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="mustBeFound">if set to <c>true</c> record the primary key must exist; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was found; otherwise false.</returns>
        public static bool Select(this SCExerciseToExerciseTag item, IOrm orm,
                             bool mustBeFound,
           IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // The record's current key decides which row is read, so SetKey or a prior read must
            // have set it; the string names the record type for the ORM.
            return orm.Select(item.RecordData,
                                mustBeFound,
                                @"SCExerciseToExerciseTag",
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Retrieves the record specified by the primary key and fills the other values in the record/object.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="mustBeFound">if set to <c>true</c> record the primary key must exist; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was found; otherwise false.</returns>
        public static Task<bool> SelectAsync(this SCExerciseToExerciseTag item, IOrm orm,
                             bool mustBeFound,
           IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.SelectAsync(item.RecordData,
                                mustBeFound,
                                @"SCExerciseToExerciseTag",
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // AddNew

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static void AddNew(this SCExerciseToExerciseTag item, IOrm orm) {
            item.AddNew(orm,
                        fieldIndexes: null);
        }

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static Task AddNewAsync(this SCExerciseToExerciseTag item, IOrm orm) {
            return item.AddNewAsync(orm,
                        fieldIndexes: null);
        }

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static void AddNew(this SCExerciseToExerciseTag item, IOrm orm,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // Only the listed fields are written when field indexes are given; null writes all
            // fields.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static async Task AddNewAsync(this SCExerciseToExerciseTag item, IOrm orm,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // Update

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static bool Update(this SCExerciseToExerciseTag item, IOrm orm) {
            return item.Update(orm,
                               fieldIndexes: null);
        }

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static Task<bool> UpdateAsync(this SCExerciseToExerciseTag item, IOrm orm) {
            return item.UpdateAsync(orm,
                                    fieldIndexes: null);
        }

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static bool Update(this SCExerciseToExerciseTag item, IOrm orm,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // The row to change is chosen by the key already held in the record, so changing the
            // key before calling this targets a different row.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static Task<bool> UpdateAsync(this SCExerciseToExerciseTag item, IOrm orm,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // InsertOrUpdate

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static bool InsertOrUpdate(this SCExerciseToExerciseTag item, IOrm orm) {
            return item.InsertOrUpdate(orm,
                                       fieldIndexes: null);
        }

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static Task<bool> InsertOrUpdateAsync(this SCExerciseToExerciseTag item, IOrm orm) {
            return item.InsertOrUpdateAsync(orm,
                                            fieldIndexes: null);
        }

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static bool InsertOrUpdate(this SCExerciseToExerciseTag item, IOrm orm,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // Whether the record is inserted or updated is decided by the ORM from the record's
            // key.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static Task<bool> InsertOrUpdateAsync(this SCExerciseToExerciseTag item, IOrm orm,
            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // Delete

        /// <summary>
        /// Deletes an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustSucceed">if set to <c>true</c> record must be successfully deleted; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static bool Delete(this SCExerciseToExerciseTag item, IOrm orm,
                        bool mustSucceed) {
            // Only the key held in the record identifies the row; with mustSucceed set, a failed
            // delete ends in an exception instead of a false result.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustSucceed">if set to <c>true</c> record must be successfully deleted; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static Task<bool> DeleteAsync(this SCExerciseToExerciseTag item, IOrm orm,
                        bool mustSucceed) {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static bool Delete(IOrm orm,
                    /*(pk:T)*/      int exerciseTagId,
                    /*(pk:E)*/      int exerciseId,
                        bool mustSucceed) {
            // create dummy item so clients don't have to
            SCExerciseToExerciseTag item =
                    new SCExerciseToExerciseTag();
            // A fresh record is used only to carry the two key values, so all other fields keep
            // their defaults and do not affect which row is deleted.
            item.SetKey(exerciseTagId,
                        exerciseId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static Task<bool> DeleteAsync(IOrm orm,
                    /*(pk:T)*/      int exerciseTagId,
                    /*(pk:E)*/      int exerciseId,
                        bool mustSucceed) {
            // create dummy item so clients don't have to
            SCExerciseToExerciseTag item =
                    new SCExerciseToExerciseTag();
            // The key is set before the delete starts, and the returned task is passed on without
            // awaiting it here.
            item.SetKey(exerciseTagId,
                        exerciseId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        // ====================
        // PrimaryKey Support

        /// <summary>
        /// Sets the key.
        /// </summary>
        /// <param name="exerciseTagId">(pk:T)  - fldExerciseTagId  - 20 - System.Int32</param>
        /// <param name="exerciseId">(pk:E)  - fldExerciseId  - 20 - System.Int32</param>
        public static void SetKey(this SCExerciseToExerciseTag item, int exerciseTagId, int exerciseId) {
            // ----------------
            // primary keys
            // ----------------

            // (pk:T) ExerciseTagId  - fldExerciseTagId  - 20 - System.Int32
            item.ExerciseTagId = exerciseTagId;

            // (pk:E) ExerciseId  - fldExerciseId  - 20 - System.Int32
            item.ExerciseId = exerciseId;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <param name="exerciseTagId">(pk:T)  - fldExerciseTagId  - 20 - System.Int32</param>
        /// <param name="exerciseId">(pk:E)  - fldExerciseId  - 20 - System.Int32</param>
        public static void GetKey(this SCExerciseToExerciseTag item, out int exerciseTagId, out int exerciseId) {
            // ----------------
            // primary keys
            // ----------------

            // (pk:T) ExerciseTagId  - fldExerciseTagId  - 20 - System.Int32
            exerciseTagId = item.ExerciseTagId;

            // (pk:E) ExerciseId  - fldExerciseId  - 20 - System.Int32
            exerciseId = item.ExerciseId;
        }

        // ====================
        // find and read multiple

        /// <summary>
        /// Finds all records in the type specified by fieldIndexes (null means all fields) and matching the provided SQL condition.
        /// </summary>
        /// <param name="orm">(Required) The ORM.</param>
        /// <param name="fieldIndexes">(Required) A list of field indexes that filters the fields that are included <br/>in each record. Null means all fields.</param>
        /// <param name="sqlCondition">(Required) A string or null. The SQL condition to append after any joins and where clauses.</param>
        /// <param name="orderByFieldIndexes">(Required) A list of field indexes that specifies the sort order. Null means no field is used to sort the results.</param>
        /// <param name="topLimitCount">If greater than zero then it specifies the maximum number of records that <br/>are returned.</param>
        /// <returns>An array of new instances of the <see cref="SCExerciseToExerciseTag"/> class that were retrieved from the table.</returns>
        public static SCExerciseToExerciseTag[] FindAll(IOrm orm,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes = null,
                string sqlCondition = null,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> orderByFieldIndexes = null,
                int topLimitCount = -1) {
            // This overload always asks for non-distinct results.
            return FindAll(orm,
                    fieldIndexes,
                    sqlCondition,
                    orderByFieldIndexes,
                    topLimitCount,
                    false);
        }

        /// <summary>
        /// Finds all records in the type specified by fieldIndexes (null means all fields) and matching the provided SQL condition.
        /// </summary>
        /// <param name="orm">(Required) The ORM.</param>
        /// <param name="fieldIndexes">(Required) A list of field indexes that filters the fields that are included <br/>in each record. Null means all fields.</param>
        /// <param name="sqlCondition">(Required) A string or null. The SQL condition to append after any joins and where clauses.</param>
        /// <param name="orderByFieldIndexes">(Required) A list of field indexes that specifies the sort order. Null means no field is used to sort the results.</param>
        /// <param name="topLimitCount">If greater than zero then it specifies the maximum number of records that <br/>are returned.</param>
        /// <returns>An array of new instances of the <see cref="SCExerciseToExerciseTag"/> class that were retrieved from the table.</returns>
        public static Task<SCExerciseToExerciseTag[]> FindAllAsync(IOrm orm,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> orderByFieldIndexes,
                int topLimitCount) {
            return FindAllAsync(orm,
                    fieldIndexes,
                    sqlCondition,
                    orderByFieldIndexes,
                    topLimitCount,
                    false);
        }

        /// <summary>
        /// Finds all records in the type specified by fieldIndexes (null means all fields) and matching the provided SQL condition.
        /// </summary>
        /// <param name="orm">(Required) The ORM.</param>
        /// <param name="fieldIndexes">(Required) A list of field indexes that filters the fields that are included <br/>in each record. Null means all fields.</param>
        /// <param name="sqlCondition">(Required) A string or null. The SQL condition to append after any joins and where clauses.</param>
        /// <param name="orderByFieldIndexes">(Required) A list of field indexes that specifies the sort order. Null means no field is used to sort the results.</param>
        /// <param name="topLimitCount">If greater than zero then it specifies the maximum number of records that <br/>are returned.</param>
        /// <param name="distinct">If set to true then distinct records are returned.</param>
        /// <returns>An array of new instances of the <see cref="SCExerciseToExerciseTag"/> class that were retrieved from the table.</returns>
        public static SCExerciseToExerciseTag[] FindAll(IOrm orm,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> orderByFieldIndexes,
                int topLimitCount,
                bool distinct) {
            // Each row the ORM returns is wrapped in a new SCExerciseToExerciseTag, whose constructor
            // checks it against this table's metadata; the result array keeps the ORM's order.
            return Utilities.ConvertAll<RecordData, SCExerciseToExerciseTag>(
                        orm.ReadAll(SCExerciseToExerciseTagMetadata.Invariant,
                            Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, distinct),
                        (RecordData data) => { return new SCExerciseToExerciseTag(data); });
        }

        /// <summary>
        /// Finds all records in the type specified by fieldIndexes (null means all fields) and matching the provided SQL condition.
        /// </summary>
        /// <param name="orm">(Required) The ORM.</param>
        /// <param name="fieldIndexes">(Required) A list of field indexes that filters the fields that are included <br/>in each record. Null means all fields.</param>
        /// <param name="sqlCondition">(Required) A string or null. The SQL condition to append after any joins and where clauses.</param>
        /// <param name="orderByFieldIndexes">(Required) A list of field indexes that specifies the sort order. Null means no field is used to sort the results.</param>
        /// <param name="topLimitCount">If greater than zero then it specifies the maximum number of records that <br/>are returned.</param>
        /// <param name="distinct">If set to true then distinct records are returned.</param>
        /// <returns>An array of new instances of the <see cref="SCExerciseToExerciseTag"/> class that were retrieved from the table.</returns>
        public static async Task<SCExerciseToExerciseTag[]> FindAllAsync(IOrm orm,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseToExerciseTagFieldIndex> orderByFieldIndexes,
                int topLimitCount,
                bool distinct) {
            return Utilities.ConvertAll<RecordData, SCExerciseToExerciseTag>(
                        await orm.ReadAllAsync(SCExerciseToExerciseTagMetadata.Invariant,
                            Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, distinct),
                        (RecordData data) => { return new SCExerciseToExerciseTag(data); });
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return InsertAll(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return InsertAllAsync(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCExerciseToExerciseTag> items,
                                    IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // The records of the items are passed on without being copied, so values the ORM sets
            // on them during the insert are visible through the items; the result is the count the
            // ORM reports.
            return orm.InsertAll(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items,
                                               IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.InsertAllAsync(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return UpdateAll(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return UpdateAllAsync(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCExerciseToExerciseTag> items,
                                    IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            // Each item is updated by the key held in its own record.
            return orm.UpdateAll(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items,
                                               IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.UpdateAllAsync(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return InsertOrUpdateAll(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCExerciseToExerciseTag> items,
                                            IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items,
                                                       IEnumerable<SCExerciseToExerciseTagFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToExerciseTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes all items in the database.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            // Deleting takes no field list, because only the key of each item identifies the row
            // to remove.
            return orm.DeleteAll(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }));
        }

        /// <summary>
        /// Deletes all items in the database.
        /// </summary>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCExerciseToExerciseTag> items) {
            return orm.DeleteAllAsync(Utilities.ConvertAll<SCExerciseToExerciseTag, RecordData>(
                                items, (SCExerciseToExerciseTag item) => { return item.RecordData; }));
        }

        // ===============
        // private methods
        // ===============

        private static int CastFieldIndexToInt(SCExerciseToExerciseTagFieldIndex index) {
            // The enum value is used directly as the field index, so SCExerciseToExerciseTagFieldIndex
            // must keep the same order as the table's fields.
            return (Int32)index;
        }

        private static RecordData GetRecordData(SCExerciseToExerciseTag item) {
            return item.RecordData;
        }
    }
}
