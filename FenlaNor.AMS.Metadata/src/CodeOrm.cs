/*
 * Extension and static helpers let a Code record be found, read, inserted, updated, upserted and
 * deleted through an IOrm, one at a time or in lists, each with a sync and an async form. Every
 * orm call is given the RecordData wrapped by the Code, never the Code itself. Optional
 * CodeFieldIndex lists are turned into int lists with CastFieldIndexToInt before they are passed
 * on. Overloads without a field list forward null in its place. Find adds key handling on top of
 * Select: it sets the requested key, selects, and puts the old key back on a miss, while FindAll
 * maps each returned row back into a Code through Code.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class CodeOrm
	{
		/// <summary>
		/// Shorthand for the full Find with no field list; the null goes on to Select.
		/// </summary>
		public static bool Find(this Code item, IOrm orm, Int32 codeTypeId, Int32 codeId, bool mustBeFound)
		{
			return item.Find(orm, codeTypeId, codeId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this Code item, IOrm orm, Int32 codeTypeId, Int32 codeId, bool mustBeFound)
		{
			return item.FindAsync(orm, codeTypeId, codeId, mustBeFound, null);
		}

		/// <summary>
		/// Points item at the requested key and loads it in place. Example: an item keyed (3, 7)
		/// asked for (5, 9) ends up keyed (5, 9) and returns true on a match; on a miss its key
		/// goes back to (3, 7) and it returns false.
		/// </summary>
		public static bool Find(this Code item, IOrm orm, Int32 codeTypeId, Int32 codeId, bool mustBeFound, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			// the following code guarantees that the primary key of 'item' will be set as long as 'codeTypeId' and 'codeId' are valid
			Int32 savedCodeTypeId, savedCodeId;
			// Saved first because SetKey below overwrites these values and the miss path needs
			// them back.
			item.GetKey(out savedCodeTypeId, out savedCodeId);
			item.SetKey(codeTypeId, codeId);
			// Select reads by whatever key item carries at this moment, so SetKey must run before
			// it; the field list is passed through unchanged.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// restore the primary key if there was not a match
			item.SetKey(savedCodeTypeId, savedCodeId);

			return false;
		}

		/// <summary>
		/// Async twin of Find with the same save, set, select and restore order; the key stays
		/// changed while the select is awaited, so other code using item during that time sees the
		/// new key.
		/// </summary>
		public async static Task<bool> FindAsync(this Code item, IOrm orm, Int32 codeTypeId, Int32 codeId, bool mustBeFound, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			Int32 savedCodeTypeId, savedCodeId;
			item.GetKey(out savedCodeTypeId, out savedCodeId);
			item.SetKey(codeTypeId, codeId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			// Restored only on a miss; a hit leaves the new key in place.
			item.SetKey(savedCodeTypeId, savedCodeId);

			return false;
		}

		public static bool Select(this Code item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this Code item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// The orm receives item.RecordData together with the fixed string "Code" and the field
		/// list converted to ints; mustBeFound is passed through untouched.
		/// </summary>
		public static bool Select(this Code item, IOrm orm, bool mustBeFound, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Code", fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this Code item, IOrm orm, bool mustBeFound, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Code", fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static void AddNew(this Code item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this Code item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Sends the record's data and the optional field list to the orm; nothing is returned to
		/// the caller.
		/// </summary>
		public static void AddNew(this Code item, IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// Awaits the orm insert, so the returned Task completes when the insert does.
		/// </summary>
		public async static Task AddNewAsync(this Code item, IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static bool Update(this Code item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this Code item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// The bool comes straight from orm.Update; this method adds no checks of its own.
		/// </summary>
		public static bool Update(this Code item, IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this Code item, IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this Code item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this Code item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Leaves the choice between insert and update to the orm and passes its bool back
		/// unchanged.
		/// </summary>
		public static bool InsertOrUpdate(this Code item, IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this Code item, IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static bool Delete(this Code item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this Code item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading a record first: a new Code is given the two key values
		/// and handed to the instance Delete.
		/// </summary>
		public static bool Delete(IOrm orm, Int32 codeTypeId, Int32 codeId, bool mustSucceed)
		{
			var item = new Code();
			item.SetKey(codeTypeId, codeId);
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Same as the sync form; the item is built before the call, and the orm's task is returned
		/// without being awaited.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, Int32 codeTypeId, Int32 codeId, bool mustSucceed)
		{
			var item = new Code();
			item.SetKey(codeTypeId, codeId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// These two values form the key that Find and the static Delete set, and SetKey and GetKey
		/// are the only members of this class that touch them directly.
		/// </summary>
		public static void SetKey(this Code item, Int32 codeTypeId, Int32 codeId)
		{
			item.CodeTypeId = codeTypeId;
			item.CodeId = codeId;
		}

		public static void GetKey(this Code item, out Int32 codeTypeId, out Int32 codeId)
		{
			codeTypeId = item.CodeTypeId;
			codeId = item.CodeId;
		}

		/// <summary>
		/// With the optional arguments left out, null field lists, a null condition and a
		/// topLimitCount of -1 are forwarded as given, and distinct is fixed to false.
		/// </summary>
		public static Code[] FindAll(IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<CodeFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike FindAll, this async shorthand has no default values, so every argument must be
		/// supplied.
		/// </summary>
		public static Task<Code[]> FindAllAsync(IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<CodeFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows described by CodeMetadata.Invariant, passing sqlCondition as a string and
		/// both field lists as ints, then wraps each returned RecordData in a Code through
		/// Code.Create.
		/// </summary>
		public static Code[] FindAll(IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<CodeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return orm
				.ReadAll(
					CodeMetadata.Invariant,
					fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt),
					sqlCondition,
					orderByFieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt),
					topLimitCount,
					distinct
				)
				.ConvertAll<RecordData, Code>(Code.Create);
		}

		/// <summary>
		/// The parentheses make the await finish before ConvertAll runs on the rows.
		/// </summary>
		public async static Task<Code[]> FindAllAsync(IOrm orm, IEnumerable<CodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<CodeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return (await orm
				.ReadAllAsync(
					CodeMetadata.Invariant,
					fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt),
					sqlCondition,
					orderByFieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt),
					topLimitCount,
					distinct
				)
			)
			.ConvertAll<RecordData, Code>(Code.Create);
		}

		public static int InsertAll(IOrm orm, IList<Code> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Code> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each Code is reduced to its RecordData with GetRecordData before the list goes to the
		/// orm; the int returned is whatever count orm.InsertAll gives back.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Code> items, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll<Code, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<Code> items, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll<Code, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<Code> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Code> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Uses the same mapping as InsertAll; the returned int comes from orm.UpdateAll.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<Code> items, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll<Code, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<Code> items, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll<Code, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<Code> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Code> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Uses the same mapping as InsertAll; the returned int comes from orm.InsertOrUpdateAll.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<Code> items, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll<Code, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Code> items, IEnumerable<CodeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll<Code, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<CodeFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// Unlike the other bulk calls, DeleteAll takes no field list.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<Code> items)
		{
			return orm.DeleteAll(items.ConvertAll<Code, RecordData>(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<Code> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll<Code, RecordData>(GetRecordData));
		}

		/// <summary>
		/// Method group used for every field-list conversion; it turns a CodeFieldIndex into its
		/// numeric value, so a member whose value is 3 becomes 3.
		/// </summary>
		private static int CastFieldIndexToInt(CodeFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method group used by the bulk calls so that each item's data, rather than the item
		/// itself, reaches the orm.
		/// </summary>
		private static RecordData GetRecordData(Code item)
		{
			return item.RecordData;
		}
	}
}
