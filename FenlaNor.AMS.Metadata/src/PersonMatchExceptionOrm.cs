using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Static class providing functions for FIND, SELECT, ADD, UPDATE, INSERT OR UPDATE, and DELETE database operations,
    /// plus KEY utility functions, for PersonMatchException records. These functions are independent of any
    /// particular database system.
    /// The client can use these functions to easily perform complex, type-safe, efficient, unit-testable database operations
    /// while making minimal assumptions about the database, only that there is a key-relational SQL database on the server machine
    /// with a certain set of tables, fields, data types, keys, and constraints.
    /// new PersonMatchException() creates a NEW instance with DEFAULT field values and DEFAULT key
    /// PersonMatchException.Create() creates a PARTIAL instance with field values from record data.
    /// FIND operations, such as FindX(), search the database for an instance with SPECIFIED field value(s).
    /// SELECT operations, such as SelectX(), read or refresh an instance from the database based on its KEY.
    /// ADD operations, such as AddNewX(), add a NEW instance to the database.
    /// UPDATE operations, such as UpdateX(), update an EXISTING instance in the database.
    /// INSERT OR UPDATE operations, such as InsertOrUpdateX(), insert or update an instance in the database depending on if it exists or not.
    /// DELETE operations, such as DeleteX(), delete an instance from the database based on its KEY.
    /// Function names have suffix X denoting a set of possible suffixes including the empty string.
    /// </summary>
    public static class PersonMatchExceptionOrm
    {
        /// <summary>
        /// Find a PersonMatchException with the specified field value. Returns true if the PersonMatchException is found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="personId1">search condition</param>
        /// <param name="personId2">search condition</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <returns>FIND operations return true or false depending on if an instance with the specified field value(s) is found or not.</returns>
        public static bool Find(this PersonMatchException item, IOrm orm, int personId1, int personId2, bool mustBeFound)
        {
            return Find(item, orm, personId1, personId2, mustBeFound, null); 
        }

        /// <summary>
        /// Asynchronously find a PersonMatchException with the specified field value. Returns true if the PersonMatchException is found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="personId1">search condition</param>
        /// <param name="personId2">search condition</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<bool> FindAsync(this PersonMatchException item, IOrm orm, int personId1, int personId2, bool mustBeFound)
        {
            return FindAsync(item, orm, personId1, personId2, mustBeFound, null);
        }

        /// <summary>
        /// Find a PersonMatchException with the specified field value. Returns true if the PersonMatchException is found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="personId1">search condition</param>
        /// <param name="personId2">search condition</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <param name="fieldIndexes">list of fields to retrieve, null to retrieve all fields</param>
        /// <returns>FIND operations return true or false depending on if an instance with the specified field value(s) is found or not.</returns>
        public static bool Find(this PersonMatchException item, IOrm orm, int personId1, int personId2, bool mustBeFound, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // Save old key (in case fail to find).
            int oldPersonId1, oldPersonId2;
            // The key is saved before it is overwritten so that a failed lookup can put it back.
            // Without this, a search that finds nothing would leave the caller's instance pointing
            // at the searched pair instead of its own key.
            GetKey(item, out oldPersonId1, out oldPersonId2);

            // Set key to find instance.
            SetKey(item, personId1, personId2);

            // Select instance by temporary key.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                // On success the instance keeps the searched key, along with whatever fields
                // Select refreshed, so it now represents the found record.
                return true;
            }
            else
            {
                // Restore old key.
                SetKey(item, oldPersonId1, oldPersonId2);
                // Only the key is put back on a miss. Other fields are not saved here, so they are
                // returned as Select left them. If Select throws instead of returning false, this
                // branch never runs and the searched key stays on the instance.
                return false;
            }
        }

        /// <summary>
        /// Find a PersonMatchException with the specified field value. Returns true if the PersonMatchException is found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="personId1">search condition</param>
        /// <param name="personId2">search condition</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <param name="fieldIndexes">list of fields to retrieve, null to retrieve all fields</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static async Task<bool> FindAsync(this PersonMatchException item, IOrm orm, int personId1, int personId2, bool mustBeFound, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // Save old key (in case fail to find).
            int oldPersonId1, oldPersonId2;
            // This does the same save, set, select and restore sequence as the synchronous Find.
            // The key is captured before the await, so the restore uses the values from before the
            // call, even if the instance was touched in the meantime.
            GetKey(item, out oldPersonId1, out oldPersonId2);

            // Set key to find instance.
            SetKey(item, personId1, personId2);

            // Select instance by temporary key.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // Restore old key.
                SetKey(item, oldPersonId1, oldPersonId2);
                // The old key is put back only after the awaited select reports false. A faulted
                // task skips this line, so the searched key remains set.
                return false;
            }
        }

        /// <summary>
        /// Select a PersonMatchException using the primary key. Refreshes the PersonMatchException instance from the database. Returns true if match was found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <returns>SELECT operations return true or false depending on if a PersonMatchException with the same key as this instance is found or not.</returns>
        public static bool Select(this PersonMatchException item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Select a PersonMatchException using the primary key. Refreshes the PersonMatchException instance from the database. Returns true if match was found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<bool> SelectAsync(this PersonMatchException item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Select a PersonMatchException using the primary key. Refreshes the PersonMatchException instance from the database. Returns true if match was found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <param name="fieldIndexes">list of fields to retrieve, null to retrieve all fields</param>
        /// <returns>SELECT operations return true or false depending on if a PersonMatchException with the same key as this instance is found or not.</returns>
        public static bool Select(this PersonMatchException item, IOrm orm, bool mustBeFound, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // The table name and the field index list are passed alongside the instance's
            // RecordData. The typed field enum is turned into plain ints because that is the form
            // the O/R mapper takes. A null list stays null, which means "all fields".
            return orm.Select(item.RecordData, mustBeFound, "PersonMatchException", Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Select a PersonMatchException using the primary key. Refreshes the PersonMatchException instance from the database. Returns true if match was found, otherwise false.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="mustBeFound">whether a matching record must be found</param>
        /// <param name="fieldIndexes">list of fields to retrieve, null to retrieve all fields</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<bool> SelectAsync(this PersonMatchException item, IOrm orm, bool mustBeFound, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // This performs the same conversion as the synchronous Select. The returned task is
            // passed through unchanged, so failures surface to whoever awaits it.
            return orm.SelectAsync(item.RecordData, mustBeFound, "PersonMatchException", Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Add a new PersonMatchException to the database. If any number values are auto-generated, 
        /// they will be stored back into the properties of this PersonMatchException instance.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        public static void AddNew(this PersonMatchException item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        /// <summary>
        /// Add a new PersonMatchException to the database. If any number values are auto-generated, 
        /// they will be stored back into the properties of this PersonMatchException instance.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task AddNewAsync(this PersonMatchException item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Add a new PersonMatchException to the database. If any number values are auto-generated, 
        /// they will be stored back into the properties of this PersonMatchException instance.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="fieldIndexes">list of fields to add, null to add all fields</param>
        public static void AddNew(this PersonMatchException item, IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // The instance's own RecordData is handed to Insert rather than a copy made here, so
            // any values written back by the insert are seen through this instance.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Add a new PersonMatchException to the database. If any number values are auto-generated, 
        /// they will be stored back into the properties of this PersonMatchException instance.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="fieldIndexes">list of fields to add, null to add all fields</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static async Task AddNewAsync(this PersonMatchException item, IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // This is awaited here, so a failure from InsertAsync surfaces when the returned task
            // is awaited.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Update an already existing PersonMatchException in the database. An exception is thrown if record does not exist.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <returns>Hint: Returns false if concurrency conflict is detected.</returns>
        public static bool Update(this PersonMatchException item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        /// <summary>
        /// Update an already existing PersonMatchException in the database. An exception is thrown if record does not exist.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <returns>Hint: Returns false if concurrency conflict is detected.</returns>
        public static Task<bool> UpdateAsync(this PersonMatchException item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Update an already existing PersonMatchException in the database. An exception is thrown if record does not exist.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>Hint: Returns false if concurrency conflict is detected.</returns>
        public static bool Update(this PersonMatchException item, IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // The boolean result of the O/R mapper is returned as is. Per the contract above,
            // false signals a concurrency conflict rather than a missing record.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Update an already existing PersonMatchException in the database. An exception is thrown if record does not exist.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>A task representing the asynchronous operation. Hint: Task value is false if concurrency conflict is detected.</returns>
        public static Task<bool> UpdateAsync(this PersonMatchException item, IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // The task is returned without awaiting, so the false-on-conflict result reaches the
            // caller unchanged.
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Insert a new PersonMatchException or update if already exists. Returns true if INSERT was performed.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <returns>Hint: Returns false if concurrency conflict is detected, in which case the UPDATE part could be retried to ensure the affected values get updated.</returns>
        public static bool InsertOrUpdate(this PersonMatchException item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        /// <summary>
        /// Insert a new PersonMatchException or update if already exists. Returns true if INSERT was performed.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <returns>Hint: Returns false if concurrency conflict is detected, in which case the UPDATE part could be retried to ensure the affected values get updated.</returns>
        public static Task<bool> InsertOrUpdateAsync(this PersonMatchException item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Insert a new PersonMatchException or update if already exists. Returns true if INSERT was performed.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>Hint: Returns false if concurrency conflict is detected, in which case the UPDATE part could be retried to ensure the affected values get updated.</returns>
        public static bool InsertOrUpdate(this PersonMatchException item, IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // A true result means an INSERT was done, and false can mean the UPDATE hit a
            // concurrency conflict. The field list applies to whichever path the O/R mapper takes.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Insert a new PersonMatchException or update if already exists. Returns true if INSERT was performed.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>A task representing the asynchronous operation. Hint: Task value is false if concurrency conflict is detected, in which case the UPDATE part could be retried to ensure the affected values get updated.</returns>
        public static Task<bool> InsertOrUpdateAsync(this PersonMatchException item, IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // The asynchronous upsert passes the O/R mapper task straight through, with the same
            // true and false meaning as the synchronous version.
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Delete PersonMatchException from the database.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="mustSucceed">whether the delete must succeed</param>
        /// <returns>The result of the delete operation.</returns>
        public static bool Delete(this PersonMatchException item, IOrm orm, bool mustSucceed)
        {
            // The mustSucceed flag is passed through untouched. What happens when no row is
            // deleted is decided by the O/R mapper, not here.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete PersonMatchException from the database.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="mustSucceed">whether the delete must succeed</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<bool> DeleteAsync(this PersonMatchException item, IOrm orm, bool mustSucceed)
        {
            // The task from the O/R mapper is returned directly, with no extra handling of its
            // result.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete PersonMatchException from the database.
        /// </summary>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="personId1">key field value</param>
        /// <param name="personId2">key field value</param>
        /// <param name="mustSucceed">whether the delete must succeed</param>
        /// <returns>The result of the delete operation.</returns>
        public static bool Delete(IOrm orm, int personId1, int personId2, bool mustSucceed)
        {
            // A new instance starts with default field values. Only the key is set below, so the
            // delete is driven by the two person ids alone.
            var item = new PersonMatchException();
            // Both ids must be set before the delete, because Delete passes only this instance's
            // RecordData to the O/R mapper.
            SetKey(item, personId1, personId2);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Delete PersonMatchException from the database.
        /// </summary>
        /// <param name="orm">O/R mapper instance</param>
        /// <param name="personId1">key field value</param>
        /// <param name="personId2">key field value</param>
        /// <param name="mustSucceed">whether the delete must succeed</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<bool> DeleteAsync(IOrm orm, int personId1, int personId2, bool mustSucceed)
        {
            // This builds a throwaway instance in the same way as the synchronous Delete. Only its
            // key fields carry caller values.
            var item = new PersonMatchException();
            SetKey(item, personId1, personId2);
            // The task from the instance overload is returned directly, so this method adds no
            // await of its own.
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// Set the search key to the specified value.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="personId1">key field value</param>
        /// <param name="personId2">key field value</param>
        public static void SetKey(this PersonMatchException item, int personId1, int personId2)
        {
            // The pair is stored exactly in the order given, with no sorting or swapping. The pair
            // (1, 2) and the pair (2, 1) therefore set different keys, and a Find or Delete for
            // one will not reach a record stored under the other.
            item.PersonId1 = personId1;
            item.PersonId2 = personId2;
        }

        /// <summary>
        /// Retrieve the value of the search key.
        /// </summary>
        /// <param name="item">instance to operate on</param>
        /// <param name="personId1">key field value</param>
        /// <param name="personId2">key field value</param>
        public static void GetKey(this PersonMatchException item, out int personId1, out int personId2)
        {
            // The values come out in the same order SetKey puts them in. Find relies on this to
            // restore the exact key it saved.
            personId1 = item.PersonId1;
            personId2 = item.PersonId2;
        }

        /// <summary>
        /// Find all PersonMatchException with the specified field values.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="fieldIndexes">field indexes specifying which fields to read</param>
        /// <param name="sqlCondition">additional search condition, null to skip, example "Firstname LIKE ? AND Lastname LIKE ?"</param>
        /// <param name="orderByFieldIndexes">field indexes specifying which fields to order by, null to skip</param>
        /// <param name="topLimitCount">top results limit count</param>
        /// <returns>FIND operations return list of matching PersonMatchException</returns>
        public static PersonMatchException[] FindAll(IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PersonMatchExceptionFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // This overload fixes distinct to false, so duplicate rows returned by the query are
            // kept.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all PersonMatchException with the specified field values.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="fieldIndexes">field indexes specifying which fields to read</param>
        /// <param name="sqlCondition">additional search condition, null to skip, example "Firstname LIKE ? AND Lastname LIKE ?"</param>
        /// <param name="orderByFieldIndexes">field indexes specifying which fields to order by, null to skip</param>
        /// <param name="topLimitCount">top results limit count</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<PersonMatchException[]> FindAllAsync(IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonMatchExceptionFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // The asynchronous counterpart also defaults distinct to false.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all PersonMatchException with the specified field values.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="fieldIndexes">field indexes specifying which fields to read</param>
        /// <param name="sqlCondition">additional search condition, null to skip, example "Firstname LIKE ? AND Lastname LIKE ?"</param>
        /// <param name="orderByFieldIndexes">field indexes specifying which fields to order by, null to skip</param>
        /// <param name="topLimitCount">top results limit count</param>
        /// <param name="distinct">whether to prevent duplicate results</param>
        /// <returns>FIND operations return list of matching PersonMatchException</returns>
        public static PersonMatchException[] FindAll(IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonMatchExceptionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Each row read is wrapped with PersonMatchException.Create, which builds partial
            // instances holding only the fields named in fieldIndexes. Order-by indexes go through
            // the same enum-to-int conversion, and null stays null to skip ordering. The
            // sqlCondition string is passed as given.
            return Utilities.ConvertAll(orm.ReadAll(PersonMatchExceptionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)), topLimitCount, distinct), new Func<RecordData, PersonMatchException>(PersonMatchException.Create));
        }

        /// <summary>
        /// Find all PersonMatchException with the specified field values.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="fieldIndexes">field indexes specifying which fields to read</param>
        /// <param name="sqlCondition">additional search condition, null to skip, example "Firstname LIKE ? AND Lastname LIKE ?"</param>
        /// <param name="orderByFieldIndexes">field indexes specifying which fields to order by, null to skip</param>
        /// <param name="topLimitCount">top results limit count</param>
        /// <param name="distinct">whether to prevent duplicate results</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static async Task<PersonMatchException[]> FindAllAsync(IOrm orm, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonMatchExceptionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The read is awaited first and then converted, so the Create mapping runs only on a
            // completed result.
            return Utilities.ConvertAll(await orm.ReadAllAsync(PersonMatchExceptionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)), topLimitCount, distinct), new Func<RecordData, PersonMatchException>(PersonMatchException.Create));
        }

        /// <summary>
        /// Add a list of new PersonMatchException to the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>The number of items inserted. Number values are not returned.</returns>
        public static int InsertAll(IOrm orm, IList<PersonMatchException> items)
        {
            // Passing null for the field list means all fields are inserted for every item.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Add a list of new PersonMatchException to the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonMatchException> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Add a list of new PersonMatchException to the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <param name="fieldIndexes">list of fields to add, null to add all fields</param>
        /// <returns>The number of items inserted. Number values are not returned.</returns>
        public static int InsertAll(IOrm orm, IList<PersonMatchException> items, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Add a list of new PersonMatchException to the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <param name="fieldIndexes">list of fields to add, null to add all fields</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonMatchException> items, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // This is the same mapping as the synchronous InsertAll. The mapping runs before the
            // task is returned, so a null item fails here rather than inside the task.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Update a list of already existing PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>The result count reported by the O/R mapper.</returns>
        public static int UpdateAll(IOrm orm, IList<PersonMatchException> items)
        {
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Update a list of already existing PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonMatchException> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Update a list of already existing PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>The result count reported by the O/R mapper.</returns>
        public static int UpdateAll(IOrm orm, IList<PersonMatchException> items, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // The items' RecordData objects are passed in list order, and the field list, if
            // given, applies to every item alike.
            return orm.UpdateAll(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Update a list of already existing PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonMatchException> items, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // This uses the same conversion as the synchronous UpdateAll, and the count comes from
            // the O/R mapper task.
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Insert or update a list of PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>The number of items inserted or updated. Number values are not returned.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonMatchException> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Insert or update a list of PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonMatchException> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert or update a list of PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>The number of items inserted or updated. Number values are not returned.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonMatchException> items, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // One field list governs both the inserted and the updated items in the batch.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Insert or update a list of PersonMatchException in the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <param name="fieldIndexes">list of fields to update, null to update all fields</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonMatchException> items, IEnumerable<PersonMatchExceptionFieldIndex> fieldIndexes)
        {
            // This is the same conversion as the synchronous InsertOrUpdateAll, with the task
            // passed through unchanged.
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<PersonMatchExceptionFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Delete a list of PersonMatchException from the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>The number of items deleted.</returns>
        public static int DeleteAll(IOrm orm, IList<PersonMatchException> items)
        {
            // Only each item's RecordData is passed in, and there is no mustSucceed flag here.
            // Whether a missing record is an error is left to the O/R mapper.
            return orm.DeleteAll(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)));
        }

        /// <summary>
        /// Delete a list of PersonMatchException from the database.
        /// </summary>
        /// <param name="orm">orm O/R mapper instance</param>
        /// <param name="items">list of PersonMatchException</param>
        /// <returns>A task representing the asynchronous operation. Hint: Task value is the number of items deleted.</returns>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonMatchException> items)
        {
            // The asynchronous bulk delete takes the same input as DeleteAll, and its task value
            // is the deleted count.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, new Func<PersonMatchException, RecordData>(GetRecordData)));
        }

        /// <summary>
        /// The numeric value of each enum member is used as the field index. Renumbering or
        /// reordering PersonMatchExceptionFieldIndex changes which field every call here reads or
        /// writes.
        /// </summary>
        private static int CastFieldIndexToInt(PersonMatchExceptionFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// This returns the instance's own RecordData object, not a copy. Bulk operations therefore
        /// act directly on the data held by the given items.
        /// </summary>
        private static RecordData GetRecordData(PersonMatchException item)
        {
            return item.RecordData;
        }

    }
}
