/*
 * Extension and static helpers store and load Qualifier records through an IOrm by handing the
 * item's RecordData to the matching IOrm call. Single-record calls pass the table name
 * "Qualifier", FindAll passes QualifierMetadata.Invariant, and batch calls pass one RecordData per
 * item. Each operation has a sync and an async form, and the shorter overloads forward a null
 * field list, so callers pass QualifierFieldIndex values only when they want a subset of columns.
 * Typed field indexes become ints through CastFieldIndexToInt before they reach the ORM. Find is
 * the only method that changes the item's key itself: it sets QualifierId, selects, and puts the
 * old id back when the select fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class QualifierOrm
    {
        /// <summary>
        /// Shorter overload that forwards a null field list, as every field-less overload in this
        /// class does.
        /// </summary>
        public static bool Find(this Qualifier item, IOrm orm, int qualifierId, bool mustBeFound)
        {
            return Find(item, orm, qualifierId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Qualifier item, IOrm orm, int qualifierId, bool mustBeFound)
        {
            return FindAsync(item, orm, qualifierId, mustBeFound, null);
        }

        /// <summary>
        /// Writes qualifierId into the item before calling Select, because Select hands the ORM
        /// only item.RecordData and no separate id. Example: the item holds id 7 and Find(orm, 12,
        /// false) is called; 12 is written, and if Select returns false the item is set back to 7,
        /// while on success it keeps 12.
        /// </summary>
        public static bool Find(this Qualifier item, IOrm orm, int qualifierId, bool mustBeFound, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            GetKey(item, out var savedQualifierId);
            SetKey(item, qualifierId);
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Only QualifierId is put back here; this method restores no other field.
            SetKey(item, savedQualifierId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore steps as Find, but awaiting SelectAsync; the old id
        /// is restored only after the await finishes, so the item holds the new id while the query
        /// is pending.
        /// </summary>
        public static async Task<bool> FindAsync(this Qualifier item, IOrm orm, int qualifierId, bool mustBeFound, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            GetKey(item, out var savedQualifierId);
            SetKey(item, qualifierId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            SetKey(item, savedQualifierId);
            return false;
        }

        public static bool Select(this Qualifier item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Qualifier item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The enum indexes are converted to ints because the ORM call takes plain field positions;
        /// mustBeFound is forwarded unchanged, and the bool result is whatever the ORM reports.
        /// </summary>
        public static bool Select(this Qualifier item, IOrm orm, bool mustBeFound, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Qualifier", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this Qualifier item, IOrm orm, bool mustBeFound, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Qualifier", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this Qualifier item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this Qualifier item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData, limited to fieldIndexes when a list is given.
        /// </summary>
        public static void AddNew(this Qualifier item, IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this Qualifier item, IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this Qualifier item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this Qualifier item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// The result is the ORM's own success flag, returned unchanged.
        /// </summary>
        public static bool Update(this Qualifier item, IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this Qualifier item, IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Qualifier item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this Qualifier item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the insert-or-update choice to the ORM in one call, with the same optional field
        /// list as Update.
        /// </summary>
        public static bool InsertOrUpdate(this Qualifier item, IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this Qualifier item, IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list: the whole RecordData goes to the ORM together with mustSucceed.
        /// </summary>
        public static bool Delete(this Qualifier item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Qualifier item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by id without loading the row: a new Qualifier gets only its key set, and that
        /// record goes to the instance Delete.
        /// </summary>
        public static bool Delete(IOrm orm, int qualifierId, bool mustSucceed)
        {
            Qualifier qualifier = new Qualifier();
            SetKey(qualifier, qualifierId);
            return Delete(qualifier, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int qualifierId, bool mustSucceed)
        {
            Qualifier qualifier = new Qualifier();
            SetKey(qualifier, qualifierId);
            return DeleteAsync(qualifier, orm, mustSucceed);
        }

        /// <summary>
        /// QualifierId is the whole key, so Find and the id-based Delete use this setter and GetKey
        /// to write and read it.
        /// </summary>
        public static void SetKey(this Qualifier item, int qualifierId)
        {
            item.QualifierId = qualifierId;
        }

        public static void GetKey(this Qualifier item, out int qualifierId)
        {
            qualifierId = item.QualifierId;
        }

        /// <summary>
        /// Reads many rows in one call, and Qualifier.Create wraps each returned RecordData. The
        /// optional arguments are a column subset, a SQL condition string passed through unchanged,
        /// ordering columns and topLimitCount, which defaults to -1; distinct is always false in
        /// this overload.
        /// </summary>
        public static Qualifier[] FindAll(IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<QualifierFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false);
        }

        /// <summary>
        /// Unlike the sync overload, no parameter here has a default, so callers must pass all
        /// five.
        /// </summary>
        public static Task<Qualifier[]> FindAllAsync(IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<QualifierFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false);
        }

        /// <summary>
        /// The selected columns and the ordering columns are converted separately, and the ORM
        /// result is mapped element by element into a Qualifier array.
        /// </summary>
        public static Qualifier[] FindAll(IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<QualifierFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(QualifierMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Qualifier.Create);
        }

        public static async Task<Qualifier[]> FindAllAsync(IOrm orm, IEnumerable<QualifierFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<QualifierFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(QualifierMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Qualifier.Create);
        }

        public static int InsertAll(IOrm orm, IList<Qualifier> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Qualifier> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Batch insert: GetRecordData supplies one RecordData per item, and the int returned is
        /// the count reported by the ORM.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Qualifier> items, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Qualifier> items, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<Qualifier> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Qualifier> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Batch update with the same conversion as InsertAll and an optional field list.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Qualifier> items, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Qualifier> items, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Qualifier> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Qualifier> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Qualifier> items, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Qualifier> items, IEnumerable<QualifierFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Batch delete: like the single Delete, it takes no field list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Qualifier> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Qualifier> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Passes the enum's underlying value as the field position the ORM expects.
        /// </summary>
        private static int CastFieldIndexToInt(QualifierFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Converter used by the batch methods so that ConvertAll can build the RecordData list
        /// from the items.
        /// </summary>
        private static RecordData GetRecordData(Qualifier item)
        {
            return item.RecordData;
        }
    }
}
