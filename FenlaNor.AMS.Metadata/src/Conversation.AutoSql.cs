/*
 * Persists Conversation records through an IOrm by handing over each item's RecordData. Field
 * selections are given as ConversationFieldIndex values and converted to plain Int32 field
 * numbers. The single-item extensions (Find, Select, AddNew, Update, InsertOrUpdate, Delete) act
 * on one instance. The static *All methods either reduce a list of items to RecordData or wrap ORM
 * results back with Conversation.Create. Each ORM operation has a synchronous and a Task-returning
 * form, and the shorter overloads forward to the full ones with defaults such as null field
 * indexes.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.Metadata
{
	public static class ConversationOrm
	{
		public static Boolean Find(this Conversation item, IOrm orm, Int32 id, Boolean mustBeFound)
		{
			return Find(item, orm, id, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<Boolean> FindAsync(this Conversation item, IOrm orm, Int32 id, Boolean mustBeFound)
		{
			return FindAsync(item, orm, id, mustBeFound, null);
		}

		/// <summary>
		/// Puts id into the item's key so Select reads that row. On true the item keeps the new Id
		/// and the loaded values; on false the previous Id is written back. If Select throws, the
		/// restore step is not reached and the item keeps id.
		/// </summary>
		public static Boolean Find(this Conversation item, IOrm orm, Int32 id, Boolean mustBeFound, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			// Captured before SetKey overwrites Id. For example, an item with Id 5 asked for id 9
			// that is not found ends with Id 5 again.
			Int32 savedId;
			item.GetKey(out savedId);
			item.SetKey(id);
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				item.SetKey(savedId);
				return false;
			}
		}

		/// <summary>
		/// Same swap-and-restore sequence as Find, but the restore happens only after the awaited
		/// select completes. Until then, anything reading the item's Id sees the requested id.
		/// </summary>
		public static async System.Threading.Tasks.Task<Boolean> FindAsync(this Conversation item, IOrm orm, Int32 id, Boolean mustBeFound, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			Int32 savedId;
			item.GetKey(out savedId);
			item.SetKey(id);

			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				item.SetKey(savedId);
				return false;
			}
		}

		public static Boolean Select(this Conversation item, IOrm orm, Boolean mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<Boolean> SelectAsync(this Conversation item, IOrm orm, Boolean mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Select does not change the key, so the caller must set Id first, with SetKey or the Id
		/// property. The ORM receives the record, mustBeFound, the literal name "Conversation" and
		/// the converted field numbers.
		/// </summary>
		public static Boolean Select(this Conversation item, IOrm orm, Boolean mustBeFound, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Conversation", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<Boolean> SelectAsync(this Conversation item, IOrm orm, Boolean mustBeFound, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Conversation", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this Conversation item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static System.Threading.Tasks.Task AddNewAsync(this Conversation item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// AddNew returns nothing, unlike Update and InsertOrUpdate, which hand back the ORM's
		/// Boolean.
		/// </summary>
		public static void AddNew(this Conversation item, IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async System.Threading.Tasks.Task AddNewAsync(this Conversation item, IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean Update(this Conversation item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static System.Threading.Tasks.Task<Boolean> UpdateAsync(this Conversation item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static Boolean Update(this Conversation item, IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<Boolean> UpdateAsync(this Conversation item, IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean InsertOrUpdate(this Conversation item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static System.Threading.Tasks.Task<Boolean> InsertOrUpdateAsync(this Conversation item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static Boolean InsertOrUpdate(this Conversation item, IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<Boolean> InsertOrUpdateAsync(this Conversation item, IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Delete takes no field indexes; mustSucceed goes to the ORM and its Boolean comes
		/// straight back.
		/// </summary>
		public static Boolean Delete(this Conversation item, IOrm orm, Boolean mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static System.Threading.Tasks.Task<Boolean> DeleteAsync(this Conversation item, IOrm orm, Boolean mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading the row first: a new Conversation gets only its Id set,
		/// and every other field keeps the new record's initial values.
		/// </summary>
		public static Boolean Delete(IOrm orm, Int32 id, Boolean mustSucceed)
		{
			Conversation item = new Conversation();
			item.SetKey(id);
			return item.Delete(orm, mustSucceed);
		}

		public static System.Threading.Tasks.Task<Boolean> DeleteAsync(IOrm orm, Int32 id, Boolean mustSucceed)
		{
			Conversation item = new Conversation();
			item.SetKey(id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// SetKey and GetKey map the key to the Id field; Find and the static Delete methods here
		/// go through them.
		/// </summary>
		public static void SetKey(this Conversation item, Int32 id)
		{
			item.Id = id;
		}

		public static void GetKey(this Conversation item, out Int32 id)
		{
			id = item.Id;
		}

		/// <summary>
		/// Defaults are null fieldIndexes, sqlCondition and orderByFieldIndexes, topLimitCount -1
		/// and distinct false. All of them are handed unchanged to the ORM.
		/// </summary>
		public static Conversation[] FindAll(IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes = null, string? sqlCondition = null, IEnumerable<ConversationFieldIndex>? orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the synchronous FindAll, this overload has no default arguments, so callers
		/// supply all five.
		/// </summary>
		public static System.Threading.Tasks.Task<Conversation[]> FindAllAsync(IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<ConversationFieldIndex>? orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows described by ConversationMetadata.Invariant and passes sqlCondition through
		/// as raw text. Each returned RecordData is then wrapped with Conversation.Create.
		/// </summary>
		public static Conversation[] FindAll(IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<ConversationFieldIndex>? orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(ConversationMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Conversation.Create);
		}

		public static async System.Threading.Tasks.Task<Conversation[]> FindAllAsync(IOrm orm, IEnumerable<ConversationFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<ConversationFieldIndex>? orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return Utilities.ConvertAll((await orm.ReadAllAsync(ConversationMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct)), Conversation.Create);
		}

		public static Int32 InsertAll(IOrm orm, IList<Conversation> items)
		{
			return InsertAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<Int32> InsertAllAsync(IOrm orm, IList<Conversation> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its RecordData with GetRecordData before the batch call, and the
		/// Int32 is the ORM's result for the whole batch.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<Conversation> items, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<Int32> InsertAllAsync(IOrm orm, IList<Conversation> items, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 UpdateAll(IOrm orm, IList<Conversation> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<Int32> UpdateAllAsync(IOrm orm, IList<Conversation> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static Int32 UpdateAll(IOrm orm, IList<Conversation> items, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<Int32> UpdateAllAsync(IOrm orm, IList<Conversation> items, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<Conversation> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<Conversation> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<Conversation> items, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<Conversation> items, IEnumerable<ConversationFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// DeleteAll passes no field indexes, only each item's RecordData.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<Conversation> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static System.Threading.Tasks.Task<Int32> DeleteAllAsync(IOrm orm, IList<Conversation> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		#region Internal

		/// <summary>
		/// The cast keeps the enum's numeric value, so the field numbers sent to the ORM are
		/// exactly the ConversationFieldIndex values.
		/// </summary>
		private static Int32 CastFieldIndexToInt(ConversationFieldIndex index)
		{
			return (Int32)index;
		}

		/// <summary>
		/// Converter for the batch methods, so the ORM receives RecordData rather than Conversation
		/// wrappers.
		/// </summary>
		private static RecordData GetRecordData(Conversation item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
