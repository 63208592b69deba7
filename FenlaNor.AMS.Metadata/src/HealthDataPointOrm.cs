/*
 * Adds persistence operations to HealthDataPoint as static extension methods that forward to an
 * IOrm, each in a blocking and a Task-returning form. Every call hands the ORM the item's
 * RecordData. Optional field-index enum lists are turned into ints through CastFieldIndexToInt
 * before they go down, so the ORM receives plain ints. Shorter overloads pass null for the field
 * indexes, and the FindAll overloads without a distinct argument pass false for it, then call the
 * full form. Find works on the item's key: it sets HealthDataPointId through SetKey, runs Select,
 * and writes the old key back when Select returns false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class HealthDataPointOrm
	{
		public static bool Find(this HealthDataPoint item, IOrm orm, Int32 healthDataPointId,
			bool mustBeFound)
		{
			return Find(item, orm, healthDataPointId, mustBeFound, null);
		}
		public static Task<bool> FindAsync(this HealthDataPoint item, IOrm orm, Int32 healthDataPointId,
			bool mustBeFound)
		{
			return FindAsync(item, orm, healthDataPointId, mustBeFound, null);
		}
		/// <summary>
		/// Loads the row whose key is healthDataPointId into this item and returns Select's result.
		/// The current key is saved first because SetKey overwrites it. When Select returns false,
		/// the saved key is written back, so a miss leaves the item keyed as before. Example: an
		/// item keyed 7 calls Find with 12 and misses, and ends up keyed 7 again. The restore runs
		/// only on a false return.
		/// </summary>
		public static bool Find(this HealthDataPoint item, IOrm orm, Int32 healthDataPointId,
			bool mustBeFound, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			Int32 savedHealthDataPointId;
			item.GetKey(out savedHealthDataPointId);

			item.SetKey(healthDataPointId);

			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedHealthDataPointId);

			return false;
		}
		/// <summary>
		/// Uses the same save, set and restore steps as Find, with the select awaited. The restore
		/// happens after the await and only when SelectAsync yields false.
		/// </summary>
		public static async Task<bool> FindAsync(this HealthDataPoint item, IOrm orm, Int32 healthDataPointId,
			bool mustBeFound, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			Int32 savedHealthDataPointId;
			item.GetKey(out savedHealthDataPointId);

			item.SetKey(healthDataPointId);

			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedHealthDataPointId);

			return false;
		}

		public static bool Select(this HealthDataPoint item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}
		public static Task<bool> SelectAsync(this HealthDataPoint item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}
		/// <summary>
		/// Passes the item's RecordData, mustBeFound and the name "HealthDataPoint" to the ORM,
		/// along with the field indexes converted to ints. It returns the ORM's bool unchanged.
		/// </summary>
		public static bool Select(this HealthDataPoint item, IOrm orm, bool mustBeFound,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "HealthDataPoint",
				 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		/// <summary>
		/// Returns the ORM's task directly instead of awaiting it, so no code in this method runs
		/// after the ORM call.
		/// </summary>
		public static Task<bool> SelectAsync(this HealthDataPoint item, IOrm orm, bool mustBeFound,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "HealthDataPoint",
				 Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this HealthDataPoint item, IOrm orm)
		{
			AddNew(item, orm, null);
		}
		public static Task AddNewAsync(this HealthDataPoint item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}
		/// <summary>
		/// The insert's outcome is not passed back. AddNew returns nothing, unlike Update and
		/// InsertOrUpdate, which return the ORM's bool.
		/// </summary>
		public static void AddNew(this HealthDataPoint item, IOrm orm, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static async Task AddNewAsync(this HealthDataPoint item, IOrm orm,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this HealthDataPoint item, IOrm orm)
		{
			return Update(item, orm, null);
		}
		public static Task<bool> UpdateAsync(this HealthDataPoint item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}
		public static bool Update(this HealthDataPoint item, IOrm orm, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this HealthDataPoint item, IOrm orm,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this HealthDataPoint item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}
		public static Task<bool> InsertOrUpdateAsync(this HealthDataPoint item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}
		/// <summary>
		/// The ORM decides between insert and update. This method only forwards the record and the
		/// converted indexes and returns the ORM's bool.
		/// </summary>
		public static bool InsertOrUpdate(this HealthDataPoint item, IOrm orm,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this HealthDataPoint item, IOrm orm,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field indexes: the whole RecordData goes to the ORM, and mustSucceed is passed
		/// through untouched.
		/// </summary>
		public static bool Delete(this HealthDataPoint item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}
		public static Task<bool> DeleteAsync(this HealthDataPoint item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// Deletes by key without reading the row first. A fresh HealthDataPoint gets only its key
		/// set through SetKey, and its RecordData is what the ORM receives. Example: Delete(orm,
		/// 42, true) builds an item with HealthDataPointId 42 and calls item.Delete(orm, true).
		/// </summary>
		public static bool Delete(IOrm orm, Int32 healthDataPointId, bool mustSucceed)
		{
			HealthDataPoint item = new HealthDataPoint();
			item.SetKey(healthDataPointId);
			return item.Delete(orm, mustSucceed);
		}
		public static Task<bool> DeleteAsync(IOrm orm, Int32 healthDataPointId, bool mustSucceed)
		{
			HealthDataPoint item = new HealthDataPoint();
			item.SetKey(healthDataPointId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// The key is the single HealthDataPointId value. Find and the key-based Delete overloads
		/// both reach it only through SetKey and GetKey.
		/// </summary>
		public static void SetKey(this HealthDataPoint item, Int32 healthDataPointId)
		{
			item.HealthDataPointId = healthDataPointId;
		}
		public static void GetKey(this HealthDataPoint item, out Int32 healthDataPointId)
		{
			healthDataPointId = item.HealthDataPointId;
		}

		/// <summary>
		/// topLimitCount defaults to -1 and, like sqlCondition, reaches the ORM unchanged. distinct
		/// is fixed to false in this overload.
		/// </summary>
		public static HealthDataPoint[] FindAll(IOrm orm, IEnumerable<HealthDataPointFieldIndex> fieldIndexes = null, string sqlCondition = null,
			IEnumerable<HealthDataPointFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		public static Task<HealthDataPoint[]> FindAllAsync(IOrm orm, IEnumerable<HealthDataPointFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<HealthDataPointFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// Reads records described by HealthDataPointMetadata.Invariant and wraps each returned
		/// record in a HealthDataPoint through HealthDataPoint.Create, giving an array. Both the
		/// selected-field list and the order-by list are converted to ints before the call.
		/// </summary>
		public static HealthDataPoint[] FindAll(IOrm orm, IEnumerable<HealthDataPointFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<HealthDataPointFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(HealthDataPointMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
				 sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), HealthDataPoint.Create);
		}
		/// <summary>
		/// ReadAllAsync is awaited before the conversion because ConvertAll needs the records
		/// themselves, not the task.
		/// </summary>
		public static async Task<HealthDataPoint[]> FindAllAsync(IOrm orm, IEnumerable<HealthDataPointFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<HealthDataPointFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(HealthDataPointMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
				 sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), HealthDataPoint.Create);
		}

		public static int InsertAll(IOrm orm, IList<HealthDataPoint> items)
		{
			return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<HealthDataPoint> items)
		{
			return InsertAllAsync(orm, items, null);
		}
		/// <summary>
		/// Builds the ORM's record list by taking each item's RecordData through GetRecordData. The
		/// int result comes from the ORM unchanged.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<HealthDataPoint> items, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<HealthDataPoint> items, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<HealthDataPoint> items)
		{
			return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<HealthDataPoint> items)
		{
			return UpdateAllAsync(orm, items, null);
		}
		public static int UpdateAll(IOrm orm, IList<HealthDataPoint> items, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<HealthDataPoint> items, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<HealthDataPoint> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<HealthDataPoint> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<HealthDataPoint> items, IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<HealthDataPoint> items,
			IEnumerable<HealthDataPointFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// As with the single-item Delete, no field indexes are involved; only each item's
		/// RecordData is handed over.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<HealthDataPoint> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<HealthDataPoint> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// The enum's numeric value is what the ORM receives. Renumbering HealthDataPointFieldIndex
		/// members therefore changes which field a call refers to.
		/// </summary>
		private static int CastFieldIndexToInt(HealthDataPointFieldIndex index)
		{
			return (int) index;
		}
		/// <summary>
		/// Used as a method-group converter by the bulk calls so that each HealthDataPoint becomes
		/// its RecordData.
		/// </summary>
		private static RecordData GetRecordData(HealthDataPoint item)
		{
			return item.RecordData;
		}
	}
}
