/*
 * Gives FielderLocationsCricket records typed load, insert, update, upsert and delete operations
 * by forwarding each call to an IOrm, in matching synchronous and Task-returning forms. Typed
 * field lists are turned into ints through CastFieldIndexToInt before they reach the ORM, and the
 * item's RecordData is what the ORM receives. The shorter overloads pass null for the field list
 * and delegate to the fuller one. Key handling goes through SetKey and GetKey on BowlerId,
 * StrikerId and SeqNo, and Find uses them to try another key and put the old one back on a miss.
 * Batch methods convert a list of items to their RecordData before making one ORM call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class FielderLocationsCricketOrm
	{
		
		/// <summary>
		/// Overload without a field list; it passes null for fieldIndexes to the full version
		/// below.
		/// </summary>
		public static bool Find(this FielderLocationsCricket item, IOrm orm, int bowlerId, int strikerId, short seqNo, bool mustBeFound)
		{
            return item.Find(orm, bowlerId, strikerId, seqNo, mustBeFound, null);
		}
		public static Task<bool> FindAsync(this FielderLocationsCricket item, IOrm orm, int bowlerId, int strikerId, short seqNo, bool mustBeFound)
		{
            return item.FindAsync(orm, bowlerId, strikerId, seqNo, mustBeFound, null);
		}
		
		/// <summary>
		/// Puts the requested key onto the item before Select, because Select is given only
		/// item.RecordData and the flags. For example, an item holding (5, 7, 1) asked to Find (9,
		/// 7, 2) keeps (9, 7, 2) when Select returns true. When Select returns false, the saved (5,
		/// 7, 1) is written back and false is returned. Only the three key values are saved and put
		/// back.
		/// </summary>
		public static bool Find(this FielderLocationsCricket item, IOrm orm, int bowlerId, int strikerId, short seqNo, bool mustBeFound, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            int savedBowlerId; int savedStrikerId; short savedSeqNo;
            item.GetKey(out savedBowlerId, out savedStrikerId, out savedSeqNo);
            item.SetKey(bowlerId, strikerId, seqNo);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedBowlerId, savedStrikerId, savedSeqNo);
            return false;
        }
		/// <summary>
		/// Same steps as Find, with the old key written back only after the awaited SelectAsync
		/// completes, so the item carries the requested key while the query runs.
		/// </summary>
		public static async Task<bool> FindAsync(this FielderLocationsCricket item, IOrm orm, int bowlerId, int strikerId, short seqNo, bool mustBeFound, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            int savedBowlerId; int savedStrikerId; short savedSeqNo;
            item.GetKey(out savedBowlerId, out savedStrikerId, out savedSeqNo);
            item.SetKey(bowlerId, strikerId, seqNo);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedBowlerId, savedStrikerId, savedSeqNo);
            return false;
        }
		
		public static bool Select(this FielderLocationsCricket item, IOrm orm, bool mustBeFound)
		{
            return item.Select(orm, mustBeFound, null);
		}
		public static Task<bool> SelectAsync(this FielderLocationsCricket item, IOrm orm, bool mustBeFound)
		{
            return item.SelectAsync(orm, mustBeFound, null);
		}
		
		/// <summary>
		/// Reads into the item's RecordData using whatever key is already on it. The literal
		/// FielderLocationsCricket goes to the ORM alongside the data, and fieldIndexes is
		/// converted to ints first.
		/// </summary>
		public static bool Select(this FielderLocationsCricket item, IOrm orm, bool mustBeFound, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.Select(item.RecordData, mustBeFound, "FielderLocationsCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> SelectAsync(this FielderLocationsCricket item, IOrm orm, bool mustBeFound, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.SelectAsync(item.RecordData, mustBeFound, "FielderLocationsCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static void AddNew(this FielderLocationsCricket item, IOrm orm)
		{
            item.AddNew(orm, null);
		}
		public static Task AddNewAsync(this FielderLocationsCricket item, IOrm orm)
		{
            return item.AddNewAsync(orm, null);
		}
		
		/// <summary>
		/// Sends the item's RecordData to orm.Insert. No result comes back to the caller, whereas
		/// Update and InsertOrUpdate return the ORM's bool.
		/// </summary>
		public static void AddNew(this FielderLocationsCricket item, IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static async Task AddNewAsync(this FielderLocationsCricket item, IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static bool Update(this FielderLocationsCricket item, IOrm orm)
		{
            return item.Update(orm, null);
		}
		public static Task<bool> UpdateAsync(this FielderLocationsCricket item, IOrm orm)
		{
            return item.UpdateAsync(orm, null);
		}
		
		/// <summary>
		/// Returns the ORM's bool result unchanged.
		/// </summary>
		public static bool Update(this FielderLocationsCricket item, IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this FielderLocationsCricket item, IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static bool InsertOrUpdate(this FielderLocationsCricket item, IOrm orm)
		{
            return item.InsertOrUpdate(orm, null);
		}
		public static Task<bool> InsertOrUpdateAsync(this FielderLocationsCricket item, IOrm orm)
		{
            return item.InsertOrUpdateAsync(orm, null);
		}
		
		public static bool InsertOrUpdate(this FielderLocationsCricket item, IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this FielderLocationsCricket item, IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		/// <summary>
		/// Deletes using the data already on the item. There is no field list, and mustSucceed goes
		/// straight to the ORM.
		/// </summary>
		public static bool Delete(this FielderLocationsCricket item, IOrm orm, bool mustSucceed)
		{
            return orm.Delete(item.RecordData, mustSucceed);
		}
		public static Task<bool> DeleteAsync(this FielderLocationsCricket item, IOrm orm, bool mustSucceed)
		{
            return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		
		/// <summary>
		/// Deletes by key without loading the record first. A new item gets only bowlerId,
		/// strikerId and seqNo through SetKey, and its other fields keep whatever the parameterless
		/// constructor gives them before the instance Delete runs.
		/// </summary>
		public static bool Delete(IOrm orm, int bowlerId, int strikerId, short seqNo, bool mustSucceed)
		{
            var item = new FielderLocationsCricket();
            item.SetKey(bowlerId, strikerId, seqNo);
            return item.Delete(orm, mustSucceed);
		}
		public static Task<bool> DeleteAsync(IOrm orm, int bowlerId, int strikerId, short seqNo, bool mustSucceed)
		{
            var item = new FielderLocationsCricket();
            item.SetKey(bowlerId, strikerId, seqNo);
            return item.DeleteAsync(orm, mustSucceed);
		}
		
		/// <summary>
		/// Writes the three key values: bowler, then striker, then sequence number. GetKey reads
		/// the same three back, and Find pairs the two to save and restore a key.
		/// </summary>
		public static void SetKey(this FielderLocationsCricket item, int bowlerId, int strikerId, short seqNo)
		{
            item.BowlerId = bowlerId;
            item.StrikerId = strikerId;
            item.SeqNo = seqNo;
		}
		public static void GetKey(this FielderLocationsCricket item, out int bowlerId, out int strikerId, out short seqNo)
		{
            bowlerId = item.BowlerId;
            strikerId = item.StrikerId;
            seqNo = item.SeqNo;
        }
		
		/// <summary>
		/// Only this overload has default arguments, so FindAll(orm) alone reads with no field
		/// list, condition or ordering, a top limit of -1 and distinct set to false. The async twin
		/// needs every argument.
		/// </summary>
		public static FielderLocationsCricket[] FindAll(IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<FielderLocationsCricketFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		public static Task<FielderLocationsCricket[]> FindAllAsync(IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FielderLocationsCricketFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		
		/// <summary>
		/// Both field lists are converted to ints before ReadAll, which receives the shared
		/// invariant metadata rather than an item. Each returned record is wrapped with
		/// FielderLocationsCricket.Create.
		/// </summary>
		public static FielderLocationsCricket[] FindAll(IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FielderLocationsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
            var records = orm.ReadAll(FielderLocationsCricketMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
            return records.ConvertAll(FielderLocationsCricket.Create);
		}
		public static async Task<FielderLocationsCricket[]> FindAllAsync(IOrm orm, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FielderLocationsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
            var records = await orm.ReadAllAsync(FielderLocationsCricketMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
            return records.ConvertAll(FielderLocationsCricket.Create);
		}
		
		public static int InsertAll(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return InsertAllAsync(orm, items, null);
		}
		
		/// <summary>
		/// Converts every item to its RecordData with GetRecordData and sends the whole list in one
		/// ORM call, returning the ORM's int.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<FielderLocationsCricket> items, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<FielderLocationsCricket> items, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static int UpdateAll(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return UpdateAllAsync(orm, items, null);
		}
		
		public static int UpdateAll(IOrm orm, IList<FielderLocationsCricket> items, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<FielderLocationsCricket> items, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		public static int InsertOrUpdateAll(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return InsertOrUpdateAllAsync(orm, items, null);
		}
		
		public static int InsertOrUpdateAll(IOrm orm, IList<FielderLocationsCricket> items, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<FielderLocationsCricket> items, IEnumerable<FielderLocationsCricketFieldIndex> fieldIndexes)
		{
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		
		/// <summary>
		/// Unlike the other batch methods, DeleteAll has no field-list overload; only the items'
		/// data goes to the ORM.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<FielderLocationsCricket> items)
		{
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}
		
		/// <summary>
		/// A named method so it can be passed as a method group to NullableConvertAll. It hands
		/// over the enum's underlying int value unchanged.
		/// </summary>
		private static int CastFieldIndexToInt(FielderLocationsCricketFieldIndex index)
		{
			return (int)index;
		}
		/// <summary>
		/// Method group for ConvertAll in the batch methods; it gives the ORM each item's
		/// RecordData.
		/// </summary>
		private static RecordData GetRecordData(FielderLocationsCricket item)
		{
			return item.RecordData;
		}
	}
}
