using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Extension methods that do single and bulk reads and writes of SCPersonWeek rows through an
    /// IOrm. Each method passes the record's RecordData to the mapper, so the item is both what
    /// gets read and what gets written.
    /// </summary>
    public static class SCPersonWeekOrm
    {
        // FindXXXButFieldPatch

        /// <summary>
        /// Find an object by primary key using the specified object-relational mapper.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="personWeekId"></param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns></returns>
        public static bool Find(this SCPersonWeek item, IOrm orm,
            int personWeekId, bool mustBeFound)
        {
            // A null field list reads every field.
            return Find(item, orm, personWeekId, mustBeFound, null);
        }

        /// <summary>
        /// Find an object by primary key using the specified object-relational mapper.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="personWeekId"></param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns>A task containing the result, true if the object was found.</returns>
        public static Task<bool> FindAsync(this SCPersonWeek item, IOrm orm,
            int personWeekId, bool mustBeFound)
        {
            // A null field list reads every field.
            return FindAsync(item, orm, personWeekId, mustBeFound, null);
        }

        /// <summary>
        /// Find an object by primary key using the specified object-relational mapper.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="personWeekId"></param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into the object.</param>
        /// <returns></returns>
        public static bool Find(this SCPersonWeek item, IOrm orm,
            int personWeekId, bool mustBeFound, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The current key is saved first, so a failed lookup can put it back.
            int savedPersonWeekId;
            GetKey(item, out savedPersonWeekId);

            // Select reads by whatever key the item holds, so the requested id has to be set
            // before the call.
            SetKey(item, personWeekId);

            // When mustBeFound is true, a miss throws here, and the restore below is skipped; the
            // item is then left holding personWeekId.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true; // Found
            }

            // On a miss the item gets back its earlier key, so a false result does not re-key the
            // caller's object.
            SetKey(item, savedPersonWeekId);

            return false; // Not found
        }

        /// <summary>
        /// Find an object by primary key using the specified object-relational mapper.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="personWeekId"></param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into the object.</param>
        /// <returns>A task containing the result, true if the object was found.</returns>
        public static async Task<bool> FindAsync(this SCPersonWeek item, IOrm orm,
            int personWeekId, bool mustBeFound, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The current key is saved first, so a failed lookup can put it back.
            int savedPersonWeekId;
            GetKey(item, out savedPersonWeekId);

            // SelectAsync reads by whatever key the item holds, so the requested id has to be set
            // before the await.
            SetKey(item, personWeekId);

            // When mustBeFound is true, a miss faults the task here, and the restore below is
            // skipped; the item is then left holding personWeekId.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true; // Found
            }

            // On a miss the item gets back its earlier key, so a false result does not re-key the
            // caller's object.
            SetKey(item, savedPersonWeekId);

            return false; // Not found
        }

        // Select

        /// <summary>
        /// Select the attributes of an object by primary key using the specified object-relational mapper.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns></returns>
        public static bool Select(this SCPersonWeek item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Select the attributes of an object by primary key using the specified object-relational mapper.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns>A task containing the result, true if the object was found.</returns>
        public static Task<bool> SelectAsync(this SCPersonWeek item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Select the attributes of an object by primary key using the specified object-relational mapper.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into the object.</param>
        /// <returns></returns>
        public static bool Select(this SCPersonWeek item, IOrm orm,
            bool mustBeFound, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The table name passed here is "SCPersonWeek", not TableName. A null fieldIndexes
            // stays null after NullableConvertAll, which means all fields.
            return orm.Select(
                data: item.RecordData, mustBeFound: mustBeFound,
                "SCPersonWeek",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Select the attributes of an object by primary key using the specified object-relational mapper.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="mustBeFound">True to require that the object is found, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into the object.</param>
        /// <returns>A task containing the result, true if the object was found.</returns>
        public static Task<bool> SelectAsync(this SCPersonWeek item, IOrm orm,
            bool mustBeFound, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Same table name and null handling as the blocking Select.
            return orm.SelectAsync(
                data: item.RecordData, mustBeFound: mustBeFound,
                "SCPersonWeek",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // AddNew

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// If the primary key is an autoincrement, it is assigned after this call.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        public static void AddNew(this SCPersonWeek item, IOrm orm)
        {
            // A null field list writes every field.
            AddNew(item, orm, null);
        }

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// If the primary key is an autoincrement, it is assigned after this call.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <returns>A task containing the result.</returns>
        public static Task AddNewAsync(this SCPersonWeek item, IOrm orm)
        {
            // A null field list writes every field.
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// If the primary key is an autoincrement, it is assigned after this call.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from the object.</param>
        public static void AddNew(this SCPersonWeek item, IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The mapper writes into item.RecordData, so a key it assigns appears on this same
            // item.
            orm.Insert(
                data: item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// If the primary key is an autoincrement, it is assigned after this call.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from the object.</param>
        /// <returns>A task containing the result.</returns>
        public static async Task AddNewAsync(this SCPersonWeek item, IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The mapper writes into item.RecordData, so a key it assigns appears on this same
            // item once the task completes.
            await orm.InsertAsync(
                data: item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // Update

        /// <summary>
        /// Update an existing row of data in the database with the attributes of this object using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is updated.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <returns>True if the row was found and updated, false otherwise.</returns>
        public static bool Update(this SCPersonWeek item, IOrm orm)
        {
            // A null field list writes every field.
            return Update(item, orm, null);
        }

        /// <summary>
        /// Update an existing row of data in the database with the attributes of this object using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is updated.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <returns>A task containing the result, true if the row was found and updated, false otherwise.</returns>
        public static Task<bool> UpdateAsync(this SCPersonWeek item, IOrm orm)
        {
            // A null field list writes every field.
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Update an existing row of data in the database with the attributes of this object using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is updated.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from the object.</param>
        /// <returns>True if the row was found and updated, false otherwise.</returns>
        public static bool Update(this SCPersonWeek item, IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The row is matched by the key already held in item. Only the listed fields are
            // written when fieldIndexes is not null.
            return orm.Update(
                data: item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update an existing row of data in the database with the attributes of this object using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is updated.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from the object.</param>
        /// <returns>A task containing the result, true if the row was found and updated, false otherwise.</returns>
        public static Task<bool> UpdateAsync(this SCPersonWeek item, IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // The row is matched by the key already held in item.
            return orm.UpdateAsync(
                data: item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // InsertOrUpdate

        /// <summary>
        /// Insert a row of data in the database if this object's key is not found, otherwise update an existing
        /// row of data.
        /// To determine if an insert or update was made, use the RecordData.Persistence property.
        /// Throws <see cref="RecordNotFoundException"/> if no row is inserted or updated.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <returns>True if an insert or update was made, false otherwise.</returns>
        public static bool InsertOrUpdate(this SCPersonWeek item, IOrm orm)
        {
            // A null field list writes every field.
            return InsertOrUpdate(item, orm, null);
        }

        /// <summary>
        /// Insert a row of data in the database if this object's key is not found, otherwise update an existing
        /// row of data.
        /// To determine if an insert or update was made, use the RecordData.Persistence property.
        /// Throws <see cref="RecordNotFoundException"/> if no row is inserted or updated.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <returns>A task containing the result, true if an insert or update was made, false otherwise.</returns>
        public static Task<bool> InsertOrUpdateAsync(this SCPersonWeek item, IOrm orm)
        {
            // A null field list writes every field.
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Insert a row of data in the database if this object's key is not found, otherwise update an existing
        /// row of data.
        /// To determine if an insert or update was made, use the RecordData.Persistence property.
        /// Throws <see cref="RecordNotFoundException"/> if no row is inserted or updated.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from the object.</param>
        /// <returns>True if an insert or update was made, false otherwise.</returns>
        public static bool InsertOrUpdate(this SCPersonWeek item, IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Whether an insert or an update happened is recorded on item.RecordData and is not in
            // the return value.
            return orm.InsertOrUpdate(
                data: item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert a row of data in the database if this object's key is not found, otherwise update an existing
        /// row of data.
        /// To determine if an insert or update was made, use the RecordData.Persistence property.
        /// Throws <see cref="RecordNotFoundException"/> if no row is inserted or updated.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from the object.</param>
        /// <returns>A task containing the result, true if an insert or update was made, false otherwise.</returns>
        public static Task<bool> InsertOrUpdateAsync(this SCPersonWeek item, IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Whether an insert or an update happened is recorded on item.RecordData and is not in
            // the return value.
            return orm.InsertOrUpdateAsync(
                data: item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // Delete

        /// <summary>
        /// Delete an existing row of data in the database with the key attribute of this object using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is deleted and mustSucceed is true.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="mustSucceed">True to require that the object is found and deleted, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns>True if the row was found and deleted, false otherwise.</returns>
        public static bool Delete(this SCPersonWeek item, IOrm orm, bool mustSucceed)
        {
            // Only the key held in item is used to match the row.
            return orm.Delete(
                item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete an existing row of data in the database with the key attribute of this object using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is deleted and mustSucceed is true.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="mustSucceed">True to require that the object is found and deleted, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns>A task containing the result, true if the row was found and deleted, false otherwise.</returns>
        public static Task<bool> DeleteAsync(this SCPersonWeek item, IOrm orm, bool mustSucceed)
        {
            // Only the key held in item is used to match the row.
            return orm.DeleteAsync(
                item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete an existing row of data in the database by primary key using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is deleted and mustSucceed is true.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="personWeekId"></param>
        /// <param name="mustSucceed">True to require that the object is found and deleted, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns>True if the row was found and deleted, false otherwise.</returns>
        public static bool Delete(IOrm orm,
            int personWeekId, bool mustSucceed)
        {
            // A throwaway record holding only the key is enough, because delete matches by key
            // alone.
            var item = new SCPersonWeek();
            SetKey(item, personWeekId);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Delete an existing row of data in the database by primary key using the specified object-relational mapper.
        /// Throws <see cref="RecordNotFoundException"/> if no row is deleted and mustSucceed is true.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="personWeekId"></param>
        /// <param name="mustSucceed">True to require that the object is found and deleted, throwing <see cref="DalneTor.Core.MustBeFoundException"/> if not found.</param>
        /// <returns>A task containing the result, true if the row was found and deleted, false otherwise.</returns>
        public static Task<bool> DeleteAsync(IOrm orm,
            int personWeekId, bool mustSucceed)
        {
            // A throwaway record holding only the key is enough, because delete matches by key
            // alone.
            var item = new SCPersonWeek();
            SetKey(item, personWeekId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        // Key getter/setter

        /// <summary>
        /// Set the primary key attributes of an object.
        /// </summary>
        /// <param name="personWeekId"></param>
        public static void SetKey(this SCPersonWeek item, int personWeekId)
        {
            // The key is a single int because the primary key has one field.
            item.PersonWeekId = personWeekId;
        }

        /// <summary>
        /// Get the primary key attributes of an object.
        /// </summary>
        /// <param name="personWeekId"></param>
        public static void GetKey(this SCPersonWeek item, out int personWeekId)
        {
            // An out parameter keeps the same shape as SetKey, so a key can be read and put back
            // later, as Find does.
            personWeekId = item.PersonWeekId;
        }

        // Multiple select

        /// <summary>
        /// Find all objects using the specified object-relational mapper.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into each object.</param>
        /// <param name="sqlCondition">An optional SQL condition to additionally condition the select by.</param>
        /// <param name="orderByFieldIndexes">An optional collection of field indexes to order the results by.</param>
        /// <param name="topLimitCount">An optional top limit of objects to return.</param>
        /// <returns>An array of the imported objects.</returns>
        public static SCPersonWeek[] FindAll(IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes = null, string sqlCondition = null,
            IEnumerable<SCPersonWeekFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Passes distinct as false, so duplicate rows are kept.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all objects using the specified object-relational mapper.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into each object.</param>
        /// <param name="sqlCondition">An optional SQL condition to additionally condition the select by.</param>
        /// <param name="orderByFieldIndexes">An optional collection of field indexes to order the results by.</param>
        /// <param name="topLimitCount">An optional top limit of objects to return.</param>
        /// <returns>A task containing the result, an array of the imported objects.</returns>
        public static Task<SCPersonWeek[]> FindAllAsync(IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<SCPersonWeekFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // Passes distinct as false, so duplicate rows are kept.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all objects using the specified object-relational mapper.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into each object.</param>
        /// <param name="sqlCondition">An optional SQL condition to additionally condition the select by.</param>
        /// <param name="orderByFieldIndexes">An optional collection of field indexes to order the results by.</param>
        /// <param name="topLimitCount">An optional top limit of objects to return.</param>
        /// <param name="distinct">True to ensure each returned object is distinct and remove duplicates.</param>
        /// <returns>An array of the imported objects.</returns>
        public static SCPersonWeek[] FindAll(IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<SCPersonWeekFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Reads into fresh RecordData built from the invariant metadata, then wraps each one
            // as an SCPersonWeek. No existing item is reused.
            return orm.ReadAll(
                SCPersonWeekMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                sqlCondition: sqlCondition,
                orderByFieldIndexes: orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                topLimitCount: topLimitCount,
                distinct: distinct).ConvertAll(SCPersonWeek.Create);
        }

        /// <summary>
        /// Find all objects using the specified object-relational mapper.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are read into each object.</param>
        /// <param name="sqlCondition">An optional SQL condition to additionally condition the select by.</param>
        /// <param name="orderByFieldIndexes">An optional collection of field indexes to order the results by.</param>
        /// <param name="topLimitCount">An optional top limit of objects to return.</param>
        /// <param name="distinct">True to ensure each returned object is distinct and remove duplicates.</param>
        /// <returns>A task containing the result, an array of the imported objects.</returns>
        public static async Task<SCPersonWeek[]> FindAllAsync(IOrm orm,
            IEnumerable<SCPersonWeekFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<SCPersonWeekFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The await is in parentheses so ConvertAll runs on the finished array, not on the
            // task.
            return (await orm.ReadAllAsync(
                SCPersonWeekMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                sqlCondition: sqlCondition,
                orderByFieldIndexes: orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                topLimitCount: topLimitCount,
                distinct: distinct)).ConvertAll(SCPersonWeek.Create);
        }

        // Multiple insert

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// Rows are added using the order of the list.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted.</param>
        public static int InsertAll(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // A null field list writes every field of every item.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// Rows are added using the order of the list.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted.</param>
        /// <returns>A task containing the result, the number of rows inserted.</returns>
        public static Task<int> InsertAllAsync(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // A null field list writes every field of every item.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// Rows are added using the order of the list.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from each object.</param>
        public static int InsertAll(IOrm orm,
            IList<SCPersonWeek> items, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Passes each item's own RecordData, so any keys assigned by the insert appear on the
            // caller's objects.
            return orm.InsertAll(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Add this object as a new row of data in the database using the specified object-relational mapper.
        /// Rows are added using the order of the list.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from each object.</param>
        /// <returns>A task containing the result, the number of rows inserted.</returns>
        public static Task<int> InsertAllAsync(IOrm orm,
            IList<SCPersonWeek> items, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Passes each item's own RecordData, so any keys assigned by the insert appear on the
            // caller's objects.
            return orm.InsertAllAsync(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // Multiple update

        /// <summary>
        /// Update existing rows of data in the database with the attributes of this object using the specified object-relational mapper.
        /// If no rows are updated for an object, a RecordNotFoundException is thrown.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be updated.</param>
        public static int UpdateAll(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // A null field list writes every field of every item.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Update existing rows of data in the database with the attributes of this object using the specified object-relational mapper.
        /// If no rows are updated for an object, a RecordNotFoundException is thrown.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be updated.</param>
        /// <returns>A task containing the result, the number of rows inserted.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // A null field list writes every field of every item.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Update existing rows of data in the database with the attributes of this object using the specified object-relational mapper.
        /// If no rows are updated for an object, a RecordNotFoundException is thrown.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be updated.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from each object.</param>
        public static int UpdateAll(IOrm orm,
            IList<SCPersonWeek> items, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Each row is matched by the key held in its item.
            return orm.UpdateAll(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update existing rows of data in the database with the attributes of this object using the specified object-relational mapper.
        /// If no rows are updated for an object, a RecordNotFoundException is thrown.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be updated.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from each object.</param>
        /// <returns>A task containing the result, the number of rows inserted.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm,
            IList<SCPersonWeek> items, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Each row is matched by the key held in its item.
            return orm.UpdateAllAsync(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // Multiple InsertOrUpdate

        /// <summary>
        /// Insert rows of data in the database if any of the objects keys are not found, otherwise update existing
        /// rows of data.
        /// Throws <see cref="RecordNotFoundException"/> if no rows are inserted or updated for an object.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted or updated.</param>
        public static int InsertOrUpdateAll(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // A null field list writes every field of every item.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Insert rows of data in the database if any of the objects keys are not found, otherwise update existing
        /// rows of data.
        /// Throws <see cref="RecordNotFoundException"/> if no rows are inserted or updated for an object.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted or updated.</param>
        /// <returns>A task containing the result, the number of rows inserted or updated.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // A null field list writes every field of every item.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert rows of data in the database if any of the objects keys are not found, otherwise update existing
        /// rows of data.
        /// Throws <see cref="RecordNotFoundException"/> if no rows are inserted or updated for an object.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted or updated.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from each object.</param>
        public static int InsertOrUpdateAll(IOrm orm,
            IList<SCPersonWeek> items, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Each item's own RecordData is passed, so the insert-or-update outcome is recorded
            // per item.
            return orm.InsertOrUpdateAll(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert rows of data in the database if any of the objects keys are not found, otherwise update existing
        /// rows of data.
        /// Throws <see cref="RecordNotFoundException"/> if no rows are inserted or updated for an object.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be inserted or updated.</param>
        /// <param name="fieldIndexes">An optional collection of field indexes to limit the fields that are written from each object.</param>
        /// <returns>A task containing the result, the number of rows inserted or updated.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm,
            IList<SCPersonWeek> items, IEnumerable<SCPersonWeekFieldIndex> fieldIndexes)
        {
            // Each item's own RecordData is passed, so the insert-or-update outcome is recorded
            // per item.
            return orm.InsertOrUpdateAllAsync(
                items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // Multiple delete

        /// <summary>
        /// Delete rows of data in the database for each object. Does not throw <see cref="RecordNotFoundException"/> if no rows are deleted.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be deleted.</param>
        /// <returns>The number of rows deleted.</returns>
        public static int DeleteAll(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // This overload has no mustSucceed option; the return value counts the rows actually
            // deleted.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Delete rows of data in the database for each object. Does not throw <see cref="RecordNotFoundException"/> if no rows are deleted.
        /// This method uses async database operations.
        /// </summary>
        /// <param name="orm">The object-relational mapper.</param>
        /// <param name="items">A list of objects to be deleted.</param>
        /// <returns>A task containing the result.</returns>
        public static Task<int> DeleteAllAsync(IOrm orm,
            IList<SCPersonWeek> items)
        {
            // This overload has no mustSucceed option; the return value counts the rows actually
            // deleted.
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        // Helper functions

        private static int CastFieldIndexToInt(SCPersonWeekFieldIndex index)
        {
            // The enum value must equal the field position in SCPersonWeekMetadata.GetFields for
            // the cast to select the right column.
            return (int)index;
        }

        /// <summary>
        /// A method group helper so lists can be converted with ConvertAll.
        /// </summary>
        private static RecordData GetRecordData(SCPersonWeek item)
        {
            return item.RecordData;
        }
    }
}
