/*
 * Adds persistence calls for AssessmentFieldGroup records as extension and static methods. Each
 * call hands the item's RecordData, plus optional field lists cast to Int32 positions, to an IOrm.
 * Single-record calls name the record as "AssessmentFieldGroup", while FindAll passes
 * AssessmentFieldGroupMetadata.Invariant. Most calls come in sync and async pairs, and the shorter
 * overloads only forward a null field list to the fuller ones. Find and FindAsync put the
 * composite key (AssessmentId, Id) on the item before selecting, and put the previous key back
 * when the select returns false. The bulk methods map each item to its RecordData before making
 * one orm call.
 */
namespace FenlaNor.AMS.Metadata {
	using System;
	using System.Collections.Generic;
	using System.Transactions;
	using System.Threading.Tasks;
	using DalneTor.Metadata;
	

	public static class AssessmentFieldGroupOrm {

		public static Boolean Find(this AssessmentFieldGroup item, IOrm orm, Int32 assessmentId, Int32 id, Boolean mustBeFound) {
			return item.Find(orm, assessmentId, id, mustBeFound, null);
		}

		public static Task<Boolean>  FindAsync(this AssessmentFieldGroup item, IOrm orm, Int32 assessmentId, Int32 id, Boolean mustBeFound) {
			return item.FindAsync(orm, assessmentId, id, mustBeFound, null);
		}

		/// <summary>
		/// Saves the current key through GetKey, swaps in the requested one, then lets Select query
		/// with it. For example, an item keyed (5, 2) that is asked for (7, 9) stays keyed (7, 9)
		/// if the select returns true, and goes back to (5, 2) if it returns false.
		/// </summary>
		public static Boolean Find(this AssessmentFieldGroup item, IOrm orm, Int32 assessmentId, Int32 id, Boolean mustBeFound, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			var savedAssessmentId = default(Int32);
			var savedId = default(Int32);
			item.GetKey(out savedAssessmentId, out savedId);
			// Select takes no key parameters, so the requested key has to be on the item before
			// the call.
			item.SetKey(assessmentId, id);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				 return true;
			// Only a false result restores the saved key; a true result keeps the new one.
			item.SetKey(savedAssessmentId, savedId);
			return false;
		}

		/// <summary>
		/// Runs the same save, set, select and restore sequence as Find. It awaits SelectAsync
		/// because the key restore depends on its result.
		/// </summary>
		public static async Task<Boolean>  FindAsync(this AssessmentFieldGroup item, IOrm orm, Int32 assessmentId, Int32 id, Boolean mustBeFound, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			var savedAssessmentId = default(Int32);
			var savedId = default(Int32);
			item.GetKey(out savedAssessmentId, out savedId);
			item.SetKey(assessmentId, id);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				 return true;
			item.SetKey(savedAssessmentId, savedId);
			return false;
		}

