/*
 * Extension and static methods that move ReportLayoutChartSettings records through an IOrm:
 * single-record find, select, insert, update, upsert and delete, plus bulk read and write over
 * lists. Every operation hands the item's RecordData, or a list of them, to the orm. Optional
 * lists of ReportLayoutChartSettingsFieldIndex values are turned into ints by CastFieldIndexToInt
 * before the call. Overloads without a field list forward null, and each synchronous method has an
 * async twin built the same way. Find writes the wanted ChartSettingsId into the item through
 * SetKey first, because Select reads by whatever key the item's RecordData holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

#pragma warning disable IDE0007 // Use implicit type

namespace FenlaNor.AMS.Metadata
{
    public static class ReportLayoutChartSettingsOrm
    {
        /// <summary>
        /// Shorthand for the field-list overload, passing null for the field list.
        /// </summary>
        public static bool Find(this ReportLayoutChartSettings item, IOrm orm, int chartSettingsId, bool mustBeFound)
        {
            return item.Find(orm, chartSettingsId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this ReportLayoutChartSettings item, IOrm orm, int chartSettingsId, bool mustBeFound)
        {
            return item.FindAsync(orm, chartSettingsId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record whose key is chartSettingsId into item. The current key is saved first.
        /// If Select returns false, the item gets its old key back. Only the key is restored;
        /// nothing else in RecordData is reset here.
        /// </summary>
        public static bool Find(this ReportLayoutChartSettings item, IOrm orm, int chartSettingsId, bool mustBeFound, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            // Saved so that a failed lookup can undo the SetKey below.
            item.GetKey(out var savedKey1);
            // Select reads by the key held in RecordData, so the key must be set before the call.
            item.SetKey(chartSettingsId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Reached only when Select returned false. For example, if item had id 7 and Find(orm,
            // 12, ...) misses, ChartSettingsId is 7 again afterwards.
            item.SetKey(savedKey1);

            return false;
        }

        /// <summary>
        /// Async form of Find with the same save, set and restore order. The key is restored only
        /// after the awaited select returns false.
        /// </summary>
        public static async Task<bool> FindAsync(this ReportLayoutChartSettings item, IOrm orm, int chartSettingsId, bool mustBeFound, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            item.GetKey(out var savedKey1);
            item.SetKey(chartSettingsId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(savedKey1);

            return false;
        }

        public static bool Select(this ReportLayoutChartSettings item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this ReportLayoutChartSettings item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the literal "ReportLayoutChartSettings" together with the record data and the
        /// converted field list. mustBeFound is forwarded unchanged, and the orm decides what it
        /// triggers.
        /// </summary>
        public static bool Select(this ReportLayoutChartSettings item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "ReportLayoutChartSettings", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this ReportLayoutChartSettings item, IOrm orm, bool mustBeFound, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "ReportLayoutChartSettings", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this ReportLayoutChartSettings item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this ReportLayoutChartSettings item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData. A given field list is converted to ints first.
        /// </summary>
        public static void AddNew(this ReportLayoutChartSettings item, IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this ReportLayoutChartSettings item, IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this ReportLayoutChartSettings item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this ReportLayoutChartSettings item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Returns the orm's bool result unchanged.
        /// </summary>
        public static bool Update(this ReportLayoutChartSettings item, IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this ReportLayoutChartSettings item, IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this ReportLayoutChartSettings item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this ReportLayoutChartSettings item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Same shape as Update, but calls the orm's InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate(this ReportLayoutChartSettings item, IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this ReportLayoutChartSettings item, IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's RecordData and forwards mustSucceed as is.
        /// </summary>
        public static bool Delete(this ReportLayoutChartSettings item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this ReportLayoutChartSettings item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by id alone. A new ReportLayoutChartSettings carries only chartSettingsId as its
        /// key, its other fields keep what a fresh instance holds, and the instance Delete overload
        /// does the rest.
        /// </summary>
        public static bool Delete(IOrm orm, int chartSettingsId, bool mustSucceed)
        {
            ReportLayoutChartSettings key = new ReportLayoutChartSettings();

            key.SetKey(chartSettingsId);

            return key.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int chartSettingsId, bool mustSucceed)
        {
            ReportLayoutChartSettings key = new ReportLayoutChartSettings();

            key.SetKey(chartSettingsId);

            return key.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// The key is the single ChartSettingsId value. SetKey and GetKey are how Find saves, sets
        /// and restores it.
        /// </summary>
        public static void SetKey(this ReportLayoutChartSettings item, int chartSettingsId)
        {
            item.ChartSettingsId = chartSettingsId;
        }

        public static void GetKey(this ReportLayoutChartSettings item, out int chartSettingsId)
        {
            chartSettingsId = item.ChartSettingsId;
        }

        /// <summary>
        /// The only overload with default arguments. topLimitCount defaults to -1 and is passed
        /// unchanged to ReadAll, and distinct is fixed to false.
        /// </summary>
        public static ReportLayoutChartSettings[] FindAll(IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ReportLayoutChartSettingsFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Mirrors the FindAll above but has no defaults, so callers must give every argument.
        /// </summary>
        public static Task<ReportLayoutChartSettings[]> FindAllAsync(IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutChartSettingsFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads with ReportLayoutChartSettingsMetadata.Invariant after converting both field lists
        /// to ints. It then wraps each returned RecordData with ReportLayoutChartSettings.Create,
        /// giving an array of wrappers in the order the orm returned them.
        /// </summary>
        public static ReportLayoutChartSettings[] FindAll(IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutChartSettingsFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(ReportLayoutChartSettingsMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), ReportLayoutChartSettings.Create);
        }

        public static async Task<ReportLayoutChartSettings[]> FindAllAsync(IOrm orm, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ReportLayoutChartSettingsFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(ReportLayoutChartSettingsMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), ReportLayoutChartSettings.Create);
        }

        public static int InsertAll(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Unwraps each item to its RecordData through GetRecordData before handing the batch to
        /// the orm. The returned int comes straight from the orm.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ReportLayoutChartSettings> items, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same unwrapping as InsertAll, ending in orm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<ReportLayoutChartSettings> items, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<ReportLayoutChartSettings> items, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items, IEnumerable<ReportLayoutChartSettingsFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk delete by record data; unlike the other bulk calls, it takes no field list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<ReportLayoutChartSettings> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Converts the enum to its underlying int, the form the orm takes for field and order-by
        /// lists.
        /// </summary>
        private static int CastFieldIndexToInt(ReportLayoutChartSettingsFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method-group target for ConvertAll, so that lists of wrappers become lists of
        /// RecordData.
        /// </summary>
        private static RecordData GetRecordData(ReportLayoutChartSettings item)
        {
            return item.RecordData;
        }
    }
}
