namespace FenlaNor.AMS.Metadata {
	using System;
	using System.Collections.Generic;
	using DalneTor.Metadata;
	
	/// <summary>
	/// Typed wrappers over IOrm for the Alert table; each call passes the record's RecordData
	/// straight through, and field enums are cast to their int positions.
	/// </summary>
	public static class AlertOrm {
		// Find record by alertId.
		public static System.Boolean Find(this Alert item, IOrm orm, System.Int32 alertId, System.Boolean mustBeFound) {
			// Passing null field indexes means the call covers all fields, as the short overloads'
			// own comments state.
			return Find(item, orm, alertId, mustBeFound, null);
		} // Find
		
		// Find record by alertId.
		public static System.Threading.Tasks.Task<System.Boolean> FindAsync(this Alert item, IOrm orm, System.Int32 alertId, System.Boolean mustBeFound) {
			return FindAsync(item, orm, alertId, mustBeFound, null);
		} // FindAsync
		
		// Alternate version (provides fine control over options).
		public static System.Boolean Find(this Alert item, IOrm orm, System.Int32 alertId, System.Boolean mustBeFound, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// Only the key is saved and restored, so a failed lookup leaves the item keyed as
			// before.
			System.Int32 savedAlertId;
			
			item.GetKey(out savedAlertId);
			// Select reads by whatever key the item holds, so the requested id must be in place
			// before the call.
			item.SetKey(alertId);
			
			// When mustBeFound is true, a missing row is handled inside orm.Select, so the restore
			// below is reached only when it returns false.
			if (item.Select(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			
			// Restore previous content if not found.
			item.SetKey(savedAlertId);
			
			// The key goes back to its old value, but any non-key field the failed select may have
			// touched is left as it is.
			return false;
		} // Find
		
		// Alternate version (provides fine control over options).
		public static async System.Threading.Tasks.Task<System.Boolean> FindAsync(this Alert item, IOrm orm, System.Int32 alertId, System.Boolean mustBeFound, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// Same save, set and restore sequence as Find, with the key swap done before the
			// await.
			System.Int32 savedAlertId;
			
			item.GetKey(out savedAlertId);
			item.SetKey(alertId);
			
			// Between setting the key and this await finishing, the item carries the new key;
			// another user of the same instance would see it mid-lookup.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			
			// Restore previous content if not found.
			item.SetKey(savedAlertId);
			
			return false;
		} // FindAsync
		
		// Select all data from the database.
		public static System.Boolean Select(this Alert item, IOrm orm, System.Boolean mustBeFound) {
			return Select(item, orm, mustBeFound, null);
		} // Select
		
		// Select all data from the database.
		public static System.Threading.Tasks.Task<System.Boolean> SelectAsync(this Alert item, IOrm orm, System.Boolean mustBeFound) {
			return SelectAsync(item, orm, mustBeFound, null);
		} // SelectAsync
		
		// Alternate version (provides fine control over options).
		public static System.Boolean Select(this Alert item, IOrm orm, System.Boolean mustBeFound, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// The table name is passed as the literal "Alert"; renaming the table means changing
			// this string and the async version below.
			return orm.Select(item.RecordData, mustBeFound, "Alert", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // Select
		
		// Alternate version (provides fine control over options).
		public static System.Threading.Tasks.Task<System.Boolean> SelectAsync(this Alert item, IOrm orm, System.Boolean mustBeFound, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, "Alert", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // SelectAsync
		
		// Insert all data via a new record in the database.
		public static void AddNew(this Alert item, IOrm orm) {
			AddNew(item, orm, null);
		} // AddNew
		
		// Insert all data via a new record in the database.
		public static System.Threading.Tasks.Task AddNewAsync(this Alert item, IOrm orm) {
			return AddNewAsync(item, orm, null);
		} // AddNewAsync
		
		// Alternate version (provides fine control over options).
		public static void AddNew(this Alert item, IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// Field indexes limit which columns are written; the conversion keeps null as null so
			// the ORM receives null, not an empty list.
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // AddNew
		
		// Alternate version (provides fine control over options).
		public static async System.Threading.Tasks.Task AddNewAsync(this Alert item, IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // AddNewAsync
		
		// Update all data in an existing record in the database.
		public static System.Boolean Update(this Alert item, IOrm orm) {
			return Update(item, orm, null);
		} // Update
		
		// Update all data in an existing record in the database.
		public static System.Threading.Tasks.Task<System.Boolean> UpdateAsync(this Alert item, IOrm orm) {
			return UpdateAsync(item, orm, null);
		} // UpdateAsync
		
		// Alternate version (provides fine control over options).
		public static System.Boolean Update(this Alert item, IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// Returns the ORM's result for the update; the row is chosen by the key already held
			// in the item.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // Update
		
		// Alternate version (provides fine control over options).
		public static System.Threading.Tasks.Task<System.Boolean> UpdateAsync(this Alert item, IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // UpdateAsync
		
		// Insert all data via a new or recycled record in the database if the primary key is empty;
		// otherwise update that existing record.
		public static System.Boolean InsertOrUpdate(this Alert item, IOrm orm) {
			return InsertOrUpdate(item, orm, null);
		} // InsertOrUpdate
		
		// Insert all data via a new or recycled record in the database if the primary key is empty;
		// otherwise update that existing record.
		public static System.Threading.Tasks.Task<System.Boolean> InsertOrUpdateAsync(this Alert item, IOrm orm) {
			return InsertOrUpdateAsync(item, orm, null);
		} // InsertOrUpdateAsync
		
		// Alternate version (provides fine control over options).
		public static System.Boolean InsertOrUpdate(this Alert item, IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// Whether this inserts or updates is decided by the ORM from the key in RecordData; an
			// empty key means insert.
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // InsertOrUpdate
		
		// Alternate version (provides fine control over options).
		public static System.Threading.Tasks.Task<System.Boolean> InsertOrUpdateAsync(this Alert item, IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // InsertOrUpdateAsync
		
		// Delete the record containing the primary key in the database.
		public static System.Boolean Delete(this Alert item, IOrm orm, System.Boolean mustSucceed) {
			// Only the key in RecordData picks the row; other field values in the item are not
			// used to select it.
			return orm.Delete(item.RecordData, mustSucceed);
		} // Delete
		
		// Delete the record containing the primary key in the database.
		public static System.Threading.Tasks.Task<System.Boolean> DeleteAsync(this Alert item, IOrm orm, System.Boolean mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		} // DeleteAsync
		
		// Delete the record with the given key values from the database.
		public static System.Boolean Delete(IOrm orm, System.Int32 alertId, System.Boolean mustSucceed) {
			// A blank Alert is built only to carry the key, so other fields keep their defaults
			// and take no part in the delete.
			var item = new Alert();
			item.SetKey(alertId);
			return item.Delete(orm, mustSucceed);
		} // Delete
		
		// Delete the record with the given key values from the database.
		public static System.Threading.Tasks.Task<System.Boolean> DeleteAsync(IOrm orm, System.Int32 alertId, System.Boolean mustSucceed) {
			var item = new Alert();
			item.SetKey(alertId);
			return item.DeleteAsync(orm, mustSucceed);
		} // DeleteAsync
		
		/// <summary>
		/// The key is the single AlertId field; Find depends on SetKey and GetKey to swap it and
		/// put it back.
		/// </summary>
		public static void SetKey(this Alert item, System.Int32 alertId) {
			item.AlertId = alertId;
		} // SetKey
		
		public static void GetKey(this Alert item, out System.Int32 alertId) {
			alertId = item.AlertId;
		} // GetKey
		
		// Read all data from the database into a list of object instances.
		public static Alert[] FindAll(IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes, System.String sqlCondition, IEnumerable<AlertFieldIndex> orderByFieldIndexes, System.Int32 topLimitCount) {
			// This overload never uses DISTINCT; use the six-argument version to enable it.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		} // FindAll
		
		// Read all data from the database into a list of object instances.
		public static System.Threading.Tasks.Task<Alert[]> FindAllAsync(IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes, System.String sqlCondition, IEnumerable<AlertFieldIndex> orderByFieldIndexes, System.Int32 topLimitCount) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		} // FindAllAsync
		
		// Alternate version (provides fine control over options).
		public static Alert[] FindAll(IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes, System.String sqlCondition, IEnumerable<AlertFieldIndex> orderByFieldIndexes, System.Int32 topLimitCount, System.Boolean distinct) {
			// Each row returned by ReadAll is wrapped through Alert.Create, which validates it
			// against Alert's metadata.
			return Utilities.ConvertAll(orm.ReadAll(AlertMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Alert.Create);
		} // FindAll
		
		// Alternate version (provides fine control over options).
		public static async System.Threading.Tasks.Task<Alert[]> FindAllAsync(IOrm orm, IEnumerable<AlertFieldIndex> fieldIndexes, System.String sqlCondition, IEnumerable<AlertFieldIndex> orderByFieldIndexes, System.Int32 topLimitCount, System.Boolean distinct) {
			// Projections and ordering use the same enum-to-int conversion, so enum values must
			// match the field positions in the metadata.
			var array = await orm.ReadAllAsync(AlertMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
			return Utilities.ConvertAll(array, Alert.Create);
		} // FindAllAsync
		
		// Create all data via new records in the database.
		public static System.Int32 InsertAll(IOrm orm, IList<Alert> items) {
			return InsertAll(orm, items, null);
		} // InsertAll
		
		// Create all data via new records in the database.
		public static System.Threading.Tasks.Task<System.Int32> InsertAllAsync(IOrm orm, IList<Alert> items) {
			return InsertAllAsync(orm, items, null);
		} // InsertAllAsync
		
		// Alternate version (provides fine control over options).
		public static System.Int32 InsertAll(IOrm orm, IList<Alert> items, IEnumerable<AlertFieldIndex> fieldIndexes) {
			// Items are reduced to their RecordData in list order; the return value is the count
			// the ORM reports.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // InsertAll
		
		// Alternate version (provides fine control over options).
		public static System.Threading.Tasks.Task<System.Int32> InsertAllAsync(IOrm orm, IList<Alert> items, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // InsertAllAsync
		
		// Update all data in existing records in the database.
		public static System.Int32 UpdateAll(IOrm orm, IList<Alert> items) {
			return UpdateAll(orm, items, null);
		} // UpdateAll
		
		// Update all data in existing records in the database.
		public static System.Threading.Tasks.Task<System.Int32> UpdateAllAsync(IOrm orm, IList<Alert> items) {
			return UpdateAllAsync(orm, items, null);
		} // UpdateAllAsync
		
		// Alternate version (provides fine control over options).
		public static System.Int32 UpdateAll(IOrm orm, IList<Alert> items, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // UpdateAll
		
		// Alternate version (provides fine control over options).
		public static System.Threading.Tasks.Task<System.Int32> UpdateAllAsync(IOrm orm, IList<Alert> items, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // UpdateAllAsync
		
		// Insert all data via a new or recycled records in the database if the primary keys are empty;
		// otherwise update those existing records.
		public static System.Int32 InsertOrUpdateAll(IOrm orm, IList<Alert> items) {
			return InsertOrUpdateAll(orm, items, null);
		} // InsertOrUpdateAll
		
		// Insert all data via a new or recycled records in the database if the primary keys are empty;
		// otherwise update those existing records.
		public static System.Threading.Tasks.Task<System.Int32> InsertOrUpdateAllAsync(IOrm orm, IList<Alert> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		} // InsertOrUpdateAllAsync
		
		// Alternate version (provides fine control over options).
		public static System.Int32 InsertOrUpdateAll(IOrm orm, IList<Alert> items, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // InsertOrUpdateAll
		
		// Alternate version (provides fine control over options).
		public static System.Threading.Tasks.Task<System.Int32> InsertOrUpdateAllAsync(IOrm orm, IList<Alert> items, IEnumerable<AlertFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		} // InsertOrUpdateAllAsync
		
		// Delete records with the primary keys in the database.
		public static System.Int32 DeleteAll(IOrm orm, IList<Alert> items) {
			// Rows are deleted by the keys in each item's RecordData; the count comes from the
			// ORM.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		} // DeleteAll
		
		// Delete records with the primary keys in the database.
		public static System.Threading.Tasks.Task<System.Int32> DeleteAllAsync(IOrm orm, IList<Alert> items) {
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		} // DeleteAllAsync
		
		/// <summary>
		/// Relies on each AlertFieldIndex value equalling the field position used by RecordData.
		/// </summary>
		private static System.Int32 CastFieldIndexToInt(AlertFieldIndex index) {
			return (System.Int32)index;
		} // CastFieldIndexToInt
		
		private static RecordData GetRecordData(Alert item) {
			return item.RecordData;
		} // GetRecordData
	} // AlertOrm
} // FenlaNor.AMS.Metadata
