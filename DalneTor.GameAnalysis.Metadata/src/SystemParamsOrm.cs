/*
 * Extension and static helpers that move SystemParams records between objects and an IOrm. Each
 * instance call hands the record's RecordData to the matching orm method, turning
 * SystemParamsFieldIndex values into Int32 positions through CastFieldIndexToInt. List calls first
 * map every item to its RecordData with GetRecordData, and FindAll maps returned RecordData back
 * to SystemParams through SystemParams.Create. Members come in sync and async pairs, and the
 * shorter overloads pass null field indexes to the full ones. Find and FindAsync rely on GetKey
 * and SetKey to swap the record's key in and out around a Select.
 */
using DalneTor.Metadata;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class SystemParamsOrm
	{
		/// <summary>
		/// Convenience overload that forwards with null field indexes to the full Find below.
		/// </summary>
		public static Boolean Find (this SystemParams item, IOrm orm, SystemParamsKey key, Boolean mustBeFound)
		{
			return item.Find (orm, key, mustBeFound, null);
		}

		public static Task <Boolean> FindAsync (this SystemParams item, IOrm orm, SystemParamsKey key, Boolean mustBeFound)
		{
			return item.FindAsync (orm, key, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row whose key is key into item. The current key is saved first, then replaced
		/// so that Select queries by the new key. On a true result the new key stays; on false the
		/// saved key is put back, so a miss leaves item's key as it was. Example: item holds key A,
		/// Find with key B returns false, and item's key is A again. An exception from Select skips
		/// the restore and leaves key B in place.
		/// </summary>
		public static Boolean Find (this SystemParams item, IOrm orm, SystemParamsKey key, Boolean mustBeFound, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			SystemParamsKey 
				savedKey;
			item.GetKey (out savedKey);
			item.SetKey (key);
			if (item.Select (orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey (savedKey);
			return false;
		}

		/// <summary>
		/// Async twin of Find, with the same save, replace and restore of the key; the restore runs
		/// only after SelectAsync completes with false.
		/// </summary>
		public static async Task <Boolean> FindAsync (this SystemParams item, IOrm orm, SystemParamsKey key, Boolean mustBeFound, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			SystemParamsKey 
				savedKey;
			item.GetKey (out savedKey);
			item.SetKey (key);
			if (await item.SelectAsync (orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey (savedKey);
			return false;
		}

		public static Boolean Select (this SystemParams item, IOrm orm, Boolean mustBeFound)
		{
			return item.Select (orm, mustBeFound, null);
		}

		public static Task <Boolean> SelectAsync (this SystemParams item, IOrm orm, Boolean mustBeFound)
		{
			return item.SelectAsync (orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads into item's own RecordData, so the key already held by item decides the row. The
		/// literal "SystemParams" and mustBeFound go to orm.Select unchanged, and the field indexes
		/// are converted to Int32 positions, with a null list handed to NullableConvertAll as is.
		/// </summary>
		public static Boolean Select (this SystemParams item, IOrm orm, Boolean mustBeFound, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.Select (item.RecordData, mustBeFound, "SystemParams", 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task <Boolean> SelectAsync (this SystemParams item, IOrm orm, Boolean mustBeFound, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync (item.RecordData, mustBeFound, "SystemParams", 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew (this SystemParams item, IOrm orm)
		{
			item.AddNew (orm, null);
		}

		public static Task AddNewAsync (this SystemParams item, IOrm orm)
		{
			return item.AddNewAsync (orm, null);
		}

		/// <summary>
		/// Writes item's RecordData through orm.Insert after converting any field indexes to Int32
		/// positions; nothing is returned to the caller.
		/// </summary>
		public static void AddNew (this SystemParams item, IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			orm.Insert (item.RecordData, 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync (this SystemParams item, IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync (item.RecordData, 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean Update (this SystemParams item, IOrm orm)
		{
			return item.Update (orm, null);
		}

		public static Task <Boolean> UpdateAsync (this SystemParams item, IOrm orm)
		{
			return item.UpdateAsync (orm, null);
		}

		/// <summary>
		/// Returns orm.Update's Boolean unchanged; item's RecordData, key included, is what the orm
		/// receives.
		/// </summary>
		public static Boolean Update (this SystemParams item, IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.Update (item.RecordData, 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task <Boolean> UpdateAsync (this SystemParams item, IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync (item.RecordData, 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean InsertOrUpdate (this SystemParams item, IOrm orm)
		{
			return item.InsertOrUpdate (orm, null);
		}

		public static Task <Boolean> InsertOrUpdateAsync (this SystemParams item, IOrm orm)
		{
			return item.InsertOrUpdateAsync (orm, null);
		}

		public static Boolean InsertOrUpdate (this SystemParams item, IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate (item.RecordData, 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task <Boolean> InsertOrUpdateAsync (this SystemParams item, IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync (item.RecordData, 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes using item's RecordData; mustSucceed goes to orm.Delete unchanged, and no
		/// field-index list applies here.
		/// </summary>
		public static Boolean Delete (this SystemParams item, IOrm orm, Boolean mustSucceed)
		{
			return orm.Delete (item.RecordData, mustSucceed);
		}

		public static Task <Boolean> DeleteAsync (this SystemParams item, IOrm orm, Boolean mustSucceed)
		{
			return orm.DeleteAsync (item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Static form that builds a fresh SystemParams holding key and deletes it through the
		/// instance Delete, so callers need no loaded record, only its key.
		/// </summary>
		public static Boolean Delete (IOrm orm, SystemParamsKey key, Boolean mustSucceed)
		{
			SystemParams 
				item = new SystemParams ();
			item.SetKey (key);
			return item.Delete (orm, mustSucceed);
		}

		public static Task <Boolean> DeleteAsync (IOrm orm, SystemParamsKey key, Boolean mustSucceed)
		{
			SystemParams 
				item = new SystemParams ();
			item.SetKey (key);
			return item.DeleteAsync (orm, mustSucceed);
		}

		/// <summary>
		/// SetKey and GetKey are the key accessors Find uses; GetKey returns through an out
		/// parameter so Find can keep the previous key in a local.
		/// </summary>
		public static void SetKey (this SystemParams item, SystemParamsKey key)
		{
			item.Key = key;
		}

		public static void GetKey (this SystemParams item, out SystemParamsKey key)
		{
			key = item.Key;
		}

		/// <summary>
		/// The optional values (null field lists and sqlCondition, topLimitCount -1, distinct
		/// false) are passed through as given to the six-argument FindAll. The async overload below
		/// takes the same five values but declares no defaults.
		/// </summary>
		public static SystemParams [] FindAll (IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable <SystemParamsFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return FindAll (orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task <SystemParams []> FindAllAsync (IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes, String sqlCondition, IEnumerable <SystemParamsFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync (orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Converts both field-index lists to Int32 positions and reads raw rows with orm.ReadAll,
		/// using SystemParamsMetadata.Invariant as the record description. It then wraps each
		/// returned RecordData in a SystemParams through SystemParams.Create, so the array holds
		/// one object per returned row, in the orm's order.
		/// </summary>
		public static SystemParams [] FindAll (IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes, String sqlCondition, IEnumerable <SystemParamsFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return Utilities.ConvertAll <RecordData, SystemParams> (
				orm.ReadAll (SystemParamsMetadata.Invariant, 
					Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
						(fieldIndexes, CastFieldIndexToInt), sqlCondition, 
					Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
						(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), 
				SystemParams.Create);
		}

		/// <summary>
		/// Same pipeline as FindAll; the await finishes before ConvertAll wraps the rows.
		/// </summary>
		public static async Task <SystemParams []> FindAllAsync (IOrm orm, IEnumerable <SystemParamsFieldIndex> fieldIndexes, String sqlCondition, IEnumerable <SystemParamsFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return Utilities.ConvertAll <RecordData, SystemParams> (
				await orm.ReadAllAsync (SystemParamsMetadata.Invariant, 
					Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
						(fieldIndexes, CastFieldIndexToInt), sqlCondition, 
					Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
						(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				SystemParams.Create);
		}

		public static Int32 InsertAll (IOrm orm, IList <SystemParams> items)
		{
			return InsertAll (orm, items, null);
		}

		public static Task <Int32> InsertAllAsync (IOrm orm, IList <SystemParams> items)
		{
			return InsertAllAsync (orm, items, null);
		}

		/// <summary>
		/// Maps every item to its RecordData with GetRecordData before handing the list to
		/// orm.InsertAll; the Int32 result is orm.InsertAll's return value, unchanged. UpdateAll
		/// and InsertOrUpdateAll below follow the same pattern.
		/// </summary>
		public static Int32 InsertAll (IOrm orm, IList <SystemParams> items, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.InsertAll (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData), 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task <Int32> InsertAllAsync (IOrm orm, IList <SystemParams> items, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData), 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 UpdateAll (IOrm orm, IList <SystemParams> items)
		{
			return UpdateAll (orm, items, null);
		}

		public static Task <Int32> UpdateAllAsync (IOrm orm, IList <SystemParams> items)
		{
			return UpdateAllAsync (orm, items, null);
		}

		public static Int32 UpdateAll (IOrm orm, IList <SystemParams> items, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData), 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task <Int32> UpdateAllAsync (IOrm orm, IList <SystemParams> items, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData), 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll (IOrm orm, IList <SystemParams> items)
		{
			return InsertOrUpdateAll (orm, items, null);
		}

		public static Task <Int32> InsertOrUpdateAllAsync (IOrm orm, IList <SystemParams> items)
		{
			return InsertOrUpdateAllAsync (orm, items, null);
		}

		public static Int32 InsertOrUpdateAll (IOrm orm, IList <SystemParams> items, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData), 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task <Int32> InsertOrUpdateAllAsync (IOrm orm, IList <SystemParams> items, IEnumerable <SystemParamsFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData), 
				Utilities.NullableConvertAll <SystemParamsFieldIndex, Int32> 
					(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field indexes: each item's RecordData, which includes its key, is passed to
		/// orm.DeleteAll whole.
		/// </summary>
		public static Int32 DeleteAll (IOrm orm, IList <SystemParams> items)
		{
			return orm.DeleteAll (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData));
		}

		public static Task <Int32> DeleteAllAsync (IOrm orm, IList <SystemParams> items)
		{
			return orm.DeleteAllAsync (Utilities.ConvertAll <SystemParams, RecordData> (items, GetRecordData));
		}

		/// <summary>
		/// The orm receives the enum member's numeric value as the field position.
		/// </summary>
		private static Int32 CastFieldIndexToInt (SystemParamsFieldIndex index)
		{
			return (Int32) index;
		}

		/// <summary>
		/// Method-group target for ConvertAll that returns the item's RecordData object.
		/// </summary>
		private static RecordData GetRecordData (SystemParams item)
		{
			return item.RecordData;
		}
	}
}
