/*
 * Maps history records of exercise field values to their database table and wraps an IOrm with
 * typed calls for them. The metadata class builds one description of the table once, during type
 * initialization, and shares it through Invariant and Instance. It covers the fields, primary key
 * and foreign keys, and has no index list. The Orm class offers sync and async pairs of extension
 * and static methods. Each converts typed field-index enums to ints and hands the item's
 * RecordData to the matching IOrm call. Lookups and deletes by key go through SetKey, which writes
 * the three key values onto the item before IOrm reads it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	#region Metadata

	/// <summary>
	/// Holds the table description that every caller shares; nothing in it changes after the static
	/// fields at the bottom are set.
	/// </summary>
	public static class SCEntitySessionExerciseFieldHistoryMetadata
	{
		public const string TableName = "tblSCEntitySessionExerciseFieldHistory";

		/// <summary>
		/// Both properties return the same objects on every call, built once by the static
		/// initializers.
		/// </summary>
		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
		public static RecordMetadata Instance { get { return _instance; } }

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// The parts are passed in the order name, fields, primary key, foreign keys, indexes;
			// foreign keys refer to fields by their position in the array from GetFields.
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// Field order matters, because foreign keys use the int value of
			// SCEntitySessionExerciseFieldHistoryFieldIndex members as positions here. Each entry
			// pairs a column name with a value: FP.UnknownId for the id and integer columns, a
			// double for the float column, and an empty string plus 0 for the string column. The
			// first three names match the three key values that SetKey and GetKey handle.
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldHistoryId", FP.UnknownId),
				new FieldInvariantMetadata("fldEntitySessionExerciseId", FP.UnknownId),
				new FieldInvariantMetadata("fldExerciseFieldId", FP.UnknownId),
				new FieldInvariantMetadata("fldEntitySessionId", FP.UnknownId),
				new FieldInvariantMetadata("fldIntegerValue", FP.UnknownId),
				new FieldInvariantMetadata("fldFloatValue", 28d),
				new FieldInvariantMetadata("fldStringValue", "", 0),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			// The 3 lines up with the three key values (history id, entity session exercise id,
			// exercise field id) that Find, Delete and SetKey use.
			return new RecordPrimaryKey(3);
		}

		private static RecordIndex[] GetIndexes()
		{
			// Returning null passes no index list to RecordInvariantMetadata, whereas the field
			// table's metadata declares one.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// Each foreign key pairs a local field, given as its enum position cast to int, with a
			// column name and a target table name. The second also carries an int array holding
			// FP.UnknownId.
			return new RecordForeignKey[]
			{
				// Foreign key: PersonSessionId -> tblSCPersonSession
				new RecordForeignKey(
					new RecordForeignKeyField((int)SCEntitySessionExerciseFieldHistoryFieldIndex.fldEntitySessionId, "fldPersonSessionId"),
					"tblSCPersonSession"
				),

				// Foreign key: EntitySessionExerciseId -> tblSCEntitySessionExercise
				new RecordForeignKey(
					new RecordForeignKeyField((int)SCEntitySessionExerciseFieldHistoryFieldIndex.fldEntitySessionExerciseId, "fldEntitySessionExerciseId",
						new int[]
						{
							FP.UnknownId,
						}),
					"tblSCEntitySessionExercise"
				),
			};
		}

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance is built before
		/// _instance wraps it; swapping these lines would hand null to the RecordMetadata
		/// constructor.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}

	#endregion

	/// <summary>
	/// Every method forwards to IOrm and keeps no state of its own; the only state touched is the
	/// item's key properties and its RecordData.
	/// </summary>
	public static class SCEntitySessionExerciseFieldHistoryOrm
	{
		#region Selection

		/// <summary>
		/// The short overloads pass null for the field list and leave its meaning to the longer
		/// overload and to IOrm.
		/// </summary>
		public static bool Find(this SCEntitySessionExerciseFieldHistory item, IOrm orm, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, bool mustBeFound)
		{
			return Find(item, orm, historyId, entitySessionExerciseId, exerciseFieldId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, bool mustBeFound)
		{
			return FindAsync(item, orm, historyId, entitySessionExerciseId, exerciseFieldId, mustBeFound, null);
		}

		/// <summary>
		/// Find temporarily overwrites the item's key. It saves the current key, writes the
		/// requested one and selects; if Select returns false, it writes the saved key back.
		/// Example: an item keyed (5, 10, X) and searched with (7, 10, X) ends up keyed (5, 10, X)
		/// again if not found, or stays keyed (7, 10, X) if found.
		/// </summary>
		public static bool Find(this SCEntitySessionExerciseFieldHistory item, IOrm orm, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			GetKey(item, out int savedHistoryId, out int savedEntitySessionExerciseId, out SCExerciseFieldType savedExerciseFieldId);
			SetKey(item, historyId, entitySessionExerciseId, exerciseFieldId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			SetKey(item, savedHistoryId, savedEntitySessionExerciseId, savedExerciseFieldId);
			return false;
		}

		/// <summary>
		/// Same save, set, select and restore order as Find, with the select awaited before the key
		/// is put back. While the await is pending the item already carries the requested key, so
		/// it should not be used elsewhere meanwhile.
		/// </summary>
		public static async Task<bool> FindAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			GetKey(item, out int savedHistoryId, out int savedEntitySessionExerciseId, out SCExerciseFieldType savedExerciseFieldId);
			SetKey(item, historyId, entitySessionExerciseId, exerciseFieldId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			SetKey(item, savedHistoryId, savedEntitySessionExerciseId, savedExerciseFieldId);
			return false;
		}

		public static bool Select(this SCEntitySessionExerciseFieldHistory item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Select reads by whatever key the item currently holds in RecordData. The string names
		/// the record type for IOrm, and fieldIndexes, when given, becomes ints through
		/// CastFieldIndexToInt.
		/// </summary>
		public static bool Select(this SCEntitySessionExerciseFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "SCEntitySessionExerciseFieldHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCEntitySessionExerciseFieldHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		#endregion

		#region Insert/Update/Delete

		public static void AddNew(this SCEntitySessionExerciseFieldHistory item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Insert sends the item's RecordData, and the optional field list is passed along as ints.
		/// </summary>
		public static void AddNew(this SCEntitySessionExerciseFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this SCEntitySessionExerciseFieldHistory item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this SCEntitySessionExerciseFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this SCEntitySessionExerciseFieldHistory item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this SCEntitySessionExerciseFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes by the item's current RecordData, so the key must be set first; mustSucceed goes
		/// to IOrm unchanged.
		/// </summary>
		public static bool Delete(this SCEntitySessionExerciseFieldHistory item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this SCEntitySessionExerciseFieldHistory item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a fresh item, writes only the three key values and deletes through the instance
		/// overload; other fields keep whatever the constructor gives them.
		/// </summary>
		public static bool Delete(IOrm orm, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, bool mustSucceed)
		{
			var item = new SCEntitySessionExerciseFieldHistory();
			SetKey(item, historyId, entitySessionExerciseId, exerciseFieldId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, bool mustSucceed)
		{
			var item = new SCEntitySessionExerciseFieldHistory();
			SetKey(item, historyId, entitySessionExerciseId, exerciseFieldId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// SetKey and GetKey are where the key's three parts are listed together. Find and the
		/// static Delete rely on them, so any change to the key must be made here and in those
		/// callers' parameter lists.
		/// </summary>
		public static void SetKey(this SCEntitySessionExerciseFieldHistory item, int historyId, int entitySessionExerciseId, SCExerciseFieldType exerciseFieldId)
		{
			item.HistoryId = historyId;
			item.EntitySessionExerciseId = entitySessionExerciseId;
			item.ExerciseFieldId = exerciseFieldId;
		}

		public static void GetKey(this SCEntitySessionExerciseFieldHistory item, out int historyId, out int entitySessionExerciseId, out SCExerciseFieldType exerciseFieldId)
		{
			historyId = item.HistoryId;
			entitySessionExerciseId = item.EntitySessionExerciseId;
			exerciseFieldId = item.ExerciseFieldId;
		}

		#endregion

		#region Collection Selection

		/// <summary>
		/// Only this overload has defaults: null field lists, a null condition and topLimitCount
		/// -1, with distinct passed as false. The async twin takes every argument explicitly.
		/// </summary>
		public static SCEntitySessionExerciseFieldHistory[] FindAll(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<SCEntitySessionExerciseFieldHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// The table metadata comes from Invariant, and the field and order lists become ints. Each
		/// returned row is wrapped by SCEntitySessionExerciseFieldHistory.Create into a typed item.
		/// </summary>
		public static SCEntitySessionExerciseFieldHistory[] FindAll(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return orm.ReadAll(
				SCEntitySessionExerciseFieldHistoryMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				topLimitCount,
				distinct
			).ConvertAll(SCEntitySessionExerciseFieldHistory.Create);
		}

		public static async Task<SCEntitySessionExerciseFieldHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The parentheses make the awaited result exist before ConvertAll runs on it.
			return (await orm.ReadAllAsync(
				SCEntitySessionExerciseFieldHistoryMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				topLimitCount,
				distinct
			)).ConvertAll(SCEntitySessionExerciseFieldHistory.Create);
		}

		#endregion

		#region Collection Save

		public static int InsertAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its RecordData through GetRecordData before the whole list goes
		/// to IOrm; the int result is whatever IOrm returns.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items, IEnumerable<SCEntitySessionExerciseFieldHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// DeleteAll has no field-list overload; each item's RecordData goes to IOrm as in the
		/// single Delete.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCEntitySessionExerciseFieldHistory> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		#endregion

		#region Private

		/// <summary>
		/// The enum's int value is the field position used wherever IOrm or the metadata expects an
		/// index, as in the foreign keys above.
		/// </summary>
		private static int CastFieldIndexToInt(SCEntitySessionExerciseFieldHistoryFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as a method group by the collection methods to turn each item into its RecordData.
		/// </summary>
		private static RecordData GetRecordData(SCEntitySessionExerciseFieldHistory item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
