/*
 * Extension and static methods that move AssessmentFieldHistory records to and from an IOrm, each
 * in a blocking form and a Task-returning form. Every single-record call hands the item's
 * RecordData to the matching orm method. Every call that takes AssessmentFieldHistoryFieldIndex
 * values first turns them into ints through CastFieldIndexToInt, and the shorter overloads pass
 * null for those indexes. The three-part key (history id, assessment id, field id) is written and
 * read through SetKey and GetKey, which Find and the key-based Delete build on. Batch calls
 * project a list of items to their RecordData before calling the orm.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DalneTor;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
// ReSharper disable InconsistentNaming
// ReSharper disable ConvertIfStatementToReturnStatement

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Holds no state of its own; each method works only on the item, orm and arguments it is
	/// given, so calls can be made in any order.
	/// </summary>
	public static class AssessmentFieldHistoryOrm
	{
		// Search by key at once
		public static bool Find(this AssessmentFieldHistory item, IOrm orm, int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId, bool mustBeFound)
		{
			// Delegates with null fieldIndexes to the six-argument overload below.
			return item.Find(orm, assessmentFieldHistoryId, assessmentId, assessmentFieldId, mustBeFound, null);
		}
	
		public static Task<bool> FindAsync(this AssessmentFieldHistory item, IOrm orm, int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId, bool mustBeFound)
		{
			return item.FindAsync(orm, assessmentFieldHistoryId, assessmentId, assessmentFieldId, mustBeFound, null);
		}
		
		public static bool Find(this AssessmentFieldHistory item, IOrm orm,
			int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId, bool mustBeFound, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			// The current key is saved first so that a lookup that finds nothing does not leave
			// the item holding a key that matched no row.
			int savedAssessmentFieldHistoryId; int savedAssessmentId; int savedAssessmentFieldId;
			item.GetKey(out savedAssessmentFieldHistoryId, out savedAssessmentId, out savedAssessmentFieldId);
			// Select works from the item's own RecordData, so the new key has to be in the item
			// before the call.
			item.SetKey(assessmentFieldHistoryId, assessmentId, assessmentFieldId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				// On a true result the item keeps the new key.
				return true;
			}
			// Only a false result restores the old key; if Select throws, the item keeps the key
			// that was passed in. Example: the item holds (1,2,3), Find(orm, 9, 2, 3, false)
			// returns false, and the item is back to (1,2,3).
			item.SetKey(savedAssessmentFieldHistoryId, savedAssessmentId, savedAssessmentFieldId);
			return false;
		}
	
		/// <summary>
		/// Same save, set and restore steps as Find; the restore runs only after the awaited select
		/// completes with false.
		/// </summary>
		public static async Task<bool> FindAsync(this AssessmentFieldHistory item, IOrm orm,
			int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId, bool mustBeFound, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			int savedAssessmentFieldHistoryId; int savedAssessmentId; int savedAssessmentFieldId;
			item.GetKey(out savedAssessmentFieldHistoryId, out savedAssessmentId, out savedAssessmentFieldId);
			item.SetKey(assessmentFieldHistoryId, assessmentId, assessmentFieldId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			item.SetKey(savedAssessmentFieldHistoryId, savedAssessmentId, savedAssessmentFieldId);
			return false;
		}
	
		// Search by fields inside
		public static bool Select(this AssessmentFieldHistory item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}
	
		public static Task<bool> SelectAsync(this AssessmentFieldHistory item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}
		
		public static bool Select(this AssessmentFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			// The orm gets the table name as the literal "AssessmentFieldHistory", together with
			// the item's RecordData and the converted field indexes. The bool it returns is passed
			// back unchanged, and acting on mustBeFound is left to the orm.
			return orm.Select(item.RecordData, mustBeFound, "AssessmentFieldHistory",
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
	
		public static Task<bool> SelectAsync(this AssessmentFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentFieldHistory",
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
	
		// Addition
		public static void AddNew(this AssessmentFieldHistory item, IOrm orm)
		{
			item.AddNew(orm, null);
		}
	
		public static Task AddNewAsync(this AssessmentFieldHistory item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}
		
		public static void AddNew(this AssessmentFieldHistory item, IOrm orm, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			// This method returns void, so no result of orm.Insert reaches the caller.
			orm.Insert(item.RecordData,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
	
		public static async Task AddNewAsync(this AssessmentFieldHistory item, IOrm orm, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
	
		// Update
		public static bool Update(this AssessmentFieldHistory item, IOrm orm)
		{
			return item.Update(orm, null);
		}
	
		public static Task<bool> UpdateAsync(this AssessmentFieldHistory item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}
		
		public static bool Update(this AssessmentFieldHistory item, IOrm orm, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			// The orm's bool result is passed through unchanged, as in every other single-record
			// overload here.
			return orm.Update(item.RecordData,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
	
		public static Task<bool> UpdateAsync(this AssessmentFieldHistory item, IOrm orm, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
	
		// InsertOrUpdate
		public static bool InsertOrUpdate(this AssessmentFieldHistory item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}
	
		public static Task<bool> InsertOrUpdateAsync(this AssessmentFieldHistory item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}
		
		public static bool InsertOrUpdate(this AssessmentFieldHistory item, IOrm orm, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this AssessmentFieldHistory item, IOrm orm, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		// Delete
		public static bool Delete(this AssessmentFieldHistory item, IOrm orm, bool mustSucceed)
		{
			// Delete takes no field indexes; the whole RecordData, including its key, is handed to
			// the orm along with mustSucceed.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this AssessmentFieldHistory item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
	
		// Delete at key
		public static bool Delete(IOrm orm,
			int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId, bool mustSucceed)
		{
			// A fresh item carries only the key, so every other field holds whatever the
			// constructor gives it; no read happens before the delete.
			var tmpItem = new AssessmentFieldHistory();
			tmpItem.SetKey(assessmentFieldHistoryId, assessmentId, assessmentFieldId);
			return tmpItem.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm,
			int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId, bool mustSucceed)
		{
			var tmpItem = new AssessmentFieldHistory();
			tmpItem.SetKey(assessmentFieldHistoryId, assessmentId, assessmentFieldId);
			return tmpItem.DeleteAsync(orm, mustSucceed);
		}
	
		// Key access
		public static void SetKey(this AssessmentFieldHistory item,
			int assessmentFieldHistoryId, int assessmentId, int assessmentFieldId)
		{
			// The three key parts are assigned in the same order GetKey reads them, which lets
			// Find restore a saved key exactly.
			item.AssessmentFieldHistoryId = assessmentFieldHistoryId;
			item.AssessmentId = assessmentId;
			item.AssessmentFieldId = assessmentFieldId;
		}
		
		public static void GetKey(this AssessmentFieldHistory item,
			out int assessmentFieldHistoryId, out int assessmentId, out int assessmentFieldId)
		{
			assessmentFieldHistoryId = item.AssessmentFieldHistoryId;
			assessmentId = item.AssessmentId;
			assessmentFieldId = item.AssessmentFieldId;
		}
		
		// orm.FindAll
		public static AssessmentFieldHistory[] FindAll(IOrm orm,
			IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes = null,
			string sqlCondition = null,
			IEnumerable<AssessmentFieldHistoryFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1)
		{
			// The optional defaults are forwarded as they are, with distinct set to false;
			// topLimitCount stays -1 unless the caller supplies one.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
	
		public static Task<AssessmentFieldHistory[]> FindAllAsync(IOrm orm,
			IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<AssessmentFieldHistoryFieldIndex> orderByFieldIndexes,
			int topLimitCount)
		{
			// Unlike the synchronous FindAll, this overload has no optional parameters, so callers
			// must supply all four filter arguments.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static AssessmentFieldHistory[] FindAll(IOrm orm,
			IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<AssessmentFieldHistoryFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct)
		{
			// Rows are read against AssessmentFieldHistoryMetadata.Invariant, and each returned
			// row is then wrapped by AssessmentFieldHistory.Create into the result array. The
			// order-by list goes through the same index conversion as the field list.
			return orm.ReadAll(AssessmentFieldHistoryMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				topLimitCount, distinct).ConvertAll(AssessmentFieldHistory.Create);
		}
	
		public static async Task<AssessmentFieldHistory[]> FindAllAsync(IOrm orm,
			IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<AssessmentFieldHistoryFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct)
		{
			// The parentheses make the read complete before ConvertAll runs on its result.
			return (await orm.ReadAllAsync(AssessmentFieldHistoryMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				topLimitCount, distinct)).ConvertAll(AssessmentFieldHistory.Create);
		}
		
		// orm.InsertAll
		public static int InsertAll(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			// Delegates with null field indexes to the three-argument overload.
			return InsertAll(orm, items, null);
		}
		
		public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			return InsertAllAsync(orm, items, null);
		}
		
		public static int InsertAll(IOrm orm, IList<AssessmentFieldHistory> items, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			// Items are projected to their RecordData through GetRecordData before the orm sees
			// them; the int the orm returns comes back unchanged.
			return orm.InsertAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentFieldHistory> items, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		// orm.UpdateAll
		public static int UpdateAll(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			return UpdateAll(orm, items, null);
		}
		
		public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			return UpdateAllAsync(orm, items, null);
		}
		
		public static int UpdateAll(IOrm orm, IList<AssessmentFieldHistory> items, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentFieldHistory> items, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		// orm.InsertOrUpdateAll
		public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		
		public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldHistory> items, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldHistory> items, IEnumerable<AssessmentFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		// orm.DeleteAll
		public static int DeleteAll(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			// Like the single Delete, DeleteAll takes no field indexes.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}
		
		public static Task<int> DeleteAllAsync(IOrm orm, IList<AssessmentFieldHistory> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}
		
		// helpers
		private static int CastFieldIndexToInt(AssessmentFieldHistoryFieldIndex index)
		{
			// The orm addresses fields by int, so each enum value is passed as its underlying
			// integer.
			return (int)index;
		}
		
		private static RecordData GetRecordData(AssessmentFieldHistory item)
		{
			// Used as the method group for ConvertAll in every batch call.
			return item.RecordData;
		}
	}
}
