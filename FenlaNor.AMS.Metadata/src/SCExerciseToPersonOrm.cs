namespace FenlaNor.AMS.Metadata {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DalneTor;
    using DalneTor.Metadata;
    // generated methods

    public static class SCExerciseToPersonOrm {
        // ====================
        // Find


        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static bool Find(this SCExerciseToPerson item, IOrm orm,
                    /*(pk:E)*/      int exerciseId,
                    /*(pk:P)*/      int personId,
                            bool mustBeFound) {
            // Passing null for the field indexes selects every field of the record.
            return Find(item, orm,
                    exerciseId,
                    personId,
                    mustBeFound, fieldIndexes: null);
        }

        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static Task<bool> FindAsync(this SCExerciseToPerson item, IOrm orm,
                    /*(pk:E)*/      int exerciseId,
                    /*(pk:P)*/      int personId,
                            bool mustBeFound) {
            return FindAsync(item, orm,
                    exerciseId,
                    personId,
                    mustBeFound, fieldIndexes: null);
        }

        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static bool Find(this SCExerciseToPerson item, IOrm orm,
                    /*(pk:E)*/      int exerciseId,
                    /*(pk:P)*/      int personId,
                            bool mustBeFound,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // save primary key
            int savedExerciseId;
            int savedPersonId;
            // The current key is saved before the lookup so the object can be put back as it was
            // if no record matches.
            item.GetKey(out savedExerciseId,
                        out savedPersonId);
            // set key and select
            item.SetKey(exerciseId,
                        personId);
            // On a match the object keeps the new key and the values that were read; with
            // mustBeFound set, a missing record ends in the exception thrown by Select instead of
            // reaching the restore below.
            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // restore primary key
            item.SetKey(savedExerciseId,
                        savedPersonId);
            return false;
        }

        /// <summary>
        /// Finds the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the specified object was part of the search; otherwise false.</returns>
        public static async Task<bool> FindAsync(this SCExerciseToPerson item, IOrm orm,
                    /*(pk:E)*/      int exerciseId,
                    /*(pk:P)*/      int personId,
                            bool mustBeFound,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // save primary key
            int savedExerciseId;
            int savedPersonId;
            // The async form follows the same order: save the key, set the requested key, select,
            // and restore the saved key only when nothing is found.
            item.GetKey(out savedExerciseId,
                        out savedPersonId);
            // set key and select
            item.SetKey(exerciseId,
                        personId);
            // If the select throws, the key is not restored and the object keeps the requested
            // key.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // restore primary key
            item.SetKey(savedExerciseId,
                        savedPersonId);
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
        public static bool Select(this SCExerciseToPerson item, IOrm orm,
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
        public static Task<bool> SelectAsync(this SCExerciseToPerson item, IOrm orm,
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
        public static bool Select(this SCExerciseToPerson item, IOrm orm,
                             bool mustBeFound,
           IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // The record's current key decides which row is read, so SetKey or a prior read must
            // have set it; the string names the record type for the ORM.
            return orm.Select(item.RecordData,
                                mustBeFound,
                                @"SCExerciseToPerson",
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Retrieves the record specified by the primary key and fills the other values in the record/object.
        /// </summary>
        /// <param name="orm">The orm.</param>
        /// <param name="mustBeFound">if set to <c>true</c> record the primary key must exist; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was found; otherwise false.</returns>
        public static Task<bool> SelectAsync(this SCExerciseToPerson item, IOrm orm,
                             bool mustBeFound,
           IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.SelectAsync(item.RecordData,
                                mustBeFound,
                                @"SCExerciseToPerson",
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // AddNew

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static void AddNew(this SCExerciseToPerson item, IOrm orm) {
            item.AddNew(orm,
                        fieldIndexes: null);
        }

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static Task AddNewAsync(this SCExerciseToPerson item, IOrm orm) {
            return item.AddNewAsync(orm,
                        fieldIndexes: null);
        }

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static void AddNew(this SCExerciseToPerson item, IOrm orm,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // Only the listed fields are written when field indexes are given; null writes all
            // fields.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Creates a new record (SQL equivalent of INSERT INTO).
        /// </summary>
        public static async Task AddNewAsync(this SCExerciseToPerson item, IOrm orm,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // Update

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static bool Update(this SCExerciseToPerson item, IOrm orm) {
            return item.Update(orm,
                               fieldIndexes: null);
        }

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static Task<bool> UpdateAsync(this SCExerciseToPerson item, IOrm orm) {
            return item.UpdateAsync(orm,
                                    fieldIndexes: null);
        }

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static bool Update(this SCExerciseToPerson item, IOrm orm,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // The row to change is chosen by the key already held in the record, so changing the
            // key before calling this targets a different row.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was updated; otherwise false.</returns>
        public static Task<bool> UpdateAsync(this SCExerciseToPerson item, IOrm orm,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // InsertOrUpdate

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static bool InsertOrUpdate(this SCExerciseToPerson item, IOrm orm) {
            return item.InsertOrUpdate(orm,
                                       fieldIndexes: null);
        }

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static Task<bool> InsertOrUpdateAsync(this SCExerciseToPerson item, IOrm orm) {
            return item.InsertOrUpdateAsync(orm,
                                            fieldIndexes: null);
        }

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static bool InsertOrUpdate(this SCExerciseToPerson item, IOrm orm,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // Whether the record is inserted or updated is decided by the ORM from the record's
            // key.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts a record or updates it if it already exists using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was inserted or updated; otherwise false.</returns>
        public static Task<bool> InsertOrUpdateAsync(this SCExerciseToPerson item, IOrm orm,
            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        // ====================
        // Delete

        /// <summary>
        /// Deletes an existing record using its primary key set when read from the database or when explicitly set.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustSucceed">if set to <c>true</c> record must be successfully deleted; otherwise an exception will be thrown.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static bool Delete(this SCExerciseToPerson item, IOrm orm,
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
        public static Task<bool> DeleteAsync(this SCExerciseToPerson item, IOrm orm,
                        bool mustSucceed) {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static bool Delete(IOrm orm,
                    /*(pk:E)*/      int exerciseId,
                    /*(pk:P)*/      int personId,
                        bool mustSucceed) {
            // create dummy item so clients don't have to
            SCExerciseToPerson item =
                    new SCExerciseToPerson();
            // A fresh record is used only to carry the two key values, so all other fields keep
            // their defaults and do not affect which row is deleted.
            item.SetKey(exerciseId,
                        personId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Deletes the specified record.
        /// </summary>
        /// <param name="orm">The ORM.</param>
        /// <returns>True if the record was deleted; otherwise false.</returns>
        public static Task<bool> DeleteAsync(IOrm orm,
                    /*(pk:E)*/      int exerciseId,
                    /*(pk:P)*/      int personId,
                        bool mustSucceed) {
            // create dummy item so clients don't have to
            SCExerciseToPerson item =
                    new SCExerciseToPerson();
            // The key is set before the delete starts, and the returned task is passed on without
            // awaiting it here.
            item.SetKey(exerciseId,
                        personId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        // ====================
        // PrimaryKey Support

        /// <summary>
        /// Sets the key.
        /// </summary>
        /// <param name="exerciseId">(pk:E)  - fldExerciseId  - 20 - System.Int32</param>
        /// <param name="personId">(pk:P)  - fldPersonId  - 20 - System.Int32</param>
        public static void SetKey(this SCExerciseToPerson item, int exerciseId, int personId) {
            // ----------------
            // primary keys
            // ----------------

            // (pk:E) ExerciseId  - fldExerciseId  - 20 - System.Int32
            item.ExerciseId = exerciseId;

            // (pk:P) PersonId  - fldPersonId  - 20 - System.Int32
            item.PersonId = personId;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <param name="exerciseId">(pk:E)  - fldExerciseId  - 20 - System.Int32</param>
        /// <param name="personId">(pk:P)  - fldPersonId  - 20 - System.Int32</param>
        public static void GetKey(this SCExerciseToPerson item, out int exerciseId, out int personId) {
            // ----------------
            // primary keys
            // ----------------

            // (pk:E) ExerciseId  - fldExerciseId  - 20 - System.Int32
            exerciseId = item.ExerciseId;

            // (pk:P) PersonId  - fldPersonId  - 20 - System.Int32
            personId = item.PersonId;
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
        /// <returns>An array of new instances of the <see cref="SCExerciseToPerson"/> class that were retrieved from the table.</returns>
        public static SCExerciseToPerson[] FindAll(IOrm orm,
                IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes = null,
                string sqlCondition = null,
                IEnumerable<SCExerciseToPersonFieldIndex> orderByFieldIndexes = null,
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
        /// <returns>An array of new instances of the <see cref="SCExerciseToPerson"/> class that were retrieved from the table.</returns>
        public static Task<SCExerciseToPerson[]> FindAllAsync(IOrm orm,
                IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseToPersonFieldIndex> orderByFieldIndexes,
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
        /// <returns>An array of new instances of the <see cref="SCExerciseToPerson"/> class that were retrieved from the table.</returns>
        public static SCExerciseToPerson[] FindAll(IOrm orm,
                IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseToPersonFieldIndex> orderByFieldIndexes,
                int topLimitCount,
                bool distinct) {
            // Each row the ORM returns is wrapped in a new SCExerciseToPerson, whose constructor
            // checks it against this table's metadata; the result array keeps the ORM's order.
            return Utilities.ConvertAll<RecordData, SCExerciseToPerson>(
                        orm.ReadAll(SCExerciseToPersonMetadata.Invariant,
                            Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, distinct),
                        (RecordData data) => { return new SCExerciseToPerson(data); });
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
        /// <returns>An array of new instances of the <see cref="SCExerciseToPerson"/> class that were retrieved from the table.</returns>
        public static async Task<SCExerciseToPerson[]> FindAllAsync(IOrm orm,
                IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes,
                string sqlCondition,
                IEnumerable<SCExerciseToPersonFieldIndex> orderByFieldIndexes,
                int topLimitCount,
                bool distinct) {
            return Utilities.ConvertAll<RecordData, SCExerciseToPerson>(
                        await orm.ReadAllAsync(SCExerciseToPersonMetadata.Invariant,
                            Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt),
                            sqlCondition,
                            Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt),
                            topLimitCount, distinct),
                        (RecordData data) => { return new SCExerciseToPerson(data); });
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCExerciseToPerson> items) {
            return InsertAll(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<SCExerciseToPerson> items) {
            return InsertAllAsync(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCExerciseToPerson> items,
                                    IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // The records of the items are passed on without being copied, so values the ORM sets
            // on them during the insert are visible through the items; the result is the count the
            // ORM reports.
            return orm.InsertAll(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts all items in the database.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<SCExerciseToPerson> items,
                                               IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.InsertAllAsync(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCExerciseToPerson> items) {
            return UpdateAll(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCExerciseToPerson> items) {
            return UpdateAllAsync(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCExerciseToPerson> items,
                                    IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            // Each item is updated by the key held in its own record.
            return orm.UpdateAll(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all items in the database.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCExerciseToPerson> items,
                                               IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.UpdateAllAsync(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCExerciseToPerson> items) {
            return InsertOrUpdateAll(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCExerciseToPerson> items) {
            return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null);
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCExerciseToPerson> items,
                                            IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all items in the database.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCExerciseToPerson> items,
                                                       IEnumerable<SCExerciseToPersonFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }),
                                Utilities.NullableConvertAll<SCExerciseToPersonFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes all items in the database.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCExerciseToPerson> items) {
            // Deleting takes no field list, because only the key of each item identifies the row
            // to remove.
            return orm.DeleteAll(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }));
        }

        /// <summary>
        /// Deletes all items in the database.
        /// </summary>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCExerciseToPerson> items) {
            return orm.DeleteAllAsync(Utilities.ConvertAll<SCExerciseToPerson, RecordData>(
                                items, (SCExerciseToPerson item) => { return item.RecordData; }));
        }

        // ===============
        // private methods
        // ===============

        private static int CastFieldIndexToInt(SCExerciseToPersonFieldIndex index) {
            // The enum value is used directly as the field index, so SCExerciseToPersonFieldIndex
            // must keep the same order as the table's fields.
            return (Int32)index;
        }

        private static RecordData GetRecordData(SCExerciseToPerson item) {
            return item.RecordData;
        }
    }
}
