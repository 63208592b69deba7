using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// CSLA save and load methods for the PersonLegalAgreement
    /// business object record.
    /// </summary>
    public static class PersonLegalAgreementOrm
    {
        #region CSLA Save and Read Methods
        /// <summary>
        /// Prepare the orm to load the PersonLegalAgreement by
        /// its primary key.
        /// </summary>
        /// <param name="item">The record item to find.</param>
        /// <param name="orm">The orm to use to find the record.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        /// <param name="mustBeFound">Indicates whether the
        /// record must be found.</param>
        /// <returns>True if the record is found.</returns>
        public static bool Find(this PersonLegalAgreement item, IOrm orm, int personLegalAgreementId, bool mustBeFound)
        {
            // A null field list is forwarded so the orm, not this wrapper, decides which fields a
            // plain Find loads.
            return item.Find(orm, personLegalAgreementId, mustBeFound, null);
        }

        /// <summary>
        /// Prepare the orm to load the PersonLegalAgreement by
        /// its primary key.
        /// </summary>
        /// <param name="item">The record item to find.</param>
        /// <param name="orm">The orm to use to find the record.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        /// <param name="mustBeFound">Indicates whether the
        /// record must be found.</param>
        /// <returns>True if the record is found.</returns>
        public static Task<bool> FindAsync(this PersonLegalAgreement item, IOrm orm, int personLegalAgreementId, bool mustBeFound)
        {
            // The async form forwards the same null field list, so it loads the same fields as the
            // synchronous Find.
            return item.FindAsync(orm, personLegalAgreementId, mustBeFound, null);
        }

        /// <summary>
        /// Prepare the orm to load the PersonLegalAgreement by
        /// its primary key.
        /// </summary>
        /// <param name="item">The record item to find.</param>
        /// <param name="orm">The orm to use to find the record.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        /// <param name="mustBeFound">Indicates whether the
        /// record must be found.</param>
        /// <param name="fieldIndexes">The optional
        /// field indexes to be loaded.</param>
        /// <returns>True if the record is found.</returns>
        public static bool Find(this PersonLegalAgreement item, IOrm orm, int personLegalAgreementId, bool mustBeFound, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // Save the value before Select destroys it.
            item.GetKey(out int savedPersonLegalAgreementId);

            // Select the item using the unique key arguments.
            item.SetKey(personLegalAgreementId);
            // The key must be assigned before Select, because Select reads the primary key from
            // the item's record data rather than taking it as an argument.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;  // Found and we're done.

            // Failed to find so reset the key to the original value.
            item.SetKey(savedPersonLegalAgreementId);
            // Only the key is put back here. Any other fields that Select cleared or changed on
            // the failed lookup stay as Select left them.
            return false;
        }

        /// <summary>
        /// Prepare the orm to load the PersonLegalAgreement by
        /// its primary key.
        /// </summary>
        /// <param name="item">The record item to find.</param>
        /// <param name="orm">The orm to use to find the record.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        /// <param name="mustBeFound">Indicates whether the
        /// record must be found.</param>
        /// <param name="fieldIndexes">The optional
        /// field indexes to be loaded.</param>
        /// <returns>True if the record is found.</returns>
        public static async Task<bool> FindAsync(this PersonLegalAgreement item, IOrm orm, int personLegalAgreementId, bool mustBeFound, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // Save the value before Select destroys it.
            item.GetKey(out int savedPersonLegalAgreementId);

            // Select the item using the unique key arguments.
            item.SetKey(personLegalAgreementId);
            // The await must finish before the key is restored, or the restore could race the
            // running select.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;  // Found and we're done.

            // Failed to find so reset the key to the original value.
            item.SetKey(savedPersonLegalAgreementId);
            // As in the synchronous Find, only the key is restored. Any other field state that the
            // failed select left behind stays on the item.
            return false;
        }

        /// <summary>
        /// Load the record by its primary key
        /// previously assigned with the record ID.
        /// </summary>
        /// <param name="item">The item to select.</param>
        /// <param name="orm">The orm to use to select the record.</param>
        /// <param name="mustBeFound">Indicates whether the record must be found.</param>
        /// <returns>True if the record is selected.</returns>
        public static bool Select(this PersonLegalAgreement item, IOrm orm, bool mustBeFound)
        {
            // The item's primary key must already be set, for example through SetKey, before this
            // is called.
            return item.Select(orm, mustBeFound, null);
        }

        /// <summary>
        /// Load the record by its primary key
        /// previously assigned with the record ID.
        /// </summary>
        /// <param name="item">The item to select.</param>
        /// <param name="orm">The orm to use to select the record.</param>
        /// <param name="mustBeFound">Indicates whether the record must be found.</param>
        /// <returns>True if the record is selected.</returns>
        public static Task<bool> SelectAsync(this PersonLegalAgreement item, IOrm orm, bool mustBeFound)
        {
            // This has the same precondition as Select: the primary key must be set on the item
            // first.
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Load/clear the record by its primary key
        /// previously assigned with the record ID.
        /// </summary>
        /// <param name="item">The item to select.</param>
        /// <param name="orm">The orm to use to select the record.</param>
        /// <param name="mustBeFound">Indicates whether the record must be found.</param>
        /// <param name="fieldIndexes">The optional field indexes to be loaded.</param>
        /// <returns>True if the record is selected.</returns>
        public static bool Select(this PersonLegalAgreement item, IOrm orm, bool mustBeFound, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The table name is passed as a literal here, so it has to be kept in step with the
            // record's table if that table is renamed.
            return orm.Select(item.RecordData, mustBeFound, "PersonLegalAgreement", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Load/clear the record by its primary key
        /// previously assigned with the record ID.
        /// </summary>
        /// <param name="item">The item to select.</param>
        /// <param name="orm">The orm to use to select the record.</param>
        /// <param name="mustBeFound">Indicates whether the record must be found.</param>
        /// <param name="fieldIndexes">The optional field indexes to be loaded.</param>
        /// <returns>True if the record is selected.</returns>
        public static Task<bool> SelectAsync(this PersonLegalAgreement item, IOrm orm, bool mustBeFound, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // This uses the same literal table name as the synchronous Select, so a rename must
            // change both places.
            return orm.SelectAsync(item.RecordData, mustBeFound, "PersonLegalAgreement", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        ///Insert a new record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert.</param>
        /// <param name="orm">The orm to use to insert the record.</param>
        public static void AddNew(this PersonLegalAgreement item, IOrm orm)
        {
            // A null field list leaves the choice of which fields to insert to the orm.
            item.AddNew(orm, null);
        }

        /// <summary>
        ///Insert a new record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert.</param>
        /// <param name="orm">The orm to use to insert the record.</param>
        public static Task AddNewAsync(this PersonLegalAgreement item, IOrm orm)
        {
            // The async form forwards the same null field list as AddNew.
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        ///Insert a new record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert.</param>
        /// <param name="orm">The orm to use to insert the record.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert.</param>
        public static void AddNew(this PersonLegalAgreement item, IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The enum values are cast to ints, so each PersonLegalAgreementFieldIndex value must
            // equal the position of its field in the record data.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        ///Insert a new record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert.</param>
        /// <param name="orm">The orm to use to insert the record.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert.</param>
        public static async Task AddNewAsync(this PersonLegalAgreement item, IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The insert works directly on the item's own RecordData instance, not on a separate
            // record built for the call.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to update.</param>
        /// <param name="orm">The orm to use to update the record.</param>
        public static bool Update(this PersonLegalAgreement item, IOrm orm)
        {
            // The bool result comes straight from the orm's Update. A null field list leaves the
            // choice of fields to the orm.
            return item.Update(orm, null);
        }

        /// <summary>
        /// Update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to update.</param>
        /// <param name="orm">The orm to use to update the record.</param>
        public static Task<bool> UpdateAsync(this PersonLegalAgreement item, IOrm orm)
        {
            // The async form forwards the same null field list as Update.
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to update.</param>
        /// <param name="orm">The orm to use to update the record.</param>
        /// <param name="fieldIndexes">The optional field indexes to update.</param>
        public static bool Update(this PersonLegalAgreement item, IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The update is keyed on the item's current record data, so the primary key must
            // already be set on the item.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to update.</param>
        /// <param name="orm">The orm to use to update the record.</param>
        /// <param name="fieldIndexes">The optional field indexes to update.</param>
        public static Task<bool> UpdateAsync(this PersonLegalAgreement item, IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The async form has the same rule: the primary key must be set on the item before the
            // call.
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert a new or update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert or update.</param>
        /// <param name="orm">The orm to use to insert or update the record.</param>
        public static bool InsertOrUpdate(this PersonLegalAgreement item, IOrm orm)
        {
            // Whether a row is inserted or updated is decided inside the orm. This wrapper only
            // forwards a null field list.
            return item.InsertOrUpdate(orm, null);
        }

        /// <summary>
        /// Insert a new or update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert or update.</param>
        /// <param name="orm">The orm to use to insert or update the record.</param>
        public static Task<bool> InsertOrUpdateAsync(this PersonLegalAgreement item, IOrm orm)
        {
            // The async form forwards the same null field list as InsertOrUpdate.
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Insert a new or update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert or update.</param>
        /// <param name="orm">The orm to use to insert or update the record.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert or update.</param>
        public static bool InsertOrUpdate(this PersonLegalAgreement item, IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The item's current key is passed on to the orm, which chooses between insert and
            // update.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert a new or update an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to insert or update.</param>
        /// <param name="orm">The orm to use to insert or update the record.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert or update.</param>
        public static Task<bool> InsertOrUpdateAsync(this PersonLegalAgreement item, IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The async form passes the same record data and field list as InsertOrUpdate.
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to delete.</param>
        /// <param name="orm">The orm to use to delete the record.</param>
        /// <param name="mustSucceed">Indicates whether the
        /// delete operation must succeed.</param>
        public static bool Delete(this PersonLegalAgreement item, IOrm orm, bool mustSucceed)
        {
            // With mustSucceed false, a failed delete is reported through the bool result that the
            // orm returns.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete an existing record using the specified orm.
        /// </summary>
        /// <param name="item">The record item to delete.</param>
        /// <param name="orm">The orm to use to delete the record.</param>
        /// <param name="mustSucceed">Indicates whether the
        /// delete operation must succeed.</param>
        public static Task<bool> DeleteAsync(this PersonLegalAgreement item, IOrm orm, bool mustSucceed)
        {
            // The async form has the same mustSucceed rule as Delete.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete an existing record using the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use to delete the record.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        /// <param name="mustSucceed">Indicates whether the
        /// delete operation must succeed.</param>
        public static bool Delete(IOrm orm, int personLegalAgreementId, bool mustSucceed)
        {
            // A fresh item is built here so callers can delete by ID without loading the record
            // first.
            var item = new PersonLegalAgreement();
            // Only the key is set on this item. Every other field keeps the default that the
            // record gets when it is constructed.
            item.SetKey(personLegalAgreementId);
            // This calls the extension overload that takes the item, so the key-only item is
            // handed to the orm.
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Delete an existing record using the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use to delete the record.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        /// <param name="mustSucceed">Indicates whether the
        /// delete operation must succeed.</param>
        public static Task<bool> DeleteAsync(IOrm orm, int personLegalAgreementId, bool mustSucceed)
        {
            // A key-only item is built here, in the same way as the synchronous Delete that takes
            // an ID.
            var item = new PersonLegalAgreement();
            item.SetKey(personLegalAgreementId);
            // The task is returned without awaiting it, so any failure surfaces when the caller
            // awaits.
            return DeleteAsync(item, orm, mustSucceed);
        }
        #endregion

        /// <summary>
        /// Assign the unique primary key identifier.
        /// </summary>
        /// <param name="item">The item to access.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        public static void SetKey(this PersonLegalAgreement item, int personLegalAgreementId)
        {
            // Setting the key on its own does not load any data or touch the store.
            item.PersonLegalAgreementId = personLegalAgreementId;
        }

        /// <summary>
        /// Retrieve the unique primary key identifier.
        /// </summary>
        /// <param name="item">The item to access.</param>
        /// <param name="personLegalAgreementId">The unique ID of the record.</param>
        public static void GetKey(this PersonLegalAgreement item, out int personLegalAgreementId)
        {
            // Find uses this to save the key before it selects, so that it can restore the key if
            // the select fails.
            personLegalAgreementId = item.PersonLegalAgreementId;
        }

        /// <summary>
        /// Find all PersonLegalAgreements using the
        /// specified orm.
        /// </summary>
        /// <param name="orm">The orm to use to find the records.</param>
        /// <param name="fieldIndexes">The optional field indexes to load.</param>
        /// <param name="sqlCondition">The optional sql condition to use.</param>
        /// <param name="orderByFieldIndexes">The optional sort order to use.</param>
        /// <param name="topLimitCount">The optional limit to apply, zero to skip.</param>
        /// <returns>The array of PersonLegalAgreement found.</returns>
        public static PersonLegalAgreement[] FindAll(IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PersonLegalAgreementFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Distinct defaults to false, so duplicate rows are returned as they come from the
            // store.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all PersonLegalAgreements using the
        /// specified orm.
        /// </summary>
        /// <param name="orm">The orm to use to find the records.</param>
        /// <param name="fieldIndexes">The optional field indexes to load.</param>
        /// <param name="sqlCondition">The optional sql condition to use.</param>
        /// <param name="orderByFieldIndexes">The optional sort order to use.</param>
        /// <param name="topLimitCount">The optional limit to apply, zero to skip.</param>
        /// <returns>The array of PersonLegalAgreement found.</returns>
        public static Task<PersonLegalAgreement[]> FindAllAsync(IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonLegalAgreementFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // Distinct defaults to false here as well.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all PersonLegalAgreements using the
        /// specified orm.
        /// </summary>
        /// <param name="orm">The orm to use to find the records.</param>
        /// <param name="fieldIndexes">The optional field indexes to load.</param>
        /// <param name="sqlCondition">The optional sql condition to use.</param>
        /// <param name="orderByFieldIndexes">The optional sort order to use.</param>
        /// <param name="topLimitCount">The optional limit to apply, zero to skip.</param>
        /// <param name="distinct">The optional distinct rows flag.</param>
        /// <returns>The array of PersonLegalAgreement found.</returns>
        public static PersonLegalAgreement[] FindAll(IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonLegalAgreementFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Each returned RecordData is wrapped through PersonLegalAgreement.Create. A
            // topLimitCount of zero means no limit is applied.
            return orm.ReadAll(PersonLegalAgreementMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(PersonLegalAgreement.Create);
        }

        /// <summary>
        /// Find all PersonLegalAgreements using the
        /// specified orm.
        /// </summary>
        /// <param name="orm">The orm to use to find the records.</param>
        /// <param name="fieldIndexes">The optional field indexes to load.</param>
        /// <param name="sqlCondition">The optional sql condition to use.</param>
        /// <param name="orderByFieldIndexes">The optional sort order to use.</param>
        /// <param name="topLimitCount">The optional limit to apply, zero to skip.</param>
        /// <param name="distinct">The optional distinct rows flag.</param>
        /// <returns>The array of PersonLegalAgreement found.</returns>
        public static async Task<PersonLegalAgreement[]> FindAllAsync(IOrm orm, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonLegalAgreementFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The ReadAllAsync result must be awaited inside the parentheses before ConvertAll can
            // run on the array.
            return (await orm.ReadAllAsync(PersonLegalAgreementMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(PersonLegalAgreement.Create);
        }

        /// <summary>
        /// Insert all the items in one transaction.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>The total number of items inserted.</returns>
        public static int InsertAll(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // A null field list leaves the choice of which fields to insert to the orm.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Insert all the items in one transaction.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>The total number of items inserted.</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // The async form forwards the same null field list as InsertAll.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert all the items in one transaction.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert.</param>
        /// <returns>The total number of items inserted.</returns>
        public static int InsertAll(IOrm orm, IList<PersonLegalAgreement> items, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // Each item's own RecordData is passed to the orm, and the count returned comes from
            // the orm.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert all the items in one transaction.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert.</param>
        /// <returns>The total number of items inserted.</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<PersonLegalAgreement> items, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The async form converts each item to its RecordData in the same way before the call.
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to update.</param>
        /// <returns>The total number of items updated.</returns>
        public static int UpdateAll(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // A null field list leaves the choice of which fields to update to the orm.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to update.</param>
        /// <returns>The total number of items updated.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // The async form forwards the same null field list as UpdateAll.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to update.</param>
        /// <param name="fieldIndexes">The optional field indexes to update.</param>
        /// <returns>The total number of items updated.</returns>
        public static int UpdateAll(IOrm orm, IList<PersonLegalAgreement> items, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // Every item in the list must already have its primary key set, because each update is
            // keyed on the item's record data.
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to update.</param>
        /// <param name="fieldIndexes">The optional field indexes to update.</param>
        /// <returns>The total number of items updated.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonLegalAgreement> items, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The async form has the same key precondition for every item.
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert or update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>The total number of items inserted or updated.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // A null field list is forwarded, so the orm chooses the fields for each insert or
            // update.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Insert or update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>The total number of items inserted or updated.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // The async form forwards the same null field list as InsertOrUpdateAll.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert or update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert or update.</param>
        /// <returns>The total number of items inserted or updated.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonLegalAgreement> items, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The orm decides for each item whether to insert or update it, using the key held in
            // the item's record data.
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert or update all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <param name="fieldIndexes">The optional field indexes to insert or update.</param>
        /// <returns>The total number of items inserted or updated.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonLegalAgreement> items, IEnumerable<PersonLegalAgreementFieldIndex> fieldIndexes)
        {
            // The async form passes the same converted record data to the orm.
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>The total number of items deleted.</returns>
        public static int DeleteAll(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // Deletes are keyed on each item's record data, and unlike the single Delete there is
            // no mustSucceed flag here.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Delete all the items in one transaction using 
        /// the specified orm.
        /// </summary>
        /// <param name="orm">The orm to use.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>The total number of items deleted.</returns>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonLegalAgreement> items)
        {
            // The async form has the same rules as DeleteAll.
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        #region Common Code
        /// <summary>
        /// This cast depends on each enum value matching its field's position, so reordering the
        /// enum breaks every field list.
        /// </summary>
        private static int CastFieldIndexToInt(PersonLegalAgreementFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// This is used with ConvertAll to hand the orm each item's own RecordData.
        /// </summary>
        private static RecordData GetRecordData(PersonLegalAgreement item)
        {
            return item.RecordData;
        }
        #endregion
    }
}
