/*
 * Extension and static methods that move EventCricket records to and from an IOrm. Each
 * single-item call unwraps the item to its RecordData, turns any EventCricketFieldIndex list into
 * Int32 column numbers with CastFieldIndexToInt, and hands both to the matching IOrm method,
 * returning its result unchanged. The list calls map every item with GetRecordData, and FindAll
 * wraps each returned RecordData with EventCricket.Create. Overloads without a field list pass
 * null for it into the fuller overload, and every operation has a synchronous and a Task-returning
 * twin that follow the same path. Find and the key-based Delete write a key into the record
 * through SetKey before calling on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

#pragma warning disable IDE0060 // Remove unused parameter

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Holds no fields; every method works only on its arguments, so all state lives in the items'
	/// RecordData and in the IOrm passed in.
	/// </summary>
	public static class EventCricketOrm
	{
		#region Standard extension methods

		#region FindXxx methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Find(this EventCricket item, IOrm orm, EventCricketType eventType, Int32 eventId, Boolean mustBeFound)
    	{
    		// Passes a null field list to the six-argument overload; what a null list selects is
    		// left to NullableConvertAll and the IOrm.
    		return Find(item, orm, eventType, eventId, mustBeFound, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> FindAsync(this EventCricket item, IOrm orm, EventCricketType eventType, Int32 eventId, Boolean mustBeFound)
    	{
    		return FindAsync(item, orm, eventType, eventId, mustBeFound, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Find(this EventCricket item, IOrm orm, EventCricketType eventType, Int32 eventId, Boolean mustBeFound, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
			// Remembers the current key so it can be put back when no row matches; reading
			// EventType here throws ArgumentOutOfRangeException if the stored type code is not one
			// EventTypeFromString knows, before any query runs.
			EventCricketType savedEventType;
			Int32 savedEventId;
			GetKey(item, out savedEventType, out savedEventId);
    		// Select locates the row by the key held in the record, so the requested key must be
    		// written first; SetKey throws for an EventCricketType value that EventTypeToString
    		// does not list.
    		SetKey(item, eventType, eventId);
			// On a true result the item keeps the requested key.
			if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
			// On a false result the old key is restored, so a lookup that finds nothing leaves the
			// key as it was; an exception from Select skips this line and leaves the requested key
			// in place. Example: an item keyed (Bowler, 3) asked for (Striker, 12) with no such
			// row returns false and is keyed (Bowler, 3) again.
			SetKey(item, savedEventType, savedEventId);
			return false;
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static async Task<Boolean> FindAsync(this EventCricket item, IOrm orm, EventCricketType eventType, Int32 eventId, Boolean mustBeFound, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
			// Same save, set and restore sequence as Find; the restore runs only after the awaited
			// select completes with false.
			EventCricketType savedEventType;
			Int32 savedEventId;
			GetKey(item, out savedEventType, out savedEventId);
    		SetKey(item, eventType, eventId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
			SetKey(item, savedEventType, savedEventId);
			return false;
    	}

		#endregion

		#region Select methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Select(this EventCricket item, IOrm orm, Boolean mustBeFound)
    	{
    		return Select(item, orm, mustBeFound, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> SelectAsync(this EventCricket item, IOrm orm, Boolean mustBeFound)
    	{
    		return SelectAsync(item, orm, mustBeFound, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Select(this EventCricket item, IOrm orm, Boolean mustBeFound, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
    		// The name "EventCricket" goes to the IOrm along with the record; Select and
    		// SelectAsync are the only calls in this class that pass such a name. mustBeFound is
    		// passed straight through, so what happens on a missing row is decided by the IOrm.
    		return orm.Select(item.RecordData, mustBeFound, "EventCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> SelectAsync(this EventCricket item, IOrm orm, Boolean mustBeFound, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
    		return orm.SelectAsync(item.RecordData, mustBeFound, "EventCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		#endregion

		#region AddNew methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static void AddNew(this EventCricket item, IOrm orm)
    	{
    		AddNew(item, orm, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task AddNewAsync(this EventCricket item, IOrm orm)
    	{
    		return AddNewAsync(item, orm, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static void AddNew(this EventCricket item, IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
			// The record is handed over as it stands; no key or field check happens here.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static async Task AddNewAsync(this EventCricket item, IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		#endregion

		#region Update methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Update(this EventCricket item, IOrm orm)
    	{
    		return Update(item, orm, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> UpdateAsync(this EventCricket item, IOrm orm)
    	{
    		return UpdateAsync(item, orm, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Update(this EventCricket item, IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
    		// The Boolean result comes straight from the IOrm's Update and is returned as is.
    		return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> UpdateAsync(this EventCricket item, IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
    		return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		#endregion

		#region InsertOrUpdate methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean InsertOrUpdate(this EventCricket item, IOrm orm)
    	{
    		return InsertOrUpdate(item, orm, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> InsertOrUpdateAsync(this EventCricket item, IOrm orm)
    	{
    		return InsertOrUpdateAsync(item, orm, default(IEnumerable<EventCricketFieldIndex>));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean InsertOrUpdate(this EventCricket item, IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
    		return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> InsertOrUpdateAsync(this EventCricket item, IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes)
    	{
    		return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    	}

		#endregion

		#region Delete methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Delete(this EventCricket item, IOrm orm, Boolean mustSucceed)
    	{
    		// Works from whatever key and fields the record holds at the time of the call;
    		// mustSucceed is passed through unchanged.
    		return orm.Delete(item.RecordData, mustSucceed);
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> DeleteAsync(this EventCricket item, IOrm orm, Boolean mustSucceed)
    	{
    		return orm.DeleteAsync(item.RecordData, mustSucceed);
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Boolean Delete(IOrm orm, EventCricketType eventType, Int32 eventId, Boolean mustSucceed)
    	{
    		// A new record is built just to carry the key, so no other field of it is set here.
    		// Example: Delete(orm, EventCricketType.Out, 4, true) sends a record whose type code
    		// is "O" and whose id is 4.
    		var item = new EventCricket();
    		SetKey(item, eventType, eventId);
    		return Delete(item, orm, mustSucceed);
    	}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
    	public static Task<Boolean> DeleteAsync(IOrm orm, EventCricketType eventType, Int32 eventId, Boolean mustSucceed)
    	{
    		// The record is built and keyed synchronously; only the delete itself is left to the
    		// returned task.
    		var item = new EventCricket();
    		SetKey(item, eventType, eventId);
    		return DeleteAsync(item, orm, mustSucceed);
    	}

		#endregion

		#region Key methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static void SetKey(this EventCricket item, EventCricketType eventType, Int32 eventId)
		{
			// The type is stored as its one-character code via EventTypeToString, so a value it
			// does not list throws before EventId is written, leaving both fields unchanged.
			item.EventType = eventType;
			item.EventId = eventId;
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static void GetKey(this EventCricket item, out EventCricketType eventType, out Int32 eventId)
		{
			// Reads back the decoded type, so the stored code goes through EventTypeFromString: a
			// blank or empty code comes back as None.
			eventType = item.EventType;
			eventId = item.EventId;
		}

		#endregion

		#region FindAll methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static EventCricket[] FindAll(IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			// Fills in distinct as false; the optional parameters supply null for the field,
			// condition and order lists and -1 for topLimitCount, all passed on unchanged.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<EventCricket[]> FindAllAsync(IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			// Unlike the synchronous overload, this one has no default values, so every argument
			// must be given.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static EventCricket[] FindAll(IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			// The selected-field list and the order-by list are converted to column numbers the
			// same way, and sqlCondition is passed on unchanged. Each returned RecordData is
			// wrapped with EventCricket.Create, whose constructor checks it against
			// EventCricketMetadata.Invariant via Utilities.ValidateRecordData.
			return orm.ReadAll(EventCricketMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(EventCricket.Create);
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static async Task<EventCricket[]> FindAllAsync(IOrm orm, IEnumerable<EventCricketFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			// The awaited ReadAllAsync must complete before ConvertAll runs, hence the parentheses
			// around the await.
			return (await orm.ReadAllAsync(EventCricketMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(EventCricket.Create);
		}

		#endregion

		#region InsertAll methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<EventCricket> items)
		{
			return InsertAll(orm, items, default(IEnumerable<EventCricketFieldIndex>));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> InsertAllAsync(IOrm orm, IList<EventCricket> items)
		{
			return InsertAllAsync(orm, items, default(IEnumerable<EventCricketFieldIndex>));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<EventCricket> items, IEnumerable<EventCricketFieldIndex> fieldIndexes)
		{
			// Every item is unwrapped with GetRecordData, so the IOrm receives plain records in
			// list order; the Int32 result is the IOrm's, returned unchanged.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> InsertAllAsync(IOrm orm, IList<EventCricket> items, IEnumerable<EventCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		#endregion

		#region UpdateAll methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 UpdateAll(IOrm orm, IList<EventCricket> items)
		{
			return UpdateAll(orm, items, default(IEnumerable<EventCricketFieldIndex>));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<EventCricket> items)
		{
			return UpdateAllAsync(orm, items, default(IEnumerable<EventCricketFieldIndex>));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 UpdateAll(IOrm orm, IList<EventCricket> items, IEnumerable<EventCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<EventCricket> items, IEnumerable<EventCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		#endregion

		#region InsertOrUpdateAll methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 InsertOrUpdateAll(IOrm orm, IList<EventCricket> items)
		{
			return InsertOrUpdateAll(orm, items, default(IEnumerable<EventCricketFieldIndex>));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<EventCricket> items)
		{
			return InsertOrUpdateAllAsync(orm, items, default(IEnumerable<EventCricketFieldIndex>));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 InsertOrUpdateAll(IOrm orm, IList<EventCricket> items, IEnumerable<EventCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<EventCricket> items, IEnumerable<EventCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		#endregion

		#region DeleteAll methods

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<EventCricket> items)
		{
			// DeleteAll takes no field list, matching the single-item Delete, which works from the
			// record alone.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// <see cref="DalneTor.Metadata.EventCricketMetadata"/>
		/// </summary>
		public static Task<Int32> DeleteAllAsync(IOrm orm, IList<EventCricket> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		#endregion

		#endregion

		#region Helper methods

		/// <summary>
		/// Method group used with NullableConvertAll to turn each typed field index into the Int32
		/// its enum value carries, the form the IOrm calls take.
		/// </summary>
		private static Int32 CastFieldIndexToInt(EventCricketFieldIndex index)
		{
			return (Int32)index;
		}

		/// <summary>
		/// Method group used with ConvertAll to map an EventCricket list to the RecordData list the
		/// IOrm batch calls take, handing over each item's own record reference.
		/// </summary>
		private static RecordData GetRecordData(EventCricket item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
