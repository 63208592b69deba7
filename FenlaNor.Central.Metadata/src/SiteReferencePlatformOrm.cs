/*
 * Extension and static helpers that persist SiteReferencePlatform items through an IOrm by handing
 * over each item's RecordData, so the orm does all the reading and writing. Each operation comes
 * as a synchronous and an asynchronous pair, and the overloads without a field list forward null
 * in its place. Field lists arrive as SiteReferencePlatformFieldIndex values and are converted to
 * Int32 by CastFieldIndexToInt before they reach the orm. The record is keyed by two Int32 values,
 * SiteReferenceId and Platform, which SetKey and GetKey read and write together. Find temporarily
 * swaps this key on the caller's item and puts the old key back only when the lookup returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;
using System.Runtime.CompilerServices;

namespace FenlaNor.Central.Metadata
{
    /// <summary>
    /// Holds no state of its own; every method works only on the items and orm passed in.
    /// </summary>
    public static class SiteReferencePlatformOrm
    {
        #region [  Find  ]

        /// <summary>
        /// Forwards null as the field list, so which columns Select reads is left to the orm.
        /// </summary>
        public static Boolean Find(
                                this SiteReferencePlatform item,
                                IOrm orm,
                                Int32 siteReferenceId,
                                Int32 platform,
                                Boolean mustBeFound)
        {
            return Find(item, orm, siteReferenceId, platform, mustBeFound, null);
        }

        /// <summary>
        /// Asynchronous counterpart of the short Find, likewise forwarding null as the field list.
        /// </summary>
        public static Task<Boolean> FindAsync(
                                this SiteReferencePlatform item,
                                IOrm orm,
                                Int32 siteReferenceId,
                                Int32 platform,
                                Boolean mustBeFound)
        {
            return FindAsync(item, orm, siteReferenceId, platform, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row for the given key into the caller's item. For example, an item keyed (5,
        /// 2) asked to find (7, 1) keeps (7, 1) if Select returns true. If Select returns false,
        /// the item is set back to (5, 2) so its key is unchanged.
        /// </summary>
        public static Boolean Find(
                                this SiteReferencePlatform item,
                                IOrm orm,
                                Int32 siteReferenceId,
                                Int32 platform,
                                Boolean mustBeFound,
                                IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            // Hold the caller's current key so it can be restored after a failed lookup.
            Int32 saveSiteReferenceId;
            Int32 savePlatform;
            
            GetKey(item, out saveSiteReferenceId, out savePlatform);
            // Select receives only item.RecordData and no key arguments, so the requested key has
            // to be on the item before the call.
            SetKey(item, siteReferenceId, platform);

            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Reached only when Select returned false; the item gets back the key it had before
            // the call.
            SetKey(item, saveSiteReferenceId, savePlatform);
            return false;
        }

        /// <summary>
        /// Same key swap as Find. Between the SetKey call and the restore there is an await, so
        /// while the query runs the item already carries the requested key. Any other code using
        /// the same item at that time sees that key.
        /// </summary>
        public static async Task<Boolean> FindAsync(
                                this SiteReferencePlatform item,
                                IOrm orm,
                                Int32 siteReferenceId,
                                Int32 platform,
                                Boolean mustBeFound,
                                IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            Int32 saveSiteReferenceId;
            Int32 savePlatform;
            
            GetKey(item, out saveSiteReferenceId, out savePlatform);
            SetKey(item, siteReferenceId, platform);

            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            SetKey(item, saveSiteReferenceId, savePlatform);
            return false;
        }

        #endregion
        #region [  Select  ]

        /// <summary>
        /// Reads using whatever key the item already holds, unlike Find, which sets the key first.
        /// </summary>
        public static Boolean Select(this SiteReferencePlatform item, IOrm orm, Boolean mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SiteReferencePlatform item, IOrm orm, Boolean mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the record, the mustBeFound flag, the literal name "SiteReferencePlatform" and
        /// the converted field list to orm.Select, and returns its result unchanged.
        /// </summary>
        public static Boolean Select(this SiteReferencePlatform item, IOrm orm, Boolean mustBeFound, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SiteReferencePlatform", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Returns the orm's task directly rather than awaiting it, so the result and any fault
        /// come straight from orm.SelectAsync.
        /// </summary>
        public static Task<bool> SelectAsync(this SiteReferencePlatform item, IOrm orm, Boolean mustBeFound, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SiteReferencePlatform", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion
        #region [  AddNew  ]

        /// <summary>
        /// Forwards null as the field list to the full AddNew overload.
        /// </summary>
        public static void AddNew(this SiteReferencePlatform item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this SiteReferencePlatform item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Gives no result back; whatever orm.Insert does with the record and the converted field
        /// list is left to the orm.
        /// </summary>
        public static void AddNew(this SiteReferencePlatform item, IOrm orm, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits the orm insert so the returned Task completes only after orm.InsertAsync
        /// completes.
        /// </summary>
        public static async Task AddNewAsync(this SiteReferencePlatform item, IOrm orm, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion
        #region [  Update  ]

        public static Boolean Update(this SiteReferencePlatform item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this SiteReferencePlatform item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// The Boolean returned here is exactly what orm.Update returns for this record and field
        /// list.
        /// </summary>
        public static Boolean Update(this SiteReferencePlatform item, IOrm orm, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Returns the orm's task without awaiting it.
        /// </summary>
        public static Task<bool> UpdateAsync(this SiteReferencePlatform item, IOrm orm, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion
        #region [  InsertOrUpdate  ]

        public static Boolean InsertOrUpdate(this SiteReferencePlatform item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SiteReferencePlatform item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Chooses neither insert nor update itself; it passes the record to orm.InsertOrUpdate and
        /// returns its result.
        /// </summary>
        public static Boolean InsertOrUpdate(this SiteReferencePlatform item, IOrm orm, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SiteReferencePlatform item, IOrm orm, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion
        #region [  Delete  ]

        /// <summary>
        /// Unlike the other operations, takes no field list; only the record and the mustSucceed
        /// flag reach orm.Delete.
        /// </summary>
        public static Boolean Delete(this SiteReferencePlatform item, IOrm orm, Boolean mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SiteReferencePlatform item, IOrm orm, Boolean mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row first. It builds a new item, sets only its two
        /// key parts, and passes it to the instance Delete, so every other field keeps the value
        /// the constructor gives it.
        /// </summary>
        public static Boolean Delete(
                                IOrm orm,
                                Int32 siteReferenceId,
                                Int32 platform,
                                Boolean mustSucceed)
        {
            SiteReferencePlatform tempItem = new SiteReferencePlatform();
            SetKey(tempItem, siteReferenceId, platform);
            return Delete(tempItem, orm, mustSucceed);
        }

        /// <summary>
        /// Not marked async; the new item exists only as an argument to DeleteAsync, and that
        /// call's task is returned as is.
        /// </summary>
        public static Task<bool> DeleteAsync(
                                IOrm orm,
                                Int32 siteReferenceId,
                                Int32 platform,
                                Boolean mustSucceed)
        {
            SiteReferencePlatform tempItem = new SiteReferencePlatform();
            SetKey(tempItem, siteReferenceId, platform);
            return DeleteAsync(tempItem, orm, mustSucceed);
        }

        #endregion
        #region [  Key  ]

        /// <summary>
        /// Writes both key parts through the item's properties; Find and the key-based Delete rely
        /// on this to place a key before calling the orm.
        /// </summary>
        public static void SetKey(
                                this SiteReferencePlatform item,
                                Int32 siteReferenceId,
                                Int32 platform)
        {
            item.SiteReferenceId = siteReferenceId;
            item.Platform = platform;
        }

        /// <summary>
        /// Reads both key parts back through out parameters; Find uses it to keep the caller's key
        /// for a later restore.
        /// </summary>
        public static void GetKey(
                                this SiteReferencePlatform item,
                                out Int32 siteReferenceId,
                                out Int32 platform)
        {
            siteReferenceId = item.SiteReferenceId;
            platform = item.Platform;
        }

        #endregion
        #region [  FindAll  ]

        /// <summary>
        /// Forwards distinct as false to the full FindAll.
        /// </summary>
        public static SiteReferencePlatform[] FindAll(
                                    IOrm orm,
                                    IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes,
                                    String sqlCondition,
                                    IEnumerable<SiteReferencePlatformFieldIndex> orderByFieldIndexes,
                                    int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Asynchronous counterpart of the short FindAll, also forwarding distinct as false.
        /// </summary>
        public static Task<SiteReferencePlatform[]> FindAllAsync(
                                    IOrm orm,
                                    IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes,
                                    String sqlCondition,
                                    IEnumerable<SiteReferencePlatformFieldIndex> orderByFieldIndexes,
                                    int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows using SiteReferencePlatformMetadata.Invariant as the record description. It
        /// then wraps each returned RecordData through SiteReferencePlatform.Create into the result
        /// array. sqlCondition and topLimitCount go to orm.ReadAll untouched, and both field lists
        /// are converted to Int32 first.
        /// </summary>
        public static SiteReferencePlatform[] FindAll(
                                    IOrm orm,
                                    IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes,
                                    String sqlCondition,
                                    IEnumerable<SiteReferencePlatformFieldIndex> orderByFieldIndexes,
                                    int topLimitCount,
                                    Boolean distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(
                                    SiteReferencePlatformMetadata.Invariant,
                                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                    sqlCondition,
                                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                    topLimitCount,
                                    distinct),
                            SiteReferencePlatform.Create);
        }

        /// <summary>
        /// Awaits orm.ReadAllAsync and only then converts the returned records, so the conversion
        /// runs after the read has finished.
        /// </summary>
        public static async Task<SiteReferencePlatform[]> FindAllAsync(
                                    IOrm orm,
                                    IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes,
                                    String sqlCondition,
                                    IEnumerable<SiteReferencePlatformFieldIndex> orderByFieldIndexes,
                                    int topLimitCount,
                                    Boolean distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(
                                    SiteReferencePlatformMetadata.Invariant,
                                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                    sqlCondition,
                                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                    topLimitCount,
                                    distinct),
                            SiteReferencePlatform.Create);
        }
        #endregion
        #region [  Massive  ]

        /// <summary>
        /// Forwards null as the field list to the full InsertAll.
        /// </summary>
        public static Int32 InsertAll(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<Int32> InsertAllAsync(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps each item to its RecordData with GetRecordData and returns the Int32 count the orm
        /// reports.
        /// </summary>
        public static Int32 InsertAll(IOrm orm, IList<SiteReferencePlatform> items, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Builds the RecordData list synchronously before calling orm.InsertAllAsync, and returns
        /// its task as is.
        /// </summary>
        public static Task<Int32> InsertAllAsync(IOrm orm, IList<SiteReferencePlatform> items, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Int32 UpdateAll(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, passed to orm.UpdateAll, whose Int32 result is returned.
        /// </summary>
        public static Int32 UpdateAll(IOrm orm, IList<SiteReferencePlatform> items, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SiteReferencePlatform> items, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Int32 InsertOrUpdateAll(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping again; the choice between insert and update for each record is left to
        /// orm.InsertOrUpdateAll.
        /// </summary>
        public static Int32 InsertOrUpdateAll(IOrm orm, IList<SiteReferencePlatform> items, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SiteReferencePlatform> items, IEnumerable<SiteReferencePlatformFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list; only the mapped records are passed to orm.DeleteAll.
        /// </summary>
        public static Int32 DeleteAll(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<Int32> DeleteAllAsync(IOrm orm, IList<SiteReferencePlatform> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Converts an enum field index to its underlying Int32 value; used as the converter
        /// wherever a field list is handed to the orm.
        /// </summary>
        private static Int32 CastFieldIndexToInt(SiteReferencePlatformFieldIndex index)
        {
            return ((Int32)index);
        }
        /// <summary>
        /// Used as the converter that turns a list of items into the list of RecordData objects the
        /// bulk orm calls take.
        /// </summary>
        private static RecordData GetRecordData(SiteReferencePlatform item)
        {
            return item.RecordData;
        }
        #endregion
    }
}
