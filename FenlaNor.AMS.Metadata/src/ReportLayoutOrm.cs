using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Extension methods that map ReportLayout items to IOrm calls by table name, primary key and
	/// field-index lists. Every overload without a field list passes null, which the file's own
	/// summaries define as "all fields".
	/// </summary>
	public static class ReportLayoutOrm
	{
		#region Extended Methods

		///<summary>Looks for item with specified primary key.
		///<param name="mustBeFound">Will cause exception if record is not found.</param>
		///<returns>true if record is found.</returns>
		///</summary>
		public static bool Find(this ReportLayout item, IOrm orm, int reportLayoutId, bool mustBeFound)
		{
			return Find(item, orm, reportLayoutId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this ReportLayout item, IOrm orm, int reportLayoutId, bool mustBeFound)
		{
			return FindAsync(item, orm, reportLayoutId, mustBeFound, null);
		}

		///<summary>Looks for item with specified primary key and fetches only ids and name fields.
		///<param name="mustBeFound">Will cause exception if record is not found.</param>
		///<returns>true if record is found.</returns>
		///</summary>
		public static bool FindIdAndName(this ReportLayout item, IOrm orm, int reportLayoutId, bool mustBeFound)
		{
			// Only the key and name columns are fetched, so other properties of the item keep
			// whatever values they had before the call.
			return Find(item, orm, reportLayoutId, mustBeFound, new ReportLayoutFieldIndex [] {ReportLayoutFieldIndex.fldReportLayout, ReportLayoutFieldIndex.fldName });
		}

		public static Task<bool> FindIdAndNameAsync(this ReportLayout item, IOrm orm, int reportLayoutId, bool mustBeFound)
		{
			return FindAsync(item, orm, reportLayoutId, mustBeFound, new ReportLayoutFieldIndex[] { ReportLayoutFieldIndex.fldReportLayout, ReportLayoutFieldIndex.fldName });
		}


		///<summary>Looks for item with specified primary key and fetches only specified fields.
		///<param name="mustBeFound">Will cause exception if record is not found.</param>
		///<returns>true if record is found.</returns>
		///</summary>
		public static bool Find(this ReportLayout item, IOrm orm, int reportLayoutId, bool mustBeFound, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			// Backup primary key
			int savedReportLayoutId;
			// The key is saved before it is overwritten so that a failed lookup leaves the item
			// pointing at the id it had before the call. If the lookup finds nothing, the item
			// keeps its previous key but its other fields may already have been touched by Select.
			item.GetKey(out savedReportLayoutId);
			// Set new primary key
			item.SetKey(reportLayoutId);
			// Try to fill from database
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				// On success the item keeps the new key and holds the fetched data, so a later
				// Update or Delete works on the found row.
				return true;
			}
			// Restore previous primary key
			item.SetKey(savedReportLayoutId);
			// The restore is skipped when Select throws (mustBeFound true and no row), so after an
			// exception the item keeps the requested key.
			return false;
		}

		public static async Task<bool> FindAsync(this ReportLayout item, IOrm orm, int reportLayoutId, bool mustBeFound, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			// Backup primary key
			int savedReportLayoutId;
			// Same backup and restore order as Find. The key is only restored after the awaited
			// select completes with false, never when it faults.
			item.GetKey(out savedReportLayoutId);
			// Set new primary key
			item.SetKey(reportLayoutId);
			// Try to fill from database
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			// Restore previous primary key
			item.SetKey(savedReportLayoutId);
			return false;
		}

		///<summary>Fetches complete record data from database using primary key.
		///<param name="mustBeFound">Will cause exception if record is not found.</param>
		///<returns>true if record is found.</returns>
		///</summary>
		public static bool Select(this ReportLayout item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this ReportLayout item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		///<summary>Fetches only subset of record data using primary key.
		///<param name="mustBeFound">Will cause exception if record is not found.</param>
		///<returns>true if record is found.</returns>
		///</summary>
		public static bool Select(this ReportLayout item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			// The record's current key identifies the row, so SetKey must run before this. A null
			// field list stays null after NullableConvertAll, which means all columns.
			return
				orm.Select(item.RecordData, mustBeFound, "ReportLayout",
					fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this ReportLayout item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return
				orm.SelectAsync(item.RecordData, mustBeFound, "ReportLayout",
					fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Inserts new record with data from this object.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		public static void AddNew(this ReportLayout item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this ReportLayout item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		///<summary>Inserts only subset of record data.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		public static void AddNew(this ReportLayout item, IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			// The field indexes are cast to int because IOrm works with column positions of the
			// record, not with the typed enum.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this ReportLayout item, IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Updates record with data from this object. Uses primary key.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		///<returns>true if at least one row is affected by this update.</returns>
		public static bool Update(this ReportLayout item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this ReportLayout item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		///<summary>Updates only subset of record data using primary key.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		///<returns>true if at least one row is affected by this update.</returns>
		public static bool Update(this ReportLayout item, IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			// The boolean reports whether any row was affected. False means no row had this key,
			// not that the values were unchanged.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this ReportLayout item, IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Inserts or if exists already replaces existing record. Uses primary key.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		///<returns>true if at least one row is inserted or updated.</returns>
		public static bool InsertOrUpdate(this ReportLayout item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this ReportLayout item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		///<summary>Inserts or if exists already replaces existing record using only subset of record data. Uses primary key.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		///<returns>true if at least one row is inserted or updated.</returns>
		public static bool InsertOrUpdate(this ReportLayout item, IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this ReportLayout item, IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Deletes record from the database. Uses primary key.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		///<returns>true if at least one row is deleted.</returns>
		public static bool Delete(this ReportLayout item, IOrm orm, bool mustSucceed)
		{
			// The row is chosen by the item's primary key, so only the key field needs to be set.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this ReportLayout item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		///<summary>Deletes record from the database. To identify item primary key is used.
		///<param name="orm">IOrm object used to access database</param>
		///</summary>
		///<returns>true if at least one row is deleted.</returns>
		public static bool Delete(IOrm orm, int reportLayoutId, bool mustSucceed)
		{
			// A fresh item is used only to carry the key. Its other fields are never read, because
			// deletion goes by primary key.
			var item = new ReportLayout();
			item.SetKey(reportLayoutId);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int reportLayoutId, bool mustSucceed)
		{
			var item = new ReportLayout();
			item.SetKey(reportLayoutId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		///<summary>Sets primary key field to the specified value.
		///</summary>
		public static void SetKey(this ReportLayout item, int reportLayoutId)
		{ item.ReportLayoutId = reportLayoutId; }

		///<summary>Gets primary key field values currently stored in the item object.
		///</summary>
		public static void GetKey(this ReportLayout item, out int reportLayoutId)
		{ reportLayoutId = item.ReportLayoutId; }

		#endregion

		#region Static Methods
		///<summary>Fetches all records matching the specified condition.
		///
		///<param name="orm">IOrm object used to access database</param>
		///<param name="fieldIndexes">data and order of columns to be returned. 
		///Can be set to null to fetch all data and use data order from schema.</param>
		///<param name="topLimitCount">Limits the number of returned rows. Can be set to 0 to return all matched rows</param>
		///<param name="orderByFieldIndexes">specifies data columns order.</param>
		///<param name="sqlCondition">is used to narrow the resultset.</param>
		///<returns>Array with all the records found.</returns>
		///</summary>		
		public static ReportLayout[] FindAll(IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes = null,
			string sqlCondition = null, IEnumerable<ReportLayoutFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<ReportLayout[]> FindAllAsync(IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<ReportLayoutFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		///<summary>Same as base methods but distinct rows can be requested.</summary>		
		public static ReportLayout[] FindAll(IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<ReportLayoutFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Passing 0 as topLimitCount returns every matching row. sqlCondition goes to the ORM
			// as given, so it must be written for the target database. Each returned RecordData is
			// wrapped with ReportLayout.Create.
			return orm.ReadAll(ReportLayoutMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(ReportLayout.Create);
		}

		public static async Task<ReportLayout[]> FindAllAsync(IOrm orm, IEnumerable<ReportLayoutFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<ReportLayoutFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The await sits inside the parentheses so that ConvertAll runs on the finished array,
			// not on the Task.
			return (await orm.ReadAllAsync(ReportLayoutMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(ReportLayout.Create);
		}

		///<summary>Inserts all items in batch using all fields.
		///</summary>
		///<param name="orm">IOrm object used to access database</param> 		
		public static int InsertAll(IOrm orm, IList<ReportLayout> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<ReportLayout> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		///<summary>Inserts items into the database in batch.
		///<param name="orm">IOrm object used to access database</param>
		///<param name="items">List of item to be inserted. Must not be null.</param>
		///<param name="fieldIndexes">Index list of fields that takes part of this operation. Use null to include all fields of the item object.</param>
		///<returns>Number of inserted database rows.</returns>
		///</summary>
		public static int InsertAll(IOrm orm, IList<ReportLayout> items, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			// The items list must not be null, because ConvertAll runs on it before the ORM is
			// called. An empty list simply yields an empty batch. The return value is the number
			// of rows inserted.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<ReportLayout> items, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Updates all items in batch using all fields.
		///</summary>
		///<param name="orm">IOrm object used to access database</param> 		
		public static int UpdateAll(IOrm orm, IList<ReportLayout> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<ReportLayout> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		///<summary>Uses the items to identify rows in the database and updates them in batch.
		///<param name="orm">IOrm object used to access database</param>
		///<param name="items">List of item to be updated. Must not be null.</param>
		///<param name="fieldIndexes">Index list of fields that takes part of this operation. Use null to include all fields of the item object.</param>
		///<returns>Number of updated database rows.</returns>
		///</summary>
		public static int UpdateAll(IOrm orm, IList<ReportLayout> items, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<ReportLayout> items, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Inserts or updates all items in batch using all fields.
		///</summary>
		///<param name="orm">IOrm object used to access database</param> 		
		public static int InsertOrUpdateAll(IOrm orm, IList<ReportLayout> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ReportLayout> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		///<summary>Uses the items to insert or update rows in the database in batch.
		///<param name="orm">IOrm object used to access database</param>
		///<param name="items">List of item to be inserted. Must not be null.</param>
		///<param name="fieldIndexes">Index list of fields that takes part of this operation. Use null to include all fields of the item object.</param>
		///<returns>Number of updated database rows.</returns>
		///</summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<ReportLayout> items, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ReportLayout> items, IEnumerable<ReportLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		///<summary>Deletes all items from the database in batch. Uses primary key.
		///</summary>
		///<param name="orm">IOrm object used to access database</param> 
		public static int DeleteAll(IOrm orm, IList<ReportLayout> items)
		{
			// Only the primary keys of the items matter for the batch delete.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<ReportLayout> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// The enum values are the column positions, so the order of the enum must match the order
		/// of the schema's fields.
		/// </summary>
		private static int CastFieldIndexToInt(ReportLayoutFieldIndex index)
		{ return (int)index; }

		private static RecordData GetRecordData(ReportLayout item)
		{ return item.RecordData; }

		#endregion
	}

}
