/*
 * Extension and static helpers that load, save and delete PublishedReport records through an IOrm.
 * Every operation passes the item's RecordData to the matching IOrm call and casts any
 * PublishedReportFieldIndex values to int through Utilities.NullableConvertAll. Each operation has
 * a synchronous and an async form, and the shorter overloads forward to a fuller one with null for
 * the field list or false for distinct. Find sets the key, selects, and puts the previous key back
 * when the select returns false. The list methods turn items into RecordData through GetRecordData
 * before calling the IOrm batch methods.
 */
using DalneTor.Metadata;
using System;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Holds no state of its own: everything read or written lives in the PublishedReport's
    /// RecordData and in whatever the IOrm talks to.
    /// </summary>
    public static class PublishedReportOrm
    {
        /// <summary>
        /// Passes null as the field list, so the choice of columns is left to how IOrm.Select
        /// handles a null list.
        /// </summary>
        public static bool Find(this PublishedReport item, IOrm orm, int publishedReportId, bool mustBeFound)
        {
            return Find(item, orm, publishedReportId, mustBeFound, null);
        }

        /// <summary>
        /// Async twin of the Find above, with the same null field list.
        /// </summary>
        public static Task<bool> FindAsync(this PublishedReport item, IOrm orm, int publishedReportId, bool mustBeFound)
        {
            return FindAsync(item, orm, publishedReportId, mustBeFound, null);
        }

        /// <summary>
        /// Restricts the select to the id and name fields, so only those two columns are requested
        /// from the IOrm.
        /// </summary>
        public static bool FindIdAndName(this PublishedReport item, IOrm orm, int publishedReportId, bool mustBeFound)
        {
            return Find(item, orm, publishedReportId, mustBeFound, new PublishedReportFieldIndex[] { PublishedReportFieldIndex.fldPublishedReportId, PublishedReportFieldIndex.fldName });
        }

        public static Task<bool> FindIdAndNameAsync(this PublishedReport item, IOrm orm, int publishedReportId, bool mustBeFound)
        {
            return FindAsync(item, orm, publishedReportId, mustBeFound, new PublishedReportFieldIndex[] { PublishedReportFieldIndex.fldPublishedReportId, PublishedReportFieldIndex.fldName });
        }

        /// <summary>
        /// The key is swapped in before the select and swapped back only on a false result.
        /// Example: the item holds id 5, Find is called with 9; if Select returns false the item's
        /// id is set back to 5, and if it returns true the id stays 9. An exception from Select
        /// skips the restore, so the item keeps id 9.
        /// </summary>
        public static bool Find(this PublishedReport item, IOrm orm, int publishedReportId, bool mustBeFound, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            int publishedReportIdTemp;
            // Captures the current key before SetKey overwrites it, so a miss can put it back.
            GetKey(item, out publishedReportIdTemp);
            SetKey(item, publishedReportId);
            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;
            else
            {
                // Puts the earlier key back so that a failed lookup leaves the item's key as the
                // caller had it.
                SetKey(item, publishedReportIdTemp);
                return false;
            }
        }

        /// <summary>
        /// Same key swap as Find; the restore runs only after the awaited select completes with
        /// false.
        /// </summary>
        public static async Task<bool> FindAsync(this PublishedReport item, IOrm orm, int publishedReportId, bool mustBeFound, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            int publishedReportIdTemp;
            GetKey(item, out publishedReportIdTemp);
            SetKey(item, publishedReportId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;
            else
            {
                SetKey(item, publishedReportIdTemp);
                return false;
            }
        }

        /// <summary>
        /// Selects by whatever key the item already holds, without changing it first.
        /// </summary>
        public static bool Select(this PublishedReport item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this PublishedReport item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the enum field indexes to the IOrm as plain ints, together with the
        /// "PublishedReport" name and the item's RecordData, and returns the IOrm's result
        /// unchanged.
        /// </summary>
        public static bool Select(this PublishedReport item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "PublishedReport", Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Async form of Select; the returned task is the IOrm's own, not wrapped in another.
        /// </summary>
        public static Task<bool> SelectAsync(this PublishedReport item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "PublishedReport", Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Forwards with a null field list to the overload below.
        /// </summary>
        public static void AddNew(this PublishedReport item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this PublishedReport item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData, with the field indexes cast to int; nothing is returned,
        /// so any outcome other than success must come from the IOrm itself.
        /// </summary>
        public static void AddNew(this PublishedReport item, IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static async Task AddNewAsync(this PublishedReport item, IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Forwards with a null field list to the overload below.
        /// </summary>
        public static bool Update(this PublishedReport item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this PublishedReport item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns whatever bool IOrm.Update reports for this item's RecordData.
        /// </summary>
        public static bool Update(this PublishedReport item, IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static Task<bool> UpdateAsync(this PublishedReport item, IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Forwards with a null field list to the overload below.
        /// </summary>
        public static bool InsertOrUpdate(this PublishedReport item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this PublishedReport item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the choice between insert and update to IOrm.InsertOrUpdate and returns its bool.
        /// </summary>
        public static bool InsertOrUpdate(this PublishedReport item, IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static Task<bool> InsertOrUpdateAsync(this PublishedReport item, IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Deletes by the item's own RecordData; mustSucceed is passed straight to the IOrm.
        /// </summary>
        public static bool Delete(this PublishedReport item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this PublishedReport item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a new PublishedReport carrying only the given key and deletes through it, so a
        /// caller needs no loaded item to delete by id.
        /// </summary>
        public static bool Delete(IOrm orm, int publishedReportId, bool mustSucceed)
        {
            PublishedReport item = new PublishedReport();
            SetKey(item, publishedReportId);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Async form of the delete by id; the temporary item is built before the task is started.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int publishedReportId, bool mustSucceed)
        {
            PublishedReport item = new PublishedReport();
            SetKey(item, publishedReportId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The record key is the single int PublishedReportId; Find and the delete-by-id methods
        /// change it only through here.
        /// </summary>
        public static void SetKey(this PublishedReport item, int publishedReportId)
        {
            item.PublishedReportId = publishedReportId;
        }

        /// <summary>
        /// Reads the key through an out parameter, the counterpart of SetKey.
        /// </summary>
        public static void GetKey(this PublishedReport item, out int publishedReportId)
        {
            publishedReportId = item.PublishedReportId;
        }

        /// <summary>
        /// Forwards with distinct set to false.
        /// </summary>
        public static PublishedReport[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Async form that also forwards with distinct set to false.
        /// </summary>
        public static Task<PublishedReport[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows through ReadAll, described by PublishedReportMetadata.Invariant, with the
        /// condition, ordering fields and top limit passed through unchanged, then wraps each
        /// returned record with PublishedReport.Create to build the result array.
        /// </summary>
        public static PublishedReport[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(PublishedReportMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, (index) => (int)index), topLimitCount, distinct), PublishedReport.Create);
        }

        /// <summary>
        /// Awaits ReadAllAsync first, then does the same conversion with PublishedReport.Create as
        /// FindAll.
        /// </summary>
        public static async Task<PublishedReport[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(PublishedReportMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, (index) => (int)index), topLimitCount, distinct), PublishedReport.Create);
        }

        /// <summary>
        /// Forwards with a null field list to the overload below.
        /// </summary>
        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Converts the items to their RecordData, casts the field indexes to int, and returns the
        /// int count the IOrm batch insert reports.
        /// </summary>
        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Forwards with a null field list to the overload below.
        /// </summary>
        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same conversion as InsertAll, but calls the IOrm batch update and returns its count.
        /// </summary>
        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Forwards with a null field list to the overload below.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same conversion as InsertAll, letting IOrm.InsertOrUpdateAll decide per record and
        /// returning its count.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items, System.Collections.Generic.IEnumerable<PublishedReportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        /// <summary>
        /// Takes no field list; only the items' RecordData goes to IOrm.DeleteAll.
        /// </summary>
        public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<PublishedReport> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Used as the converter in the list methods, so each item is handed to the IOrm as its
        /// RecordData.
        /// </summary>
        static RecordData GetRecordData(PublishedReport item)
        {
            return item.RecordData;
        }
    }
}
