/*
 * Describes the table behind SCType records and adds database operations to SCType. SCTypeMetadata
 * builds one shared RecordInvariantMetadata with the table name, field list, primary key, foreign
 * keys and indexes, and wraps it in a RecordMetadata. SCTypeOrm passes each item's RecordData to
 * an IOrm for select, insert, update, upsert and delete, in sync and async forms. Field-index enum
 * values are cast to int on the way, and FindAll turns the rows it reads back into SCType objects
 * through the same metadata. Most overloads without a field-index list pass null to the overload
 * that takes one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Holds the schema that every SCType record is built and checked against: table name, field
	/// list, key, foreign keys and indexes.
	/// </summary>
	public static class SCTypeMetadata
	{
		public const string TableName = "tblSCType";

		/// <summary>
		/// Returns the same cached object on every call, so callers share one schema object rather
		/// than getting a new one each time.
		/// </summary>
		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		/// <summary>
		/// Wraps the invariant schema. It is created once, in the static initializer below, from
		/// the same invariant instance.
		/// </summary>
		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Gathers the schema parts into one object. It runs once, from the static initializer of
		/// _invariantInstance.
		/// </summary>
		static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		static FieldInvariantMetadata[] GetFields()
		{
			// Each entry gives a column name and its default value; the value's type (int, string,
			// bool) fixes the column's type. The properties cast the field-index enum to int and
			// use it as a field position, so adding or reordering entries here must keep that enum
			// in step.
			return new [] {
				new FieldInvariantMetadata("fldTypeId", FP.UnknownId),
				new FieldInvariantMetadata("fldName", "", 40),
				new FieldInvariantMetadata("fldSortOrder", 0),
				new FieldInvariantMetadata("fldColorPastel", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldColorVivid", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldColorForecolorPastel", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldColorForecolorVivid", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldGroupBackgroundColor", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldGroupForegroundColor", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldGroupBackgroundColorPastelized", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldGroupForegroundColorPastelized", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldAddDefaultSuperSetsColumn", true),
				new FieldInvariantMetadata("fldAddDefaultExerciseColumn", true),
				new FieldInvariantMetadata("fldAddDefaultSetsColumn", true),
				new FieldInvariantMetadata("fldAddDefaultRepsColumn", true),
				new FieldInvariantMetadata("fldAddDefaultWeightColumn", true),
				new FieldInvariantMetadata("fldAddDefaultDistanceColumn", true),
				new FieldInvariantMetadata("fldAddDefaultTimeColumn", true),
				new FieldInvariantMetadata("fldAddDefaultCustomColumnColumn", true),
				new FieldInvariantMetadata("fldAddDefaultTempoColumn", true),
				new FieldInvariantMetadata("fldAddDefaultRecoveryTimeColumn", true),
				new FieldInvariantMetadata("fldAddDefaultUrlColumn", true),
				new FieldInvariantMetadata("fldTagId0", 0),
				new FieldInvariantMetadata("fldTagId1", 0),
				new FieldInvariantMetadata("fldTagId2", 0),
				new FieldInvariantMetadata("fldTagId3", 0),
				new FieldInvariantMetadata("fldTagId4", 0),
				new FieldInvariantMetadata("fldTagId5", 0),
				new FieldInvariantMetadata("fldTagId6", 0),
				new FieldInvariantMetadata("fldTagId7", 0),
				new FieldInvariantMetadata("fldTagId8", 0),
				new FieldInvariantMetadata("fldTagId9", 0),
				new FieldInvariantMetadata("fldImage", 0),
				new FieldInvariantMetadata("fldHideExercises", false),
				new FieldInvariantMetadata("fldHideLoad", false),
				new FieldInvariantMetadata("fldMasterType", 0),
				new FieldInvariantMetadata("fldAutoTitle", "", 40),
				new FieldInvariantMetadata("fldAutoTitleEnabled", false),
				new FieldInvariantMetadata("fldIncludeInLoadOverlays", false),
				new FieldInvariantMetadata("fldIncludeTextInLoadOverlays", false),
				new FieldInvariantMetadata("fldHasBallLoad", false),
				new FieldInvariantMetadata("fldRegion", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldHasLocationEntity", false),
				new FieldInvariantMetadata("fldHasLocationText", true),
				new FieldInvariantMetadata("fldPriority", unchecked((int) 0xFFFFFFFF)),
				new FieldInvariantMetadata("fldHasSurface", false),
				new FieldInvariantMetadata("fldDefaultLocationEntity", 0),
				new FieldInvariantMetadata("fldDefaultActualAsPlanned", false),
				new FieldInvariantMetadata("fldHasActualRPE2", false),
				new FieldInvariantMetadata("fldHasIsNotComplete", false),
				new FieldInvariantMetadata("fldHasIsComplete", false),
				new FieldInvariantMetadata("fldDefaultIsComplete", false),
				new FieldInvariantMetadata("fldAddDefaultDescriptionColumn", false),
				new FieldInvariantMetadata("fldIsCompleteRequiredIfExerciseIsComplete", false),
				new FieldInvariantMetadata("fldActualRPERequiredIfExerciseIsComplete", false),
				new FieldInvariantMetadata("fldActualTimeMinutesRequiredIfExerciseIsComplete", false),
				new FieldInvariantMetadata("fldIsPredictedRPERequired", false),
				new FieldInvariantMetadata("fldPromptForPredictedRPEOnSCSessionAssignment", false),
			};
		}

		static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		/// <summary>
		/// No indexes are declared for this table, so null is passed into the invariant schema.
		/// </summary>
		static RecordIndex[]? GetIndexes()
		{
			return null;
		}

		/// <summary>
		/// This table declares no foreign keys, unlike SCWeek, which lists its links.
		/// </summary>
		static RecordForeignKey[]? GetForeignKeys()
		{
			return null;
		}

		/// <summary>
		/// Static initializers run in textual order, so this must stay above _instance. If the two
		/// lines were swapped, _instance would be built from a null invariant.
		/// </summary>
		static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}

	/// <summary>
	/// Extension methods that send SCType records to an IOrm. Each instance call passes the item's
	/// RecordData; each batch call first maps the list to RecordData. Every optional
	/// SCTypeFieldIndex list is converted to ints with CastFieldIndexToInt.
	/// </summary>
	public static class SCTypeOrm
	{
		public static bool Find(this SCType item, IOrm orm, int typeId, bool mustBeFound)
		{
			return item.Find(orm, typeId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this SCType item, IOrm orm, int typeId, bool mustBeFound)
		{
			return item.FindAsync(orm, typeId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row with the given TypeId into item. On success the item keeps the new key and
		/// its loaded fields. When Select returns false, the previous key is put back. For example,
		/// an item with TypeId 5 and Find(orm, 9, false) with no row 9: the key becomes 9, Select
		/// returns false, and the key is restored to 5.
		/// </summary>
		public static bool Find(this SCType item, IOrm orm, int typeId, bool mustBeFound, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			// Saves the current key first, because SetKey overwrites it before the lookup is known
			// to succeed.
			item.GetKey(out var savedTypeId);
			item.SetKey(typeId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedTypeId);
			return false;
		}

		/// <summary>
		/// Same steps as the sync Find. The saved key is restored only after the awaited select has
		/// completed and returned false.
		/// </summary>
		public static async Task<bool> FindAsync(this SCType item, IOrm orm, int typeId, bool mustBeFound, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			item.GetKey(out var savedTypeId);
			item.SetKey(typeId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedTypeId);
			return false;
		}

		public static bool Select(this SCType item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this SCType item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads by the key already stored in item, so SetKey or Find must set TypeId first.
		/// "SCType" is passed to the ORM as a string with the data.
		/// </summary>
		public static bool Select(this SCType item, IOrm orm, bool mustBeFound, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "SCType", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this SCType item, IOrm orm, bool mustBeFound, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCType", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this SCType item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this SCType item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts the item's current field values. The optional index list is cast to ints before
		/// it reaches the ORM.
		/// </summary>
		public static void AddNew(this SCType item, IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this SCType item, IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this SCType item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this SCType item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		public static bool Update(this SCType item, IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this SCType item, IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this SCType item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this SCType item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		public static bool InsertOrUpdate(this SCType item, IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this SCType item, IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes using the item's RecordData. The mustSucceed flag and the result are passed
		/// through unchanged.
		/// </summary>
		public static bool Delete(this SCType item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this SCType item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key alone. It builds a new SCType, sets only TypeId, and calls the instance
		/// Delete, so no row needs to be loaded first.
		/// </summary>
		public static bool Delete(IOrm orm, int typeId, bool mustSucceed)
		{
			var item = new SCType();
			item.SetKey(typeId);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int typeId, bool mustSucceed)
		{
			var item = new SCType();
			item.SetKey(typeId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// TypeId is the key that Find, Select and the static Delete rely on.
		/// </summary>
		public static void SetKey(this SCType item, int typeId)
		{
			item.TypeId = typeId;
		}

		public static void GetKey(this SCType item, out int typeId)
		{
			typeId = item.TypeId;
		}

		/// <summary>
		/// All parameters are optional here, and distinct is always passed as false. The rows come
		/// from orm.ReadAll with SCTypeMetadata.Invariant as the schema, and each row is wrapped
		/// via SCType.Create.
		/// </summary>
		public static SCType[] FindAll(IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes = null, string? sqlCondition = null, IEnumerable<SCTypeFieldIndex>? orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the sync overload above, this async one has no default values, so callers must
		/// supply all five arguments.
		/// </summary>
		public static Task<SCType[]> FindAllAsync(IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCTypeFieldIndex>? orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Converts both the selected-field list and the order-by list from enum to int. It then
		/// turns every RecordData returned by orm.ReadAll into an SCType.
		/// </summary>
		public static SCType[] FindAll(IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCTypeFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return orm.ReadAll(SCTypeMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(SCType.Create);
		}

		public static async Task<SCType[]> FindAllAsync(IOrm orm, IEnumerable<SCTypeFieldIndex>? fieldIndexes, string? sqlCondition, IEnumerable<SCTypeFieldIndex>? orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return (await orm.ReadAllAsync(SCTypeMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(SCType.Create);
		}

		public static int InsertAll(IOrm orm, IList<SCType> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCType> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Passes all items to the ORM in one call and returns its int result. The field list, if
		/// given, applies to every item.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCType> items, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCType> items, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<SCType> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCType> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<SCType> items, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCType> items, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCType> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCType> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCType> items, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCType> items, IEnumerable<SCTypeFieldIndex>? fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field-index list; only the items' RecordData is passed on.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<SCType> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCType> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Turns an enum value into the int field position used by the ORM calls in this class.
		/// </summary>
		static int CastFieldIndexToInt(SCTypeFieldIndex index)
		{
			return (int) index;
		}

		/// <summary>
		/// Used as the ConvertAll delegate that turns a list of SCType into a list of RecordData.
		/// </summary>
		static RecordData GetRecordData(SCType item)
		{
			return item.RecordData;
		}
	}
}
