/*
 * Extension and static helpers that move ReportLayoutAssessmentLayout records between objects and
 * an IOrm. Every call hands the orm the item's RecordData, or a list of them, plus any chosen
 * field indexes cast to int. Single-item methods work on one item whose key is the pair of report
 * layout id and assessment layout id, which SetKey and GetKey write and read; Find and the
 * id-based Delete are built on those two. Bulk methods take an IList of items and return the int
 * the orm reports. Each operation has a synchronous and an async form with the same argument flow,
 * and shorter overloads pass null for the optional field-index list.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Instance operations are extension methods on ReportLayoutAssessmentLayout; operations that
	/// start from ids or from a list are plain static methods.
	/// </summary>
	public static class ReportLayoutAssessmentLayoutOrm
	{
		/// <summary>
		/// Forwards to the full Find with null for fieldIndexes.
		/// </summary>
		public static bool Find(this ReportLayoutAssessmentLayout item, IOrm orm, int reportLayoutId, int assessmentLayoutId, bool mustBeFound)
		{
			return Find(item, orm, reportLayoutId, assessmentLayoutId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this ReportLayoutAssessmentLayout item, IOrm orm, int reportLayoutId, int assessmentLayoutId, bool mustBeFound)
		{
			return FindAsync(item, orm, reportLayoutId, assessmentLayoutId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the record for the given key pair into item. The current key is saved, the new key
		/// is written, and Select runs against it. On a hit the item keeps the new key and the
		/// loaded data. On a miss the old key is put back, so the item is keyed as before: an item
		/// keyed (1, 2) that is searched with (5, 7) and not found ends with key (1, 2) again. The
		/// key is restored only on a false result, so if Select throws, the item keeps the new key.
		/// </summary>
		public static bool Find(this ReportLayoutAssessmentLayout item, IOrm orm, int reportLayoutId, int assessmentLayoutId, bool mustBeFound, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			int savedReportLayoutId;
			int savedAssessmentLayoutId;
			GetKey(item, out savedReportLayoutId, out savedAssessmentLayoutId);
			SetKey(item, reportLayoutId, assessmentLayoutId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				// Only the two key fields are written back here; no other field of item is reset.
				SetKey(item, savedReportLayoutId, savedAssessmentLayoutId);
				return false;
			}
		}

		/// <summary>
		/// Runs the same save, set, select and restore sequence as Find, with the select awaited.
		/// The key changes before the await and is restored only after it, so code that reads item
		/// while the task runs sees the new key.
		/// </summary>
		public static async Task<bool> FindAsync(this ReportLayoutAssessmentLayout item, IOrm orm, int reportLayoutId, int assessmentLayoutId, bool mustBeFound, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			int savedReportLayoutId;
			int savedAssessmentLayoutId;
			GetKey(item, out savedReportLayoutId, out savedAssessmentLayoutId);
			SetKey(item, reportLayoutId, assessmentLayoutId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				SetKey(item, savedReportLayoutId, savedAssessmentLayoutId);
				return false;
			}
		}

		public static bool Select(this ReportLayoutAssessmentLayout item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this ReportLayoutAssessmentLayout item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads by whatever key is already on item. The orm receives item.RecordData, the
		/// mustBeFound flag and the entity name string, plus any field indexes converted to ints by
		/// CastFieldIndexToInt.
		/// </summary>
		public static bool Select(this ReportLayoutAssessmentLayout item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "ReportLayoutAssessmentLayout", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this ReportLayoutAssessmentLayout item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "ReportLayoutAssessmentLayout", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this ReportLayoutAssessmentLayout item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this ReportLayoutAssessmentLayout item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts the item's RecordData; when fieldIndexes is given, it is converted to ints for
		/// the orm.
		/// </summary>
		public static void AddNew(this ReportLayoutAssessmentLayout item, IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this ReportLayoutAssessmentLayout item, IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this ReportLayoutAssessmentLayout item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this ReportLayoutAssessmentLayout item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Returns the orm's bool result unchanged.
		/// </summary>
		public static bool Update(this ReportLayoutAssessmentLayout item, IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this ReportLayoutAssessmentLayout item, IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this ReportLayoutAssessmentLayout item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this ReportLayoutAssessmentLayout item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Passes the record to the orm's single InsertOrUpdate call and returns its bool; this
		/// code makes no insert-or-update decision of its own.
		/// </summary>
		public static bool InsertOrUpdate(this ReportLayoutAssessmentLayout item, IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this ReportLayoutAssessmentLayout item, IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes the record that item's data identifies and passes mustSucceed to the orm
		/// unchanged; deletes have no field-index overload.
		/// </summary>
		public static bool Delete(this ReportLayoutAssessmentLayout item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this ReportLayoutAssessmentLayout item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by ids without a loaded object. A new item is made, only its two key fields are
		/// set, and the instance Delete runs on it, so every other field stays as the new item has
		/// it.
		/// </summary>
		public static bool Delete(IOrm orm, int reportLayoutId, int assessmentLayoutId, bool mustSucceed)
		{
			var item = new ReportLayoutAssessmentLayout();
			SetKey(item, reportLayoutId, assessmentLayoutId);
			return Delete(item, orm, mustSucceed);
		}

		/// <summary>
		/// Returns the orm's task directly rather than awaiting it.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, int reportLayoutId, int assessmentLayoutId, bool mustSucceed)
		{
			var item = new ReportLayoutAssessmentLayout();
			SetKey(item, reportLayoutId, assessmentLayoutId);
			return DeleteAsync(item, orm, mustSucceed);
		}
		/// <summary>
		/// Writes both parts of the composite key that Find and the id-based Delete rely on.
		/// </summary>
		public static void SetKey(this ReportLayoutAssessmentLayout item, int reportLayoutId, int assessmentLayoutId)
		{
			item.ReportLayoutId = reportLayoutId;
			item.AssessmentLayoutId = assessmentLayoutId;
		}

		/// <summary>
		/// Reads the composite key into out parameters; Find uses this to remember the key it may
		/// need to restore.
		/// </summary>
		public static void GetKey(this ReportLayoutAssessmentLayout item, out int reportLayoutId, out int assessmentLayoutId)
		{
			reportLayoutId = item.ReportLayoutId;
			assessmentLayoutId = item.AssessmentLayoutId;
		}

		/// <summary>
		/// Reads many rows. Because every parameter after orm has a default, FindAll(orm) is a
		/// valid call: the lists and the condition default to null, topLimitCount to -1 and
		/// distinct to false. The async counterpart declares no defaults.
		/// </summary>
		public static ReportLayoutAssessmentLayout[] FindAll(IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<ReportLayoutAssessmentLayout[]> FindAllAsync(IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Passes ReportLayoutAssessmentLayoutMetadata.Invariant to ReadAll, along with the
		/// converted field and ordering lists, the limit and the distinct flag; sqlCondition is
		/// passed as given. Each record returned is wrapped by ReportLayoutAssessmentLayout.Create
		/// into the result array.
		/// </summary>
		public static ReportLayoutAssessmentLayout[] FindAll(IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(ReportLayoutAssessmentLayoutMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), ReportLayoutAssessmentLayout.Create);
		}

		public static async Task<ReportLayoutAssessmentLayout[]> FindAllAsync(IOrm orm, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(
				await orm.ReadAllAsync(ReportLayoutAssessmentLayoutMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				ReportLayoutAssessmentLayout.Create);
		}

		public static int InsertAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Turns each item into its RecordData with GetRecordData and inserts the whole list in one
		/// orm call, returning the orm's int.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Uses the same item-to-RecordData conversion as InsertAll, then makes a single UpdateAll
		/// call.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items, IEnumerable<ReportLayoutAssessmentLayoutFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Like the other bulk calls but without a field-index option, matching single-item Delete.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<ReportLayoutAssessmentLayout> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Field-index enum values reach the orm as plain ints; this is the converter for every
		/// field-index list above.
		/// </summary>
		private static int CastFieldIndexToInt(ReportLayoutAssessmentLayoutFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Gives item.RecordData a method-group form so ConvertAll can map an item list to a
		/// RecordData list.
		/// </summary>
		private static RecordData GetRecordData(ReportLayoutAssessmentLayout item)
		{
			return item.RecordData;
		}
	}
}
