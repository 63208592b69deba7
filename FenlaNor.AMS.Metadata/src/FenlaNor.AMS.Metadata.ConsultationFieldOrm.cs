namespace FenlaNor.AMS.Metadata
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DalneTor;
    using DalneTor.Metadata;

    #region 'MetadataInterface.ORM.tt'

    /// <summary>
    /// Convenience object-relational mapping methods.
    /// </summary>
    public static class ConsultationFieldOrm
    {
        #region 'MetadataInterface.ORM.Find.tt'

        /// <summary>
        /// Finds and populates an instance with data from a database field.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="consultationId">
        /// The value of ConsultationId to find.
        /// </param>
        /// <param name="layoutFieldId">
        /// The value of LayoutFieldId to find.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static bool Find(
            this ConsultationField item,
            IOrm orm,
            int consultationId,
            int layoutFieldId,
            bool mustBeFound)
        {
            // A null field list means every field is selected.
            return Find(item, orm, consultationId, layoutFieldId, mustBeFound, null);
        }

        /// <summary>
        /// Finds and populates an instance with data from a database field, asynchronously.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="consultationId">
        /// The value of ConsultationId to find.
        /// </param>
        /// <param name="layoutFieldId">
        /// The value of LayoutFieldId to find.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static Task<bool> FindAsync(
            this ConsultationField item,
            IOrm orm,
            int consultationId,
            int layoutFieldId,
            bool mustBeFound)
        {
            // A null field list means every field is selected.
            return FindAsync(item, orm, consultationId, layoutFieldId, mustBeFound, null);
        }

        /// <summary>
        /// Finds and populates an instance with data from a set of database fields.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="consultationId">
        /// The value of ConsultationId to find.
        /// </param>
        /// <param name="layoutFieldId">
        /// The value of LayoutFieldId to find.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select. Specify <b>null</b> to select all fields.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static bool Find(
            this ConsultationField item,
            IOrm orm,
            int consultationId,
            int layoutFieldId,
            bool mustBeFound,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The caller's key is saved first so that a failed lookup can put it back; without
            // this a miss would leave the instance holding the searched key while its other fields
            // keep their old values.
            int savedConsultationId;
            int savedLayoutFieldId;
            GetKey(item, out savedConsultationId, out savedLayoutFieldId);
            // The key is written into the instance before selecting because Select finds the
            // record by the key already held in item's RecordData.
            SetKey(item, consultationId, layoutFieldId);
            // On success the instance keeps the new key along with the fields just read, so the
            // key and the data stay consistent.
            if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
            // Restoring the key on a miss leaves the instance as the caller passed it, at least as
            // far as the key goes; when mustBeFound is true the ORM may throw first, and in that
            // case this line does not run.
            SetKey(item, savedConsultationId, savedLayoutFieldId);
            return false;
        }

        /// <summary>
        /// Finds and populates an instance with data from a set of database fields, asynchronously.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="consultationId">
        /// The value of ConsultationId to find.
        /// </param>
        /// <param name="layoutFieldId">
        /// The value of LayoutFieldId to find.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select. Specify <b>null</b> to select all fields.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static async Task<bool> FindAsync(
            this ConsultationField item,
            IOrm orm,
            int consultationId,
            int layoutFieldId,
            bool mustBeFound,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // This is the same save-and-restore order as the synchronous Find; the saved key lives
            // on the async state machine across the await.
            int savedConsultationId;
            int savedLayoutFieldId;
            GetKey(item, out savedConsultationId, out savedLayoutFieldId);
            // The key has to be in place before SelectAsync starts, since the query reads it from
            // item's RecordData.
            SetKey(item, consultationId, layoutFieldId);
            // Any exception from SelectAsync propagates without the key being restored, so after a
            // throw the instance holds the searched key.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
            // The original key is put back only when the awaited select reports no record.
            SetKey(item, savedConsultationId, savedLayoutFieldId);
            return false;
        }

        /// <summary>
        /// Populates an instance with data from a database field, finding it by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static bool Select(this ConsultationField item, IOrm orm, bool mustBeFound)
        {
            // Passing null selects all fields rather than none.
            return Select(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Populates an instance with data from a database field, finding it by its primary key, asynchronously.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static Task<bool> SelectAsync(this ConsultationField item, IOrm orm, bool mustBeFound)
        {
            // Passing null selects all fields rather than none.
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Populates an instance with data from a database field, finding it by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select. Specify <b>null</b> to select all fields.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static bool Select(
            this ConsultationField item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The table is named by the literal "ConsultationField", and the key is taken from the
            // ConsultationId and LayoutFieldId already set in RecordData. The enum indexes are
            // cast to int, and a null list is passed on as null, which means all fields.
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "ConsultationField",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Populates an instance with data from a database field, finding it by its primary key, asynchronously.
        /// </summary>
        /// <param name="item">
        /// The instance to write data to.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="mustBeFound">
        /// Whether to require a record must be found.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select. Specify <b>null</b> to select all fields.
        /// </param>
        /// <returns>
        /// True if a record was found.
        /// </returns>
        public static Task<bool> SelectAsync(
            this ConsultationField item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // This is the asynchronous form of Select, with the same table name, key source and
            // null-means-all rule for the field list.
            return orm.SelectAsync(
                item.RecordData,
                mustBeFound,
                "ConsultationField",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region 'MetadataInterface.ORM.AddNew.tt'

        /// <summary>
        /// Writes a new database field.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        public static void AddNew(this ConsultationField item, IOrm orm)
        {
            // Passing null writes all fields; the ORM skips key and system-managed fields.
            AddNew(item, orm, null);
        }

        /// <summary>
        /// Writes a new database field, asynchronously.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        public static Task AddNewAsync(this ConsultationField item, IOrm orm)
        {
            // Passing null writes all fields; the ORM skips key and system-managed fields.
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Writes a new database field.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to write.
        /// Primary key fields and fields managed by operating system are ignored.
        /// Specify <b>null</b> to write all fields.
        /// </param>
        public static void AddNew(
            this ConsultationField item,
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The insert writes item's own RecordData, so any values the ORM sets back during the
            // insert land on this instance.
            orm.Insert(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Writes a new database field, asynchronously.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to write.
        /// Primary key fields and fields managed by operating system are ignored.
        /// Specify <b>null</b> to write all fields.
        /// </param>
        public static async Task AddNewAsync(
            this ConsultationField item,
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // Awaiting here keeps the caller's task pending until the insert completes.
            await orm.InsertAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region 'MetadataInterface.ORM.Update.tt'

        /// <summary>
        /// Updates a database field.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <returns>
        /// True if the field was found.
        /// </returns>
        public static bool Update(this ConsultationField item, IOrm orm)
        {
            // Passing null writes all non-key fields.
            return Update(item, orm, null);
        }

        /// <summary>
        /// Updates a database field, asynchronously.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <returns>
        /// True if the field was found.
        /// </returns>
        public static Task<bool> UpdateAsync(this ConsultationField item, IOrm orm)
        {
            // Passing null writes all non-key fields.
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Updates a database field.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to write.
        /// Primary key fields and fields managed by operating system are ignored.
        /// Specify <b>null</b> to write all fields.
        /// </param>
        /// <returns>
        /// True if the field was found.
        /// </returns>
        public static bool Update(
            this ConsultationField item,
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The record is matched on the key held in RecordData; the return value is false when
            // no row has that key.
            return orm.Update(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        /// <summary>
        /// Updates a database field, asynchronously.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to write.
        /// Primary key fields and fields managed by operating system are ignored.
        /// Specify <b>null</b> to write all fields.
        /// </param>
        /// <returns>
        /// True if the field was found.
        /// </returns>
        public static Task<bool> UpdateAsync(
            this ConsultationField item,
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The record is matched on the key held in RecordData; the task's result is false when
            // no row has that key.
            return orm.UpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        #endregion

        #region 'MetadataInterface.ORM.InsertOrUpdate.tt'

        /// <summary>
        /// Writes a new or an existing database field.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <returns>
        /// True if a new field was written.
        /// </returns>
        public static bool InsertOrUpdate(this ConsultationField item, IOrm orm)
        {
            // Passing null writes all fields.
            return InsertOrUpdate(item, orm, null);
        }

        /// <summary>
        /// Writes a new or an existing database field, asynchronously.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <returns>
        /// True if a new field was written.
        /// </returns>
        public static Task<bool> InsertOrUpdateAsync(this ConsultationField item, IOrm orm)
        {
            // Passing null writes all fields.
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Writes a new or an existing database field.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to write.
        /// Primary key fields and fields managed by operating system are ignored.
        /// Specify <b>null</b> to write all fields.
        /// </param>
        /// <returns>
        /// True if a new field was written.
        /// </returns>
        public static bool InsertOrUpdate(
            this ConsultationField item,
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The boolean result tells an insert from an update: true means a new record was
            // written.
            return orm.InsertOrUpdate(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Writes a new or an existing database field, asynchronously.
        /// The field is found by its primary key.
        /// </summary>
        /// <param name="item">
        /// The instance with the data to write.
        /// </param>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to write.
        /// Primary key fields and fields managed by operating system are ignored.
        /// Specify <b>null</b> to write all fields.
        /// </param>
        /// <returns>
        /// True if a new field was written.
        /// </returns>
        public static Task<bool> InsertOrUpdateAsync(
            this ConsultationField item,
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The task's result is true when a new record was inserted and false when an existing
            // one was updated.
            return orm.InsertOrUpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region 'MetadataInterface.ORM.Delete.tt'

        /// <summary>
        /// Deletes an existing database field.
        /// The field is found by its primary key.
        /// If the record is not found, it returns false.
        /// If the record cannot be deleted because it's referenced, it returns false.
        /// Otherwise, an exception is thrown.
        /// </summary>
        /// <param name="item">
        /// The instance that holds primary key values of the record to delete.
        /// </param>
        /// <param name="orm">
        /// The ORM to use that defines the database from which to delete the field.
        /// </param>
        /// <param name="mustSucceed">
        /// Whether to throw an exception if the operation does not succeed.
        /// </param>
        /// <returns>
        /// True on success, false otherwise.
        /// </returns>
        public static bool Delete(this ConsultationField item, IOrm orm, bool mustSucceed)
        {
            // Only the key values in RecordData identify the row to delete, so other field values
            // on the instance do not matter.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes an existing database field, asynchronously.
        /// The field is found by its primary key.
        /// If the record is not found, it returns false.
        /// If the record cannot be deleted because it's referenced, it returns false.
        /// Otherwise, an exception is thrown.
        /// </summary>
        /// <param name="item">
        /// The instance that holds primary key values of the record to delete.
        /// </param>
        /// <param name="orm">
        /// The ORM to use that defines the database from which to delete the field.
        /// </param>
        /// <param name="mustSucceed">
        /// Whether to throw an exception if the operation does not succeed.
        /// </param>
        /// <returns>
        /// True on success, false otherwise.
        /// </returns>
        public static Task<bool> DeleteAsync(this ConsultationField item, IOrm orm, bool mustSucceed)
        {
            // Only the key values in RecordData identify the row to delete, so other field values
            // on the instance do not matter.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes an existing database field.
        /// The field is found by its primary key.
        /// If the record is not found, it returns false.
        /// If the record cannot be deleted because it's referenced, it returns false.
        /// Otherwise, an exception is thrown.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use that defines the database from which to delete the field.
        /// </param>
        /// <param name="consultationId">
        /// The primary key value of the record to delete.
        /// </param>
        /// <param name="layoutFieldId">
        /// The primary key value of the record to delete.
        /// </param>
        /// <param name="mustSucceed">
        /// Whether to throw an exception if the operation does not succeed.
        /// </param>
        /// <returns>
        /// True on success, false otherwise.
        /// </returns>
        public static bool Delete(
            IOrm orm,
            int consultationId,
            int layoutFieldId,
            bool mustSucceed)
        {
            // A new instance is used just to carry the composite key; its other fields are left at
            // their defaults and are not needed for the delete.
            ConsultationField item = new ConsultationField();
            // Both parts of the key must be set, because the record is identified by
            // ConsultationId and LayoutFieldId together.
            SetKey(item, consultationId, layoutFieldId);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Deletes an existing database field, asynchronously.
        /// The field is found by its primary key.
        /// If the record is not found, it returns false.
        /// If the record cannot be deleted because it's referenced, it returns false.
        /// Otherwise, an exception is thrown.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use that defines the database from which to delete the field.
        /// </param>
        /// <param name="consultationId">
        /// The primary key value of the record to delete.
        /// </param>
        /// <param name="layoutFieldId">
        /// The primary key value of the record to delete.
        /// </param>
        /// <param name="mustSucceed">
        /// Whether to throw an exception if the operation does not succeed.
        /// </param>
        /// <returns>
        /// True on success, false otherwise.
        /// </returns>
        public static Task<bool> DeleteAsync(
            IOrm orm,
            int consultationId,
            int layoutFieldId,
            bool mustSucceed)
        {
            // A new instance is used just to carry the composite key for the delete.
            ConsultationField item = new ConsultationField();
            SetKey(item, consultationId, layoutFieldId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        #endregion

        #region 'MetadataInterface.ORM.PrimaryKey.tt'

        /// <summary>
        /// Sets primary key field values in a record instance.
        /// </summary>
        /// <param name="item">
        /// The instance to set key values in.
        /// </param>
        /// <param name="consultationId">
        /// The value of ConsultationId to set.
        /// </param>
        /// <param name="layoutFieldId">
        /// The value of LayoutFieldId to set.
        /// </param>
        public static void SetKey(this ConsultationField item, int consultationId, int layoutFieldId)
        {
            // Both key parts are assigned together, so callers should never set only one of them.
            item.ConsultationId = consultationId;
            item.LayoutFieldId = layoutFieldId;
        }

        /// <summary>
        /// Gets primary key field values from a record instance.
        /// </summary>
        /// <param name="item">
        /// The instance to get key values from.
        /// </param>
        /// <param name="consultationId">
        /// Receives the value of ConsultationId.
        /// </param>
        /// <param name="layoutFieldId">
        /// Receives the value of LayoutFieldId.
        /// </param>
        public static void GetKey(
            this ConsultationField item,
            out int consultationId,
            out int layoutFieldId)
        {
            consultationId = item.ConsultationId;
            layoutFieldId = item.LayoutFieldId;
        }

        #endregion

        #region 'MetadataInterface.ORM.FindAll.tt'

        /// <summary>
        /// Finds records in the database.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select.
        /// The primary key fields are always included.
        /// Null is treated the same as empty.
        /// </param>
        /// <param name="sqlCondition">
        /// The SQL SELECT condition.
        /// You may include placeholders for parameterized queries.
        /// The placeholder for table name is "{table}".
        /// The placeholder for table name with a trailing period is "{table.}".
        /// </param>
        /// <param name="orderByFieldIndexes">
        /// The indexes of fields by which to order the result.
        /// The primary key fields are used when none are specified.
        /// </param>
        /// <param name="topLimitCount">
        /// The value of TOP clause or LIMIT clause.
        /// </param>
        /// <returns>
        /// Found records as a list of instances.
        /// </returns>
        public static ConsultationField[] FindAll(
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<ConsultationFieldFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            // This overload passes false for distinct, so duplicate rows are not filtered out.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds records in the database, asynchronously.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select.
        /// The primary key fields are always included.
        /// Null is treated the same as empty.
        /// </param>
        /// <param name="sqlCondition">
        /// The SQL SELECT condition.
        /// You may include placeholders for parameterized queries.
        /// The placeholder for table name is "{table}".
        /// The placeholder for table name with a trailing period is "{table.}".
        /// </param>
        /// <param name="orderByFieldIndexes">
        /// The indexes of fields by which to order the result.
        /// The primary key fields are used when none are specified.
        /// </param>
        /// <param name="topLimitCount">
        /// The value of TOP clause or LIMIT clause.
        /// </param>
        /// <returns>
        /// Found records as a list of instances.
        /// </returns>
        public static Task<ConsultationField[]> FindAllAsync(
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ConsultationFieldFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            // This overload passes false for distinct, so duplicate rows are not filtered out.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds records in the database.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select.
        /// The primary key fields are always included.
        /// Null is treated the same as empty.
        /// </param>
        /// <param name="sqlCondition">
        /// The SQL SELECT condition.
        /// You may include placeholders for parameterized queries.
        /// The placeholder for table name is "{table}".
        /// The placeholder for table name with a trailing period is "{table.}".
        /// </param>
        /// <param name="orderByFieldIndexes">
        /// The indexes of fields by which to order the result.
        /// The primary key fields are used when none are specified.
        /// </param>
        /// <param name="topLimitCount">
        /// The value of TOP clause or LIMIT clause.
        /// </param>
        /// <param name="distinct">
        /// Whether to select only distinct rows.
        /// </param>
        /// <returns>
        /// Found records as a list of instances.
        /// </returns>
        public static ConsultationField[] FindAll(
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ConsultationFieldFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // The rows are read against ConsultationFieldMetadata.Invariant and each one is
            // wrapped through ConsultationField.Create. Null index lists are passed on as null,
            // and the caller's sqlCondition goes into the query text as given.
            return Utilities.ConvertAll(
                orm.ReadAll(
                    ConsultationFieldMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                ConsultationField.Create);
        }

        /// <summary>
        /// Finds records in the database, asynchronously.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to select.
        /// The primary key fields are always included.
        /// Null is treated the same as empty.
        /// </param>
        /// <param name="sqlCondition">
        /// The SQL SELECT condition.
        /// You may include placeholders for parameterized queries.
        /// The placeholder for table name is "{table}".
        /// The placeholder for table name with a trailing period is "{table.}".
        /// </param>
        /// <param name="orderByFieldIndexes">
        /// The indexes of fields by which to order the result.
        /// The primary key fields are used when none are specified.
        /// </param>
        /// <param name="topLimitCount">
        /// The value of TOP clause or LIMIT clause.
        /// </param>
        /// <param name="distinct">
        /// Whether to select only distinct rows.
        /// </param>
        /// <returns>
        /// Found records as a list of instances.
        /// </returns>
        public static async Task<ConsultationField[]> FindAllAsync(
            IOrm orm,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ConsultationFieldFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // The await finishes the read before the rows are converted, so the returned array
            // holds fully built instances.
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(
                    ConsultationFieldMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                ConsultationField.Create);
        }

        #endregion

        #region 'MetadataInterface.ORM.InsertAll.tt'

        /// <summary>
        /// Inserts new records in the database.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert.
        /// All of their primary keys must be zero.
        /// </param>
        /// <returns>
        /// The total number of records inserted.
        /// </returns>
        public static int InsertAll(IOrm orm, IList<ConsultationField> items)
        {
            // Passing null inserts all fields.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Inserts new records in the database, asynchronously.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert.
        /// All of their primary keys must be zero.
        /// </param>
        /// <returns>
        /// The total number of records inserted.
        /// </returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<ConsultationField> items)
        {
            // Passing null inserts all fields.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts new records in the database.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert.
        /// All of their primary keys must be zero.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to insert.
        /// Primary key fields and fields managed by operating system are ignored.
        /// When null, all fields are inserted.
        /// </param>
        /// <returns>
        /// The total number of records inserted.
        /// </returns>
        public static int InsertAll(
            IOrm orm,
            IList<ConsultationField> items,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // Only each item's RecordData reaches the ORM, which returns the count of records
            // inserted.
            return orm.InsertAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts new records in the database, asynchronously.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert.
        /// All of their primary keys must be zero.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to insert.
        /// Primary key fields and fields managed by operating system are ignored.
        /// When null, all fields are inserted.
        /// </param>
        /// <returns>
        /// The total number of records inserted.
        /// </returns>
        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<ConsultationField> items,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // Only each item's RecordData reaches the ORM, which returns the count of records
            // inserted.
            return orm.InsertAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region 'MetadataInterface.ORM.UpdateAll.tt'

        /// <summary>
        /// Updates records in the database.
        /// Records are found by their primary keys.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to update.
        /// All of their primary keys must not be zero.
        /// </param>
        /// <returns>
        /// The total number of records updated.
        /// </returns>
        public static int UpdateAll(IOrm orm, IList<ConsultationField> items)
        {
            // Passing null updates all fields.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Updates records in the database, asynchronously.
        /// Records are found by their primary keys.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to update.
        /// All of their primary keys must not be zero.
        /// </param>
        /// <returns>
        /// The total number of records updated.
        /// </returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<ConsultationField> items)
        {
            // Passing null updates all fields.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Updates records in the database.
        /// Records are found by their primary keys.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to update.
        /// All of their primary keys must not be zero.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to update.
        /// Primary key fields and fields managed by operating system are ignored.
        /// When null, all fields are updated.
        /// </param>
        /// <returns>
        /// The total number of records updated.
        /// </returns>
        public static int UpdateAll(
            IOrm orm,
            IList<ConsultationField> items,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // Each record is matched on its own key, and the count returned covers only the rows
            // that were updated.
            return orm.UpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates records in the database, asynchronously.
        /// Records are found by their primary keys.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to update.
        /// All of their primary keys must not be zero.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to update.
        /// Primary key fields and fields managed by operating system are ignored.
        /// When null, all fields are updated.
        /// </param>
        /// <returns>
        /// The total number of records updated.
        /// </returns>
        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<ConsultationField> items,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // Each record is matched on its own key, and the task's result counts only the rows
            // that were updated.
            return orm.UpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region 'MetadataInterface.ORM.InsertOrUpdateAll.tt'

        /// <summary>
        /// Inserts a mixture of new and existing database records.
        /// New records have primary keys set to zeroes.
        /// Existing records are updated.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert or update.
        /// </param>
        /// <returns>
        /// The total number of records inserted or updated.
        /// </returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<ConsultationField> items)
        {
            // Passing null writes all fields.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Inserts a mixture of new and existing database records, asynchronously.
        /// New records have primary keys set to zeroes.
        /// Existing records are updated.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert or update.
        /// </param>
        /// <returns>
        /// The total number of records inserted or updated.
        /// </returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConsultationField> items)
        {
            // Passing null writes all fields.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts a mixture of new and existing database records.
        /// New records have primary keys set to zeroes.
        /// Existing records are updated.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert or update.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to insert or update.
        /// Primary key fields are ignored.
        /// When null, all fields are inserted or updated.
        /// </param>
        /// <returns>
        /// The total number of records inserted or updated.
        /// </returns>
        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<ConsultationField> items,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The ORM decides per record whether to insert or update, and the count returned
            // covers both.
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts a mixture of new and existing database records, asynchronously.
        /// New records have primary keys set to zeroes.
        /// Existing records are updated.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to insert or update.
        /// </param>
        /// <param name="fieldIndexes">
        /// The indexes of fields to insert or update.
        /// Primary key fields are ignored.
        /// When null, all fields are inserted or updated.
        /// </param>
        /// <returns>
        /// The total number of records inserted or updated.
        /// </returns>
        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<ConsultationField> items,
            IEnumerable<ConsultationFieldFieldIndex> fieldIndexes)
        {
            // The ORM decides per record whether to insert or update, and the task's result covers
            // both.
            return orm.InsertOrUpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region 'MetadataInterface.ORM.DeleteAll.tt'

        /// <summary>
        /// Deletes records in the database.
        /// The records are found by their primary keys.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to delete.
        /// All of their primary keys must not be zero.
        /// </param>
        /// <returns>
        /// The total number successfully deleted.
        /// Not referenced records that are not found, are not counted.
        /// </returns>
        public static int DeleteAll(IOrm orm, IList<ConsultationField> items)
        {
            // Records that are missing or still referenced are left out of the returned count
            // instead of causing a failure.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Deletes records in the database, asynchronously.
        /// The records are found by their primary keys.
        /// </summary>
        /// <param name="orm">
        /// The ORM to use.
        /// </param>
        /// <param name="items">
        /// The records to delete.
        /// All of their primary keys must not be zero.
        /// </param>
        /// <returns>
        /// The total number successfully deleted.
        /// Not referenced records that are not found, are not counted.
        /// </returns>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<ConsultationField> items)
        {
            // Records that are missing or still referenced are left out of the task's count
            // instead of causing a failure.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #region 'MetadataInterface.ORM.PrivateHelpers.tt'

        private static int CastFieldIndexToInt(ConsultationFieldFieldIndex index)
        {
            // The ORM identifies fields by position, so the enum's numeric values must stay in
            // step with the field order in the metadata.
            return (int)index;
        }

        private static RecordData GetRecordData(ConsultationField item)
        {
            // Used as a converter so the batch methods can hand the ORM plain RecordData items.
            return item.RecordData;
        }

        #endregion
    }

    #endregion
}
