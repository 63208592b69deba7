/*
 * Extension and static helpers move Official2RepLevel rows between objects and an IOrm,
 * identifying a row by its official id and rep level id. The single-item helpers hand the item's
 * RecordData to IOrm. The *All helpers first map a list of items to their RecordData through
 * GetRecordData. Field lists are turned from Official2RepLevelFieldIndex into ints by
 * CastFieldIndexToInt before reaching IOrm, and every overload that omits the field list passes
 * null for it. Each ORM operation has an async twin taking the same arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	static public class Official2RepLevelOrm
	{
		static public bool Find(this Official2RepLevel item, IOrm orm, int officialId, int repLevelId, bool mustBeFound)
		{
			return Find(item, orm, officialId, repLevelId, mustBeFound, null);
		}

		static public Task<bool> FindAsync(this Official2RepLevel item, IOrm orm, int officialId, int repLevelId, bool mustBeFound)
		{
			return FindAsync(item, orm, officialId, repLevelId, mustBeFound, null);
		}

		/// <summary>
		/// Writes the requested key into item and selects by it. On true, item holds the found row;
		/// on false, the previous key is written back. Example: an item keyed (3, 1) that calls
		/// Find(orm, 7, 2, false) with no match ends keyed (3, 1) again. If Select throws instead
		/// of returning false, the restore step never runs and the requested key stays on item.
		/// </summary>
		static public bool Find(this Official2RepLevel item, IOrm orm, int officialId, int repLevelId, bool mustBeFound, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			int savedOfficialId, savedRepLevelId;
			// The current key must be read before SetKey overwrites it in place.
			GetKey(item, out savedOfficialId, out savedRepLevelId);
			SetKey(item, officialId, repLevelId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;

			// Restore the key if not found.
			SetKey(item, savedOfficialId, savedRepLevelId);
			return false;
		}

		/// <summary>
		/// Works as Find, but the key is put back only after the awaited select yields false.
		/// </summary>
		static public async Task<bool> FindAsync(this Official2RepLevel item, IOrm orm, int officialId, int repLevelId, bool mustBeFound, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			int savedOfficialId, savedRepLevelId;
			GetKey(item, out savedOfficialId, out savedRepLevelId);
			SetKey(item, officialId, repLevelId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			// Restore the key if not found.
			SetKey(item, savedOfficialId, savedRepLevelId);
			return false;
		}

		static public bool Select(this Official2RepLevel item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		static public Task<bool> SelectAsync(this Official2RepLevel item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Selects by whatever key item already carries. The name string "Official2RepLevel" and
		/// mustBeFound go to IOrm unchanged.
		/// </summary>
		static public bool Select(this Official2RepLevel item, IOrm orm, bool mustBeFound, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Official2RepLevel",
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Returns the IOrm task without awaiting it. Because the field list is converted while
		/// arguments are evaluated, an exception there is thrown directly to the caller rather than
		/// through the task.
		/// </summary>
		static public Task<bool> SelectAsync(this Official2RepLevel item, IOrm orm, bool mustBeFound, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Official2RepLevel",
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public void AddNew(this Official2RepLevel item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		static public Task AddNewAsync(this Official2RepLevel item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Passes the item's whole RecordData to IOrm along with the converted field list, if any.
		/// </summary>
		static public void AddNew(this Official2RepLevel item, IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public async Task AddNewAsync(this Official2RepLevel item, IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public bool Update(this Official2RepLevel item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		static public Task<bool> UpdateAsync(this Official2RepLevel item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// The bool from IOrm is returned as is.
		/// </summary>
		static public bool Update(this Official2RepLevel item, IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public Task<bool> UpdateAsync(this Official2RepLevel item, IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public bool InsertOrUpdate(this Official2RepLevel item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		static public Task<bool> InsertOrUpdateAsync(this Official2RepLevel item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		static public bool InsertOrUpdate(this Official2RepLevel item, IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public Task<bool> InsertOrUpdateAsync(this Official2RepLevel item, IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes using the item's RecordData; mustSucceed is forwarded unchanged.
		/// </summary>
		static public bool Delete(this Official2RepLevel item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

        static public Task<bool> DeleteAsync(this Official2RepLevel item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a fresh Official2RepLevel carrying only the given key, so a row can be deleted
		/// without first loading it.
		/// </summary>
		static public bool Delete(IOrm orm, int officialId, int repLevelId, bool mustSucceed)
		{
			var item = new Official2RepLevel();
			SetKey(item, officialId, repLevelId);
			return Delete(item, orm, mustSucceed);
		}

        static public Task<bool> DeleteAsync(IOrm orm, int officialId, int repLevelId, bool mustSucceed)
		{
			var item = new Official2RepLevel();
			SetKey(item, officialId, repLevelId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// SetKey and GetKey touch only OfficialId and RepLevelId, the two ids that Find and the
		/// static Delete rely on.
		/// </summary>
		static public void SetKey(this Official2RepLevel item, int officialId, int repLevelId)
		{
			item.OfficialId = officialId;
			item.RepLevelId = repLevelId;
		}

		public static void GetKey(this Official2RepLevel item, out int officialId, out int repLevelId)
		{
			officialId = item.OfficialId;
			repLevelId = item.RepLevelId;
		}

		/// <summary>
		/// The short overload passes false for distinct.
		/// </summary>
		static public Official2RepLevel[] FindAll(IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Official2RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		static public Task<Official2RepLevel[]> FindAllAsync(IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Official2RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows through the table's invariant metadata, then wraps each returned RecordData
		/// with Official2RepLevel.Create. sqlCondition, the ordering fields, topLimitCount and
		/// distinct go straight to IOrm.ReadAll.
		/// </summary>
		static public Official2RepLevel[] FindAll(IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Official2RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(
				orm.ReadAll(Official2RepLevelMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
				sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				Official2RepLevel.Create);
		}

		/// <summary>
		/// The ReadAllAsync result is awaited before it is converted to items.
		/// </summary>
		static public async Task<Official2RepLevel[]> FindAllAsync(IOrm orm, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Official2RepLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(
			await orm.ReadAllAsync(Official2RepLevelMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
				sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				Official2RepLevel.Create);
		}

		static public int InsertAll(IOrm orm, IList<Official2RepLevel> items)
		{
			return InsertAll(orm, items, null);
		}

		static public Task<int> InsertAllAsync(IOrm orm, IList<Official2RepLevel> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item contributes its RecordData through GetRecordData, and the int from
		/// IOrm.InsertAll is returned unchanged. UpdateAll, InsertOrUpdateAll and DeleteAll map
		/// items the same way.
		/// </summary>
		static public int InsertAll(IOrm orm, IList<Official2RepLevel> items, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public Task<int> InsertAllAsync(IOrm orm, IList<Official2RepLevel> items, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public int UpdateAll(IOrm orm, IList<Official2RepLevel> items)
		{
			return UpdateAll(orm, items, null);
		}

		static public Task<int> UpdateAllAsync(IOrm orm, IList<Official2RepLevel> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		static public int UpdateAll(IOrm orm, IList<Official2RepLevel> items, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public Task<int> UpdateAllAsync(IOrm orm, IList<Official2RepLevel> items, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public int InsertOrUpdateAll(IOrm orm, IList<Official2RepLevel> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		static public Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Official2RepLevel> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		static public int InsertOrUpdateAll(IOrm orm, IList<Official2RepLevel> items, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		static public Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Official2RepLevel> items, IEnumerable<Official2RepLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// DeleteAll takes no field list; only the mapped records are passed to IOrm.
		/// </summary>
		static public int DeleteAll(IOrm orm, IList<Official2RepLevel> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		static public Task<int> DeleteAllAsync(IOrm orm, IList<Official2RepLevel> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

        /// <summary>
        /// IOrm receives fields as int values of Official2RepLevelFieldIndex, the same cast that
        /// Official2RepLevelMetadata uses when it declares foreign keys.
        /// </summary>
        static private int CastFieldIndexToInt(Official2RepLevelFieldIndex index)
		{
			return (int) index;
		}

		static private RecordData GetRecordData(Official2RepLevel item)
		{
			return item.RecordData;
		}
	}
}
