/*
 * Extension and static methods that move CodeType objects to and from storage by handing their
 * RecordData to an IOrm. Nearly every operation comes as a sync and async pair, and each short
 * overload forwards null for the field-index list to a fuller overload. Before the IOrm is called,
 * field-index enums become ints through CastFieldIndexToInt, and lists of items become RecordData
 * lists through GetRecordData. Find first sets the key with SetKey, then runs Select, and puts the
 * old key back when the select returns false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Core;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	public static class CodeTypeOrm
	{
		public static bool Find(this CodeType item, IOrm orm, int codeTypeId, bool mustBeFound)
		{
			return Find(item, orm, codeTypeId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this CodeType item, IOrm orm, int codeTypeId, bool mustBeFound)
		{
			return FindAsync(item, orm, codeTypeId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the record whose key is codeTypeId into item. The current key is saved first, and
		/// if Select returns false the old key is written back: an item holding id 7 that looks up
		/// id 9 and misses still has 7 in CodeTypeId. A true result leaves the new key in place.
		/// Only the key is restored; anything else Select may have written into RecordData stays.
		/// </summary>
		public static bool Find(this CodeType item, IOrm orm, int codeTypeId, bool mustBeFound,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			int savedCodeTypeId;
			item.GetKey(out savedCodeTypeId);

			item.SetKey(codeTypeId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}

			item.SetKey(savedCodeTypeId);
			return false;
		}

		/// <summary>
		/// Async twin of Find, with the same save, set and restore order on the key; the restore
		/// runs only after the awaited SelectAsync has finished.
		/// </summary>
		public static async Task<bool> FindAsync(this CodeType item, IOrm orm, int codeTypeId, bool mustBeFound, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			int savedCodeTypeId;
			item.GetKey(out savedCodeTypeId);

			item.SetKey(codeTypeId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}

			item.SetKey(savedCodeTypeId);
			return false;
		}
			
		public static bool Select(this CodeType item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}
		
		public static Task<bool> SelectAsync(this CodeType item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads by whatever key is already in item, so SetKey must come first. The table name
		/// "CodeType" is passed only on this select path; the insert, update and delete calls hand
		/// over just the RecordData.
		/// </summary>
		public static bool Select(this CodeType item, IOrm orm, bool mustBeFound,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "CodeType",
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this CodeType item, IOrm orm, bool mustBeFound, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "CodeType",
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this CodeType item, IOrm orm)
		{
			AddNew(item, orm, null);
		}
		
		public static Task AddNewAsync(this CodeType item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts item's RecordData; when fieldIndexes is given, each enum value is converted with
		/// CastFieldIndexToInt, so the IOrm receives plain ints rather than CodeTypeFieldIndex
		/// values.
		/// </summary>
		public static void AddNew(this CodeType item, IOrm orm,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this CodeType item, IOrm orm, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this CodeType item, IOrm orm)
		{
			return Update(item, orm, null);
		}
		
		public static Task<bool> UpdateAsync(this CodeType item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this CodeType item, IOrm orm,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this CodeType item, IOrm orm, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this CodeType item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}
		
		public static Task<bool> InsertOrUpdateAsync(this CodeType item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this CodeType item, IOrm orm,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this CodeType item, IOrm orm, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes by item's RecordData; mustSucceed goes straight to the IOrm, which decides what
		/// a failed delete leads to.
		/// </summary>
		public static bool Delete(this CodeType item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this CodeType item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		
		/// <summary>
		/// Deletes by id alone: a fresh CodeType gets only its key set and the instance Delete
		/// above does the work. Every field other than CodeTypeId keeps whatever a new CodeType
		/// holds.
		/// </summary>
		public static bool Delete(IOrm orm, int codeTypeId, bool mustSucceed)
		{
			CodeType key = new CodeType();

			key.SetKey(codeTypeId);
			return key.Delete(orm, mustSucceed);
		}
		
		public static Task<bool> DeleteAsync(IOrm orm, int codeTypeId, bool mustSucceed)
		{
			CodeType key = new CodeType();

			key.SetKey(codeTypeId);
			return key.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// SetKey and GetKey touch only CodeTypeId; Find depends on this pair to save and restore
		/// the key around a lookup.
		/// </summary>
		public static void SetKey(this CodeType item, int codeTypeId)
		{
			item.CodeTypeId = codeTypeId;
		}
		
		public static void GetKey(this CodeType item, out int codeTypeId)
		{
			codeTypeId = item.CodeTypeId;
		}

		/// <summary>
		/// Only this overload has default arguments; with none given it forwards null lists, a null
		/// condition, -1 for topLimitCount and distinct false. FindAllAsync below has no defaults,
		/// so async callers must pass all four values.
		/// </summary>
		public static CodeType[] FindAll(IOrm orm,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes = null, string sqlCondition = null,
			IEnumerable<CodeTypeFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<CodeType[]> FindAllAsync(IOrm orm, IEnumerable<CodeTypeFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<CodeTypeFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows described by CodeTypeMetadata.Invariant and wraps each returned RecordData in
		/// a CodeType through CodeType.Create. sqlCondition is passed on exactly as given.
		/// </summary>
		public static CodeType[] FindAll(IOrm orm,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<CodeTypeFieldIndex> orderByFieldIndexes, int topLimitCount,
			bool distinct)
		{
			return orm.ReadAll(CodeTypeMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount,
				distinct).ConvertAll(CodeType.Create);
		}

		public static async Task<CodeType[]> FindAllAsync(IOrm orm, IEnumerable<CodeTypeFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<CodeTypeFieldIndex> orderByFieldIndexes, int topLimitCount,
			bool distinct)
		{
			var result = await orm.ReadAllAsync(CodeTypeMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount,
				distinct);

			return result.ConvertAll(CodeType.Create);
		}

		public static int InsertAll(IOrm orm, IList<CodeType> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<CodeType> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// The list overloads map each item to its RecordData with GetRecordData, in list order,
		/// and return the int the IOrm gives back.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<CodeType> items,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<CodeType> items, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<CodeType> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<CodeType> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<CodeType> items,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<CodeType> items, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<CodeType> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<CodeType> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<CodeType> items,
			IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<CodeType> items, IEnumerable<CodeTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// DeleteAll takes no field list; the whole RecordData of each item goes to the IOrm.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<CodeType> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<CodeType> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Plain enum-to-int cast used by every field-index conversion here. The IOrm sees only the
		/// underlying values, so changing the values of CodeTypeFieldIndex changes what is sent.
		/// </summary>
		private static int CastFieldIndexToInt(CodeTypeFieldIndex index)
		{
			return (int) index;
		}

		private static RecordData GetRecordData(CodeType item)
		{
			return item.RecordData;
		}
	}
}
