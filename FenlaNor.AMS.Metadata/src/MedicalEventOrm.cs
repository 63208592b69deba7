/*
 * Extension and static helpers that read and write MedicalEvent objects through an IOrm. Each
 * helper hands the object's RecordData to the matching IOrm call, along with the table name
 * "MedicalEvent" or MedicalEventMetadata.Invariant. Every operation has a synchronous and an async
 * form, and the shorter overloads forward null as the field index list to the full overload.
 * MedicalEventFieldIndex values are turned into ints by CastFieldIndexToInt before they reach the
 * IOrm. Find writes the requested key into the item before selecting and puts the earlier key back
 * when nothing is loaded. Batch helpers map items to their RecordData in list order.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
	public static class MedicalEventOrm
	{
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Find(this MedicalEvent item, IOrm orm, int medicalEventId, bool mustBeFound)
		{
			// Forwards with a null field index list, so the key swap and restore in the full
			// overload still apply.
			return Find(item, orm, medicalEventId, mustBeFound, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> FindAsync(this MedicalEvent item, IOrm orm, int medicalEventId, bool mustBeFound)
		{
			return FindAsync(item, orm, medicalEventId, mustBeFound, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Find(this MedicalEvent item, IOrm orm, int medicalEventId, bool mustBeFound, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// The current key is saved first so that a lookup that loads nothing can hand the item
			// back with the key it came in with.
			int originalMedicalEventId;
			GetKey(item, out originalMedicalEventId);
			// Select works from the key held in the item's own record, so the requested id has to
			// be written before the call.
			SetKey(item, medicalEventId);
			// Only the key is restored on a false result. For example, an item with key 5 asked to
			// find 12 with no match goes 5, then 12, then back to 5, and returns false. If Select
			// throws, no restore runs and the item keeps the requested id.
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			else
			{
				SetKey(item, originalMedicalEventId);
				return false;
			}
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static async Task<bool> FindAsync(this MedicalEvent item, IOrm orm, int medicalEventId, bool mustBeFound, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// Same sequence as the synchronous Find, with the save step first.
			int originalMedicalEventId;
			GetKey(item, out originalMedicalEventId);
			SetKey(item, medicalEventId);
			// Awaiting here keeps the key restore below from running until the query has finished.
			// A restore before completion would change the key while the IOrm still works on the
			// record.
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			else
			{
				SetKey(item, originalMedicalEventId);
				return false;
			}
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Select(this MedicalEvent item, IOrm orm, bool mustBeFound)
		{
			// A null field index list is forwarded unchanged to the IOrm path below.
			return Select(item, orm, mustBeFound, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> SelectAsync(this MedicalEvent item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Select(this MedicalEvent item, IOrm orm, bool mustBeFound, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// The table is named by the string "MedicalEvent" rather than by metadata. The
			// optional field list is converted element by element from the enum to ints before the
			// IOrm sees it.
			return orm.Select(item.RecordData, mustBeFound, "MedicalEvent", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> SelectAsync(this MedicalEvent item, IOrm orm, bool mustBeFound, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// Returns the IOrm task directly rather than awaiting it, so any exception surfaces
			// when the caller awaits.
			return orm.SelectAsync(item.RecordData, mustBeFound, "MedicalEvent", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static void AddNew(this MedicalEvent item, IOrm orm)
		{
			AddNew(item, orm, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task AddNewAsync(this MedicalEvent item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static void AddNew(this MedicalEvent item, IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// Insert has no result value here; whatever the IOrm reports about the new row has to
			// come through item.RecordData or an exception.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static async Task AddNewAsync(this MedicalEvent item, IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Update(this MedicalEvent item, IOrm orm)
		{
			return Update(item, orm, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> UpdateAsync(this MedicalEvent item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Update(this MedicalEvent item, IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// The bool comes straight from orm.Update; this helper adds no meaning of its own to
			// it.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> UpdateAsync(this MedicalEvent item, IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool InsertOrUpdate(this MedicalEvent item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> InsertOrUpdateAsync(this MedicalEvent item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool InsertOrUpdate(this MedicalEvent item, IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// Insert-or-update is left to the IOrm, which decides from the item's RecordData; the
			// optional field list narrows which columns are passed.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> InsertOrUpdateAsync(this MedicalEvent item, IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Delete(this MedicalEvent item, IOrm orm, bool mustSucceed)
		{
			// Delete takes no field list and is driven by the item's record alone; mustSucceed is
			// forwarded unchanged.
			return orm.Delete(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> DeleteAsync(this MedicalEvent item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static bool Delete(IOrm orm, int medicalEventId, bool mustSucceed)
		{
			// A fresh MedicalEvent carries the requested key, so a row can be deleted by id
			// without a prior Find.
			MedicalEvent item = new MedicalEvent();
			SetKey(item, medicalEventId);
			return Delete(item, orm, mustSucceed);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, int medicalEventId, bool mustSucceed)
		{
			MedicalEvent item = new MedicalEvent();
			SetKey(item, medicalEventId);
			return DeleteAsync(item, orm, mustSucceed);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static void SetKey(this MedicalEvent item, int medicalEventId)
		{
			// MedicalEventId is the only value SetKey and GetKey touch; Find and the id-based
			// Delete both rely on this pair to move the key in and out.
			item.MedicalEventId = medicalEventId;
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static void GetKey(this MedicalEvent item, out int medicalEventId)
		{
			// The key is returned through an out parameter; Find uses this to save the previous
			// key before overwriting it.
			medicalEventId = item.MedicalEventId;
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static MedicalEvent[] FindAll(IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<MedicalEventFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			// The optional arguments default to null lists, a null condition and -1 for
			// topLimitCount, and distinct is fixed to false. The async overload below has no
			// defaults, so callers must pass all values.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<MedicalEvent[]> FindAllAsync(IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MedicalEventFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static MedicalEvent[] FindAll(IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MedicalEventFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Both the selected fields and the order-by fields go through the same enum-to-int
			// conversion, and sqlCondition is passed as given. Each RecordData returned by ReadAll
			// is wrapped by MedicalEvent.Create into the result array.
			return orm.ReadAll(MedicalEventMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(MedicalEvent.Create);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static async Task<MedicalEvent[]> FindAllAsync(IOrm orm, IEnumerable<MedicalEventFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MedicalEventFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The await is parenthesised so ConvertAll runs on the finished ReadAll result rather
			// than on the task.
			return (await orm.ReadAllAsync(MedicalEventMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(MedicalEvent.Create);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int InsertAll(IOrm orm, IList<MedicalEvent> items)
		{
			return InsertAll(orm, items, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<MedicalEvent> items)
		{
			return InsertAllAsync(orm, items, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int InsertAll(IOrm orm, IList<MedicalEvent> items, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// Items become a list of their RecordData in the same order; the int result is
			// whatever orm.InsertAll returns.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<MedicalEvent> items, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<MedicalEvent> items)
		{
			return UpdateAll(orm, items, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<MedicalEvent> items)
		{
			return UpdateAllAsync(orm, items, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<MedicalEvent> items, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// Same mapping as InsertAll; the optional field list applies to every item in the
			// batch.
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<MedicalEvent> items, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<MedicalEvent> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MedicalEvent> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<MedicalEvent> items, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			// The IOrm decides per record whether to insert or update; this helper only maps items
			// and field indexes.
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MedicalEvent> items, IEnumerable<MedicalEventFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<MedicalEvent> items)
		{
			// Bulk delete takes no field list, matching the single-item Delete.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}
		/// <summary>
		/// MedicalEvent = tblMedicalEvent
		/// </summary>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<MedicalEvent> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Converts MedicalEvent field index to int.
		/// </summary>
		private static int CastFieldIndexToInt(MedicalEventFieldIndex index)
		{
			// The enum's numeric value is exactly the int the IOrm receives, so reordering
			// MedicalEventFieldIndex changes which columns are addressed.
			return (int)index;
		}
		/// <summary>
		/// Gets the record data associated with a MedicalEvent object. Can be used as the conversion method for the ConvertAll method.
		/// </summary>
		private static RecordData GetRecordData(MedicalEvent item)
		{
			// Exists as a method group so ConvertAll can map item lists to RecordData lists.
			return item.RecordData;
		}
	}
}