		public static Boolean Select(this AssessmentFieldGroup item, IOrm orm, Boolean mustBeFound) {
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<Boolean>  SelectAsync(this AssessmentFieldGroup item, IOrm orm, Boolean mustBeFound) {
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Converts the optional field list to Int32 positions and passes it to orm.Select together
		/// with mustBeFound and the "AssessmentFieldGroup" name. The Boolean from orm.Select is
		/// returned unchanged.
		/// </summary>
		public static Boolean Select(this AssessmentFieldGroup item, IOrm orm, Boolean mustBeFound, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.Select(item.RecordData, mustBeFound, "AssessmentFieldGroup", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Returns the orm's task directly without awaiting it, since nothing here runs after the
		/// select.
		/// </summary>
		public static Task<Boolean>  SelectAsync(this AssessmentFieldGroup item, IOrm orm, Boolean mustBeFound, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentFieldGroup", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this AssessmentFieldGroup item, IOrm orm) {
			item.AddNew(orm, null);
		}

		public static Task  AddNewAsync(this AssessmentFieldGroup item, IOrm orm) {
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Hands the item's RecordData to orm.Insert as it is, with whatever key the item already
		/// holds; no key is set or read here.
		/// </summary>
		public static void AddNew(this AssessmentFieldGroup item, IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task  AddNewAsync(this AssessmentFieldGroup item, IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean Update(this AssessmentFieldGroup item, IOrm orm) {
			return item.Update(orm, null);
		}

		public static Task<Boolean>  UpdateAsync(this AssessmentFieldGroup item, IOrm orm) {
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Returns orm.Update's Boolean unchanged. The optional field list goes through the same
		/// cast as in Select.
		/// </summary>
		public static Boolean Update(this AssessmentFieldGroup item, IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean>  UpdateAsync(this AssessmentFieldGroup item, IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Boolean InsertOrUpdate(this AssessmentFieldGroup item, IOrm orm) {
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<Boolean>  InsertOrUpdateAsync(this AssessmentFieldGroup item, IOrm orm) {
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Passes the record and the field positions to orm.InsertOrUpdate and returns its Boolean.
		/// </summary>
		public static Boolean InsertOrUpdate(this AssessmentFieldGroup item, IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean>  InsertOrUpdateAsync(this AssessmentFieldGroup item, IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Passes only RecordData and mustSucceed, because Delete has no field-list overload.
		/// </summary>
		public static Boolean Delete(this AssessmentFieldGroup item, IOrm orm, Boolean mustSucceed) {
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<Boolean>  DeleteAsync(this AssessmentFieldGroup item, IOrm orm, Boolean mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading the record first. It builds a blank AssessmentFieldGroup,
		/// sets only (assessmentId, id) and reuses the instance Delete.
		/// </summary>
		public static Boolean Delete(IOrm orm, Int32 assessmentId, Int32 id, Boolean mustSucceed) {
			var item = new AssessmentFieldGroup();
			item.SetKey(assessmentId, id);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<Boolean>  DeleteAsync(IOrm orm, Int32 assessmentId, Int32 id, Boolean mustSucceed) {
			var item = new AssessmentFieldGroup();
			item.SetKey(assessmentId, id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Find relies on SetKey and GetKey being exact inverses over the same two properties, so
		/// that the saved key can be restored.
		/// </summary>
		public static void SetKey(this AssessmentFieldGroup item, Int32 assessmentId, Int32 id) {
			item.AssessmentId = assessmentId;
			item.Id = id;
		}

		public static void GetKey(this AssessmentFieldGroup item, out Int32 assessmentId, out Int32 id) {
			assessmentId = item.AssessmentId;
			id = item.Id;
		}

		/// <summary>
		/// Unless the caller sets them, the field lists, condition and ordering stay null,
		/// topLimitCount is -1 and distinct is false. The five-parameter FindAllAsync has no
		/// defaults, so async callers must pass all five.
		/// </summary>
		public static AssessmentFieldGroup[] FindAll(IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<AssessmentFieldGroupFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1) {
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<AssessmentFieldGroup[]>  FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<AssessmentFieldGroupFieldIndex> orderByFieldIndexes, Int32 topLimitCount) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads records described by AssessmentFieldGroupMetadata.Invariant, passing through the
		/// optional column list, the SQL condition text as given, the order columns, the limit and
		/// the distinct flag. Each returned record is then wrapped through
		/// AssessmentFieldGroup.Create.
		/// </summary>
		public static AssessmentFieldGroup[] FindAll(IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<AssessmentFieldGroupFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct) {
			return Utilities.ConvertAll(orm.ReadAll(AssessmentFieldGroupMetadata.Invariant, Utilities.NullableConvertAll<AssessmentFieldGroupFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<AssessmentFieldGroupFieldIndex, Int32>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AssessmentFieldGroup.Create);
		}

		public static async Task<AssessmentFieldGroup[]>  FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<AssessmentFieldGroupFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct) {
			return Utilities.ConvertAll(await orm.ReadAllAsync(AssessmentFieldGroupMetadata.Invariant, Utilities.NullableConvertAll<AssessmentFieldGroupFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<AssessmentFieldGroupFieldIndex, Int32>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AssessmentFieldGroup.Create);
		}

		public static Int32 InsertAll(IOrm orm, IList<AssessmentFieldGroup> items) {
			return InsertAll(orm, items, null);
		}

		public static Task<Int32>  InsertAllAsync(IOrm orm, IList<AssessmentFieldGroup> items) {
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Maps each item to its RecordData with GetRecordData before the single orm.InsertAll
		/// call, and returns the orm's Int32 result as given.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<AssessmentFieldGroup> items, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.InsertAll(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32>  InsertAllAsync(IOrm orm, IList<AssessmentFieldGroup> items, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 UpdateAll(IOrm orm, IList<AssessmentFieldGroup> items) {
			return UpdateAll(orm, items, null);
		}

		public static Task<Int32>  UpdateAllAsync(IOrm orm, IList<AssessmentFieldGroup> items) {
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Works the same way as InsertAll, but through orm.UpdateAll.
		/// </summary>
		public static Int32 UpdateAll(IOrm orm, IList<AssessmentFieldGroup> items, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.UpdateAll(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32>  UpdateAllAsync(IOrm orm, IList<AssessmentFieldGroup> items, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldGroup> items) {
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<Int32>  InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldGroup> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldGroup> items, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32>  InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldGroup> items, IEnumerable<AssessmentFieldGroupFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field list; each item only contributes its RecordData to orm.DeleteAll.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<AssessmentFieldGroup> items) {
			return orm.DeleteAll(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData));
		}

		public static Task<Int32>  DeleteAllAsync(IOrm orm, IList<AssessmentFieldGroup> items) {
			return orm.DeleteAllAsync(Utilities.ConvertAll<AssessmentFieldGroup, RecordData>(items, GetRecordData));
		}

		/// <summary>
		/// Casts a field index to the Int32 form the IOrm calls take. It is the converter for every
		/// NullableConvertAll call in this class.
		/// </summary>
		private static Int32 CastFieldIndexToInt(AssessmentFieldGroupFieldIndex index) {
			return (Int32)index;
		}

		/// <summary>
		/// Used as the converter that lets ConvertAll turn the item list into RecordData values for
		/// the bulk orm calls.
		/// </summary>
		private static RecordData GetRecordData(AssessmentFieldGroup item) {
			return item.RecordData;
		}

	}


}
