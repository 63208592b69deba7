/*
 * Extension and static helpers that move ConversationThreadComment records to and from storage
 * through an IOrm. Single-item methods hand the ORM the item's RecordData, and FindAll reads rows
 * by ConversationThreadCommentMetadata.Invariant and wraps each one. Each operation comes as a
 * sync and an async pair, and most have a short overload that forwards null as the field list to
 * the full one. Every typed field-index list goes through CastFieldIndexToInt before the ORM sees
 * it. Find is built on SetKey, GetKey and Select, and the batch methods turn item lists into
 * RecordData lists with GetRecordData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenlaNor.AMS.Metadata;
using DalneTor;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Holds no fields; every method works only on its arguments and the IOrm it is given.
	/// </summary>
	public static class ConversationThreadCommentOrm
	{
		#region Find
		/// <summary>
		/// Shortcut for the full Find with a null field list; mustBeFound defaults to false here
		/// but has no default in FindAsync.
		/// </summary>
		public static bool Find(
			this ConversationThreadComment item, IOrm orm, int id, bool mustBeFound = false)
		{
			return item.Find(orm, id, mustBeFound, null);
		}

		/// <summary>
		/// Async shortcut; callers must pass mustBeFound explicitly, unlike the sync Find.
		/// </summary>
		public static Task<bool> FindAsync(
			this ConversationThreadComment item, IOrm orm, int id, bool mustBeFound)
		{
			return item.FindAsync(orm, id, mustBeFound, null);
		}

		/// <summary>
		/// Switches item's key to id for the duration of Select. On success the item keeps the new
		/// key; on a miss the previous key is put back, so the caller's key survives a failed
		/// lookup. Example: item.Id is 5 and Find(orm, 12, ...) sets Id to 12; if Select returns
		/// false, Id goes back to 5 and false is returned. Only the key is restored, and an
		/// exception from Select skips the restore, leaving Id at 12.
		/// </summary>
		public static bool Find(
			this ConversationThreadComment item, IOrm orm, int id, bool mustBeFound,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			// The old key has to be read before SetKey overwrites it, or a failed lookup could not
			// be undone.
			int savedId;
			item.GetKey(out savedId);

			item.SetKey(id);

			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedId);
			return false;
		}

		/// <summary>
		/// Async twin of Find with the same save, switch and restore of the key, here around an
		/// awaited SelectAsync.
		/// </summary>
		public static async Task<bool> FindAsync(
			this ConversationThreadComment item, IOrm orm, int id, bool mustBeFound,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			int savedId;
			item.GetKey(out savedId);

			item.SetKey(id);

			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedId);
			return false;
		}
		#endregion

		#region Select
		/// <summary>
		/// Forwards a null field list to the full Select.
		/// </summary>
		public static bool Select(
			this ConversationThreadComment item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(
			this ConversationThreadComment item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Looks up the row matching item's current key, so SetKey must come first. The table name
		/// is fixed as "ConversationThreadComment", and the typed field list becomes int indexes.
		/// The bool result and what mustBeFound does on a miss come from IOrm.Select.
		/// </summary>
		public static bool Select(
			this ConversationThreadComment item, IOrm orm, bool mustBeFound,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return
				orm.Select(item.RecordData, mustBeFound, "ConversationThreadComment",
					fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// Returns the ORM task directly instead of awaiting it, so the result and any exception
		/// arrive through that task.
		/// </summary>
		public static Task<bool> SelectAsync(
			this ConversationThreadComment item, IOrm orm, bool mustBeFound,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return
				orm.SelectAsync(item.RecordData, mustBeFound, "ConversationThreadComment",
					fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region Insert
		/// <summary>
		/// Forwards a null field list to the full AddNew.
		/// </summary>
		public static void AddNew(this ConversationThreadComment item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this ConversationThreadComment item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Hands item's RecordData to IOrm.Insert; unlike Update and Delete it gives the caller no
		/// result.
		/// </summary>
		public static void AddNew(
			this ConversationThreadComment item, IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData,
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(
			this ConversationThreadComment item, IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData,
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region Update
		/// <summary>
		/// Forwards a null field list to the full Update.
		/// </summary>
		public static bool Update(this ConversationThreadComment item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this ConversationThreadComment item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Writes item's RecordData back through IOrm.Update and returns its bool as is.
		/// </summary>
		public static bool Update(
			this ConversationThreadComment item, IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData,
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(
			this ConversationThreadComment item, IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData,
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region InsertOrUpdate
		/// <summary>
		/// Forwards a null field list to the full InsertOrUpdate.
		/// </summary>
		public static bool InsertOrUpdate(this ConversationThreadComment item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this ConversationThreadComment item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Leaves the choice between insert and update to IOrm.InsertOrUpdate and returns its bool.
		/// </summary>
		public static bool InsertOrUpdate(
			this ConversationThreadComment item, IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData,
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(
			this ConversationThreadComment item, IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData,
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region Delete
		/// <summary>
		/// Deletes by the item's RecordData; mustSucceed goes straight to the ORM.
		/// </summary>
		public static bool Delete(this ConversationThreadComment item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(
			this ConversationThreadComment item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key alone: a fresh ConversationThreadComment gets only its Id set here before
		/// the instance Delete runs. Example: Delete(orm, 42, true) builds an item with Id 42 and
		/// passes its RecordData to IOrm.Delete.
		/// </summary>
		public static bool Delete(IOrm orm, int id, bool mustSucceed)
		{
			var item = new ConversationThreadComment();
			item.SetKey(id);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int id, bool mustSucceed)
		{
			var item = new ConversationThreadComment();
			item.SetKey(id);
			return item.DeleteAsync(orm, mustSucceed);
		}
		#endregion

		#region SetKey
		/// <summary>
		/// The only place in these helpers that writes the key; Find and both static Delete methods
		/// go through it, so a change to the key field belongs here and in GetKey.
		/// </summary>
		public static void SetKey(this ConversationThreadComment item, int id)
		{
			item.Id = id;
		}
		#endregion

		#region GetKey
		/// <summary>
		/// Returns the key through an out parameter, matching the shape SetKey takes.
		/// </summary>
		public static void GetKey(this ConversationThreadComment item, out int id)
		{
			id = item.Id;
		}
		#endregion

		#region FindAll
		/// <summary>
		/// Every parameter is optional here: both field lists stay null unless given, topLimitCount
		/// defaults to -1, and distinct is fixed at false.
		/// </summary>
		public static ConversationThreadComment[] FindAll(
			IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes = null,
			string sqlCondition = null, IEnumerable<ConversationThreadCommentFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1)
		{
			return FindAll(orm,
				fieldIndexes, sqlCondition, orderByFieldIndexes,
				topLimitCount, false);
		}

		/// <summary>
		/// Unlike FindAll, this overload declares no defaults, so callers must pass every argument.
		/// </summary>
		public static Task<ConversationThreadComment[]> FindAllAsync(
			IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<ConversationThreadCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount)
		{
			return FindAllAsync(orm,
				fieldIndexes, sqlCondition, orderByFieldIndexes,
				topLimitCount, false);
		}

		/// <summary>
		/// Reads many rows described by ConversationThreadCommentMetadata.Invariant and wraps each
		/// returned record with ConversationThreadComment.Create. The column list and the order-by
		/// list go through the same int conversion, while sqlCondition reaches the ORM exactly as
		/// given.
		/// </summary>
		public static ConversationThreadComment[] FindAll(
			IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<ConversationThreadCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount, bool distinct)
		{
			return
				orm.ReadAll(ConversationThreadCommentMetadata.Invariant,
					fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt),
					sqlCondition,
					orderByFieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt),
					topLimitCount, distinct).ConvertAll(ConversationThreadComment.Create);
		}

		/// <summary>
		/// ReadAllAsync has to be awaited before ConvertAll, since the conversion needs the
		/// finished records, not the task.
		/// </summary>
		public static async Task<ConversationThreadComment[]> FindAllAsync(
			IOrm orm,
			IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<ConversationThreadCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount, bool distinct)
				{
					return (await
						orm.ReadAllAsync(ConversationThreadCommentMetadata.Invariant,
							fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt),
							sqlCondition,
							orderByFieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt),
							topLimitCount, distinct)).ConvertAll(ConversationThreadComment.Create);
				}
		#endregion

		#region InsertAll
		/// <summary>
		/// Projects items to their RecordData in list order and passes null as the field list; the
		/// returned int comes from IOrm.InsertAll.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), null);
		}

		/// <summary>
		/// Same as the short InsertAll, but with the typed field list converted to ints for the
		/// ORM.
		/// </summary>
		public static int InsertAll(
			IOrm orm, IList<ConversationThreadComment> items, IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(
			IOrm orm, IList<ConversationThreadComment> items, IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region UpdateAll
		/// <summary>
		/// Same projection as InsertAll, handed to IOrm.UpdateAll with a null field list.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), null);
		}

		public static int UpdateAll(
			IOrm orm, IList<ConversationThreadComment> items, IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(
			IOrm orm, IList<ConversationThreadComment> items, IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region InsertOrUpdateAll
		/// <summary>
		/// Same projection, handed to IOrm.InsertOrUpdateAll with a null field list.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), null);
		}

		public static int InsertOrUpdateAll(
			IOrm orm, IList<ConversationThreadComment> items, IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(
			IOrm orm, IList<ConversationThreadComment> items, IEnumerable<ConversationThreadCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll<ConversationThreadCommentFieldIndex, int>(CastFieldIndexToInt));
		}
		#endregion

		#region DeleteAll
		/// <summary>
		/// Has no field-list overload, since IOrm.DeleteAll is given only the records.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<ConversationThreadComment> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Adapter for NullableConvertAll: each enum member becomes its underlying int, the index
		/// type the ORM methods take.
		/// </summary>
		static int CastFieldIndexToInt(ConversationThreadCommentFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method group ConvertAll uses to pull each item's RecordData for the batch calls.
		/// </summary>
		static RecordData GetRecordData(ConversationThreadComment item)
		{
			return item.RecordData;
		}
		#endregion
	}
}
