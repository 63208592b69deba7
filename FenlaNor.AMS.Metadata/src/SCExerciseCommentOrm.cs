/*
 * Extension and static methods that persist SCExerciseComment rows through an IOrm, each by
 * unwrapping the item's RecordData and handing it on. Shorter overloads pass null for the field
 * index list and forward to the fullest overload, and every SCExerciseCommentFieldIndex list is
 * turned into ints by CastFieldIndexToInt before it reaches the IOrm. Key-based calls go through
 * SetKey and GetKey, which touch only ExerciseCommentId. Bulk reads come back as RecordData that
 * Create validates and wraps, while bulk writes map items back to their RecordData with
 * GetRecordData. Each synchronous method has an asynchronous twin with the same flow.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// ORM methods for SCExerciseComment.
	/// </summary>
	public static class SCExerciseCommentOrm
	{
		#region Based on Primary Key
		#region Find
		/// <summary>
		/// Forwards with no field index list, so the work falls to the five-argument Find.
		/// </summary>
		public static bool Find(
			this SCExerciseComment item,
			IOrm orm,
			int exerciseCommentId,
			bool mustBeFound)
		{
			return Find(
				item, orm, exerciseCommentId,
				mustBeFound,
				null);
		}

		public static System.Threading.Tasks.Task<bool> FindAsync(
			this SCExerciseComment item,
			IOrm orm,
			int exerciseCommentId,
			bool mustBeFound)
		{
			return FindAsync(
				item, orm, exerciseCommentId,
				mustBeFound,
				null);
		}

		/// <summary>
		/// Points item at exerciseCommentId and runs Select; the returned bool is Select's result.
		/// </summary>
		public static bool Find(
			this SCExerciseComment item,
			IOrm orm,
			int exerciseCommentId,
			bool mustBeFound,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			// Select receives only item's RecordData, so the requested id has to be written into
			// it before the call, and the old id is saved first so it can be put back.
			int saveExerciseCommentId; GetKey(item, out saveExerciseCommentId);
			SetKey(item, exerciseCommentId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				// On a false result the earlier key is restored. For example, an item holding id 7
				// that is asked for id 9 keeps 7 if Select returns false. Only a false return
				// reaches this line, so an exception from Select leaves id 9 in place.
				SetKey(item, saveExerciseCommentId);
				return false;
			}
		}

		/// <summary>
		/// Same save, set and restore sequence as Find, with the select awaited.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> FindAsync(
			this SCExerciseComment item,
			IOrm orm,
			int exerciseCommentId,
			bool mustBeFound,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			int savedExerciseCommentId; GetKey(item, out savedExerciseCommentId);
			SetKey(item, exerciseCommentId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				SetKey(item, savedExerciseCommentId);
				return false;
			}
		}
		#endregion

		#region Select
		public static bool Select(this SCExerciseComment item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<bool> SelectAsync(this SCExerciseComment item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Passes the item's RecordData, the record name string and the converted field indexes to
		/// the IOrm. What mustBeFound does on a missing row is decided by the IOrm.
		/// </summary>
		public static bool Select(this SCExerciseComment item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "SCExerciseComment", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Returns the IOrm's task directly without awaiting it, so this method has no async state
		/// machine of its own.
		/// </summary>
		public static System.Threading.Tasks.Task<bool> SelectAsync(this SCExerciseComment item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCExerciseComment", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region Insert
		public static void AddNew(this SCExerciseComment item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static System.Threading.Tasks.Task AddNewAsync(this SCExerciseComment item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts the row as its RecordData currently stands. The field index list, when given, is
		/// converted to ints first.
		/// </summary>
		public static void AddNew(this SCExerciseComment item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async System.Threading.Tasks.Task AddNewAsync(this SCExerciseComment item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region Update
		public static bool Update(this SCExerciseComment item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this SCExerciseComment item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// The bool from the IOrm is passed back unchanged; this wrapper adds no check of its own.
		/// </summary>
		public static bool Update(this SCExerciseComment item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.Update(
				item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this SCExerciseComment item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(
				item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region InsertOrUpdate
		public static bool InsertOrUpdate(this SCExerciseComment item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this SCExerciseComment item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this SCExerciseComment item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(
				item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this SCExerciseComment item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(
				item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion

		#region Delete
		/// <summary>
		/// Deletes by the item's RecordData, and mustSucceed is handed to the IOrm unchanged.
		/// </summary>
		public static bool Delete(this SCExerciseComment item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync(this SCExerciseComment item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by id alone. A new SCExerciseComment starts from the invariant defaults, and
		/// ExerciseCommentId is the only value this method sets before passing the item to the
		/// instance Delete.
		/// </summary>
		public static bool Delete(IOrm orm, int exerciseCommentId, bool mustSucceed)
		{
			var item = new SCExerciseComment();
			SetKey(item, exerciseCommentId);
			return Delete(item, orm, mustSucceed);
		}

		/// <summary>
		/// Async counterpart that returns the task of the instance DeleteAsync without awaiting it.
		/// </summary>
		public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int exerciseCommentId, bool mustSucceed)
		{
			var item = new SCExerciseComment();
			SetKey(item, exerciseCommentId);
			return DeleteAsync(item, orm, mustSucceed);
		}
		#endregion

		#region Key-based helpers
		/// <summary>
		/// ExerciseCommentId is the single key value here. Find, the id-based Delete and outside
		/// callers all set the key through this method.
		/// </summary>
		public static void SetKey(this SCExerciseComment item, int exerciseCommentId)
		{
			item.ExerciseCommentId = exerciseCommentId;
		}

		/// <summary>
		/// Used by Find to remember the key before it is overwritten.
		/// </summary>
		public static void GetKey(this SCExerciseComment item, out int exerciseCommentId)
		{
			exerciseCommentId = item.ExerciseCommentId;
		}
		#endregion
		#endregion

		#region Bulk queries
		#region FindAll
		/// <summary>
		/// Defaults distinct to false.
		/// </summary>
		public static SCExerciseComment[] FindAll(
			IOrm orm,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static System.Threading.Tasks.Task<SCExerciseComment[]> FindAllAsync(
			IOrm orm,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Hands the invariant metadata, the converted select and order-by indexes, sqlCondition,
		/// topLimitCount and distinct to ReadAll unchanged. Each returned RecordData is then
		/// wrapped with Create, which validates it against the same metadata.
		/// </summary>
		public static SCExerciseComment[] FindAll(
			IOrm orm,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct)
		{
			return Utilities.ConvertAll(
				orm.ReadAll(
					SCExerciseCommentMetadata.Invariant,
					Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
					sqlCondition,
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
					topLimitCount,
					distinct
				),
				SCExerciseComment.Create
			);
		}

		/// <summary>
		/// Awaits ReadAllAsync before wrapping, because ConvertAll needs the finished row set.
		/// </summary>
		public static async System.Threading.Tasks.Task<SCExerciseComment[]> FindAllAsync(
			IOrm orm,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct)
		{
			return Utilities.ConvertAll(
				await orm.ReadAllAsync(
					SCExerciseCommentMetadata.Invariant,
					Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
					sqlCondition,
					Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
					topLimitCount,
					distinct
				),
				SCExerciseComment.Create
			);
		}
		#endregion

		#region InsertAll
		public static int InsertAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return InsertAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Maps each item to the RecordData it holds and passes the whole list to the IOrm in one
		/// call. The int returned comes straight from InsertAll.
		/// </summary>
		public static int InsertAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
			);
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
			);
		}
		#endregion

		#region UpdateAll
		public static int UpdateAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same mapping as InsertAll, with UpdateAll called on the IOrm.
		/// </summary>
		public static int UpdateAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
			);
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
			);
		}
		#endregion

		#region InsertOrUpdateAll
		public static int InsertOrUpdateAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same mapping as InsertAll, with InsertOrUpdateAll called on the IOrm.
		/// </summary>
		public static int InsertOrUpdateAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
			);
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items,
			System.Collections.Generic.IEnumerable<SCExerciseCommentFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(
				Utilities.ConvertAll(items, GetRecordData),
				Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
			);
		}
		#endregion

		#region DeleteAll
		/// <summary>
		/// Takes no field index list. Each item's RecordData is handed to DeleteAll as it is.
		/// </summary>
		public static int DeleteAll(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return orm.DeleteAll(
				Utilities.ConvertAll(items, GetRecordData)
			);
		}

		public static System.Threading.Tasks.Task<int> DeleteAllAsync(
			IOrm orm,
			System.Collections.Generic.IList<SCExerciseComment> items)
		{
			return orm.DeleteAllAsync(
				Utilities.ConvertAll(items, GetRecordData)
			);
		}
		#endregion

		/// <summary>
		/// Passes the enum's underlying number unchanged, so a member with value 2 becomes 2.
		/// NullableConvertAll applies this to each index in a list.
		/// </summary>
		static int CastFieldIndexToInt(SCExerciseCommentFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as a method group for ConvertAll; returns the RecordData the item holds.
		/// </summary>
		static RecordData GetRecordData(SCExerciseComment item)
		{
			return item.RecordData;
		}
		#endregion
	}
}
