/*
 * Extension and static helpers that route persistence calls for an Assessment through an IOrm,
 * handing over the wrapped RecordData rather than the Assessment itself. Most operations come as
 * sync and async pairs, and in two forms: one without a field list that forwards null, and one
 * that turns AssessmentFieldIndex values into ints with CastFieldIndexToInt. Single-item calls act
 * on item.RecordData, while batch calls first unwrap each item with GetRecordData. The key is the
 * single TestId field, written and read through SetKey and GetKey, which Find, FindAsync and the
 * static Delete overloads rely on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class AssessmentOrm
	{
		/// <summary>
		/// Convenience overload with no field list, so the five-argument Find receives null for
		/// fieldIndexes.
		/// </summary>
		public static bool Find(this Assessment item, IOrm orm, int testId, bool mustBeFound)
		{
			return item.Find(orm, testId, mustBeFound, null);
		}
		
		public static Task<bool> FindAsync(this Assessment item, IOrm orm, int testId, bool mustBeFound)
		{
			return item.FindAsync(orm, testId, mustBeFound, null);
		}
		
		/// <summary>
		/// Points the item at testId and loads it. On success the item keeps testId and the loaded
		/// values; on a false result the previous key is put back, so the item's key is unchanged.
		/// If Select throws instead of returning false, the restore is skipped and the item is left
		/// holding testId.
		/// </summary>
		public static bool Find(this Assessment item, IOrm orm, int testId, bool mustBeFound, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			// Captured before SetKey overwrites TestId, so the failure path has a key to restore.
			int savedTestId;
			item.GetKey(out savedTestId);;
			item.SetKey(testId);
			
			if (item.Select(orm, mustBeFound, fieldIndexes)) 
				return true;

			item.SetKey(savedTestId);;
			return false;
		}
		
		/// <summary>
		/// Async twin of Find with the same save, set and restore order; the restore runs only
		/// after the awaited select completes with false.
		/// </summary>
		public static async Task<bool> FindAsync(this Assessment item, IOrm orm, int testId, bool mustBeFound, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			int savedTestId;
			item.GetKey(out savedTestId);;
			item.SetKey(testId);
			
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) 
				return true;

			item.SetKey(savedTestId);;
			return false;
		}

		public static bool Select(this Assessment item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}
		
		public static Task<bool> SelectAsync(this Assessment item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}
		
		/// <summary>
		/// Selects using whatever key is already in item.RecordData, passing the literal
		/// "Assessment" and the optional field list as ints. mustBeFound is passed through
		/// unchanged, so what happens on a missing row is decided by orm.Select.
		/// </summary>
		public static bool Select(this Assessment item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Assessment", Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}
		
		public static Task<bool> SelectAsync(this Assessment item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Assessment", Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}
		
		public static void AddNew(this Assessment item, IOrm orm)
		{
			item.AddNew(orm, null);
		}
		
		public static Task AddNewAsync(this Assessment item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}
		
		/// <summary>
		/// Hands item.RecordData to orm.Insert with the optional field list converted to ints;
		/// unlike Update and InsertOrUpdate, it returns no flag.
		/// </summary>
		public static void AddNew(this Assessment item, IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}
		
		public static async Task AddNewAsync(this Assessment item, IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}
		
		public static bool Update(this Assessment item, IOrm orm)
		{
			return item.Update(orm, null);
		}
		
		public static Task<bool> UpdateAsync(this Assessment item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}
		
		/// <summary>
		/// Passes the item's current RecordData and optional field list to orm.Update and returns
		/// its flag unchanged.
		/// </summary>
		public static bool Update(this Assessment item, IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}
		
		public static Task<bool> UpdateAsync(this Assessment item, IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}

		public static bool InsertOrUpdate(this Assessment item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}
		
		public static Task<bool> InsertOrUpdateAsync(this Assessment item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}
		
		public static bool InsertOrUpdate(this Assessment item, IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}
		
		public static Task<bool> InsertOrUpdateAsync(this Assessment item, IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)); 
		}

		public static bool Delete(this Assessment item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}
		
		public static Task<bool> DeleteAsync(this Assessment item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		
		/// <summary>
		/// Deletes by key alone: it builds a new Assessment, sets only TestId, and deletes through
		/// the instance Delete, so no prior load is needed.
		/// </summary>
		public static bool Delete(IOrm orm, int testId, bool mustSucceed)
		{
			var item = new Assessment();
			item.SetKey(testId);
			return item.Delete(orm, mustSucceed);
		}
		
		public static Task<bool> DeleteAsync(IOrm orm, int testId, bool mustSucceed)
		{
			var item = new Assessment();
			item.SetKey(testId);
			return item.DeleteAsync(orm, mustSucceed);
		}
		
		/// <summary>
		/// TestId is the whole key. Find, FindAsync and the static Delete overloads go through this
		/// setter, so a change to the key shape must be made here and in GetKey together.
		/// </summary>
		public static void SetKey(this Assessment item, int testId)
		{
			item.TestId = testId;
		}

		public static void GetKey(this Assessment item, out int testId)
		{
			testId = item.TestId;
		}

		/// <summary>
		/// Defaults make every filter optional. The call forwards to the six-argument overload with
		/// distinct set to false, and the default topLimitCount of -1 reaches ReadAll as is.
		/// </summary>
		public static Assessment[] FindAll(IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes = null, string sqlCondition = null,  IEnumerable<AssessmentFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);			
		}
		
		/// <summary>
		/// Unlike the synchronous overload, this one has no default values, so all five arguments
		/// must be supplied.
		/// </summary>
		public static Task<Assessment[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes, string sqlCondition,  IEnumerable<AssessmentFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);			
		}

		/// <summary>
		/// Reads rows described by AssessmentMetadata.Invariant, converting both field lists to
		/// ints, then wraps each returned RecordData with Assessment.Create to build the result
		/// array.
		/// </summary>
		public static Assessment[] FindAll(IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes, string sqlCondition,  IEnumerable<AssessmentFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll<RecordData, Assessment>(orm.ReadAll(AssessmentMetadata.Invariant, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Assessment.Create);			
		}
		
		public static async Task<Assessment[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldIndex> fieldIndexes, string sqlCondition,  IEnumerable<AssessmentFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll<RecordData, Assessment>(await orm.ReadAllAsync(AssessmentMetadata.Invariant, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<AssessmentFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Assessment.Create);			
		}
		
		public static int InsertAll(IOrm orm, IList<Assessment> items)
		{
			return InsertAll(orm, items, null);			
		}
		
		public static Task<int> InsertAllAsync(IOrm orm, IList<Assessment> items)
		{
			return InsertAllAsync(orm, items, null);			
		}
		
		/// <summary>
		/// Batch insert: each item is unwrapped to its RecordData by GetRecordData before the list
		/// is handed to orm.InsertAll, whose int result is returned unchanged.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Assessment> items, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));			
		}
		
		public static Task<int> InsertAllAsync(IOrm orm, IList<Assessment> items, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));			
		}
		
		public static int UpdateAll(IOrm orm, IList<Assessment> items)
		{
			return UpdateAll(orm, items, null);			
		}
		
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Assessment> items)
		{
			return UpdateAllAsync(orm, items, null);			
		}
		
		public static int UpdateAll(IOrm orm, IList<Assessment> items, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));			
		}
		
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Assessment> items, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));			
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Assessment> items)
		{
			return InsertOrUpdateAll(orm, items, null);			
		}
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Assessment> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);			
		}
		
		public static int InsertOrUpdateAll(IOrm orm, IList<Assessment> items, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));			
		}
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Assessment> items, IEnumerable<AssessmentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<AssessmentFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));			
		}
		
		/// <summary>
		/// DeleteAll takes no field list, unlike the other batch calls.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<Assessment> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData));		
		}
		
		public static Task<int> DeleteAllAsync(IOrm orm, IList<Assessment> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll<Assessment, RecordData>(items, GetRecordData));		
		}
		
		/// <summary>
		/// Turns the enum into the int position that the IOrm calls take; it is the converter for
		/// every field-list conversion in this class.
		/// </summary>
		private static int CastFieldIndexToInt(AssessmentFieldIndex index)
		{ 
			return (int)index; 
		}

		/// <summary>
		/// Converter for the batch methods, which pass RecordData lists rather than Assessment
		/// lists to the orm.
		/// </summary>
		private static RecordData GetRecordData(Assessment item)
		{
			return item.RecordData;
		}
    }
}
