/*
 * Extension and static methods that persist Pitch records through an IOrm by passing it each
 * item's RecordData, or an array of them, together with optional field lists converted from
 * PitchFieldIndex to int. Every overload without a field list passes null as that list, so
 * Utilities.NullableConvertAll and the ORM decide how null is handled. Find wraps Select: it sets
 * the key first and restores the previous key when nothing is selected. Single-record selects name
 * the table "Pitch", bulk reads use PitchMetadata.Invariant, and PitchId, reached through SetKey
 * and GetKey, is the only key these methods touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Each pair of sync and async methods does the same work, and each short overload forwards to
    /// the fuller one with null for the omitted arguments.
    /// </summary>
    public static class PitchOrm
    {
        #region Find Methods

        /// <summary>
        /// Forwards with a null field list, the same as every other overload that takes no
        /// fieldIndexes.
        /// </summary>
        public static bool Find(this Pitch item, IOrm orm, int pitchId, bool mustBeFound)
        {
            return Find(item, orm, pitchId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Pitch item, IOrm orm, int pitchId, bool mustBeFound)
        {
            return FindAsync(item, orm, pitchId, mustBeFound, null);
        }

        /// <summary>
        /// Saves the current PitchId, writes pitchId, then selects. On success the item keeps the
        /// new key. On a false result the old key is written back. For example, an item holding
        /// PitchId 5 that calls Find(orm, 9, false) and gets false from Select ends with PitchId 5
        /// again. If Select throws, the restore step is not reached and the item keeps pitchId.
        /// </summary>
        public static bool Find(this Pitch item, IOrm orm, int pitchId, bool mustBeFound, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            int savedPitchId;
            item.GetKey(out savedPitchId);

            item.SetKey(pitchId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(savedPitchId);
            return false;
        }

        /// <summary>
        /// Same steps as the synchronous Find. The old key is restored only after the awaited
        /// select completes with false.
        /// </summary>
        public static async Task<bool> FindAsync(this Pitch item, IOrm orm, int pitchId, bool mustBeFound, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            int savedPitchId;
            item.GetKey(out savedPitchId);

            item.SetKey(pitchId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(savedPitchId);
            return false;
        }

        #endregion

        #region Select Methods

        public static bool Select(this Pitch item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Pitch item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Find sets PitchId through SetKey before calling here. The mustBeFound flag and the bool
        /// result pass through unchanged, so their meaning is decided by orm.Select.
        /// </summary>
        public static bool Select(this Pitch item, IOrm orm, bool mustBeFound, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            // CastFieldIndexToInt turns each PitchFieldIndex into the int column index the ORM
            // expects.
            return orm.Select(item.RecordData, mustBeFound, "Pitch", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this Pitch item, IOrm orm, bool mustBeFound, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Pitch", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Database Methods

        public static void AddNew(this Pitch item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this Pitch item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Returns nothing, unlike Update and InsertOrUpdate, so any result of the insert is not
        /// reported to the caller.
        /// </summary>
        public static void AddNew(this Pitch item, IOrm orm, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits the insert so that any fault from orm.InsertAsync surfaces in the returned task.
        /// </summary>
        public static async Task AddNewAsync(this Pitch item, IOrm orm, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this Pitch item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this Pitch item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the bool from orm.Update as is. The field list, when given, names the columns
        /// passed to the ORM.
        /// </summary>
        public static bool Update(this Pitch item, IOrm orm, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this Pitch item, IOrm orm, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Pitch item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this Pitch item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the choice between insert and update to orm.InsertOrUpdate and returns its bool
        /// unchanged.
        /// </summary>
        public static bool InsertOrUpdate(this Pitch item, IOrm orm, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this Pitch item, IOrm orm, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list. The whole RecordData goes to the ORM with mustSucceed.
        /// </summary>
        public static bool Delete(this Pitch item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Pitch item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a fresh Pitch with only the key set, so a caller can delete by id without loading
        /// the record. For example, Delete(orm, 42, true) creates a Pitch, sets PitchId to 42 and
        /// calls the instance Delete.
        /// </summary>
        public static bool Delete(IOrm orm, int pitchId, bool mustSucceed)
        {
            var item = new Pitch();
            item.SetKey(pitchId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Same as the synchronous Delete by id, returning the ORM's task directly without awaiting
        /// it.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int pitchId, bool mustSucceed)
        {
            var item = new Pitch();
            item.SetKey(pitchId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Key Support Methods

        /// <summary>
        /// PitchId is the single key field. Find and the delete-by-id methods set it only through
        /// this method.
        /// </summary>
        public static void SetKey(this Pitch item, int pitchId)
        {
            item.PitchId = pitchId;
        }

        /// <summary>
        /// Uses an out parameter so Find can store the current key in a local before overwriting
        /// it.
        /// </summary>
        public static void GetKey(this Pitch item, out int pitchId)
        {
            pitchId = item.PitchId;
        }

        #endregion

        #region FindAll Methods

        /// <summary>
        /// Defaults to all-null field, condition and ordering arguments, a topLimitCount of -1 and
        /// distinct false. The ORM decides how these values are read. The async overload that
        /// follows has no defaults, so every argument must be supplied.
        /// </summary>
        public static Pitch[] FindAll(IOrm orm,
            IEnumerable<PitchFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<PitchFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<Pitch[]> FindAllAsync(IOrm orm,
            IEnumerable<PitchFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<PitchFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Pitch[] FindAll(IOrm orm,
             IEnumerable<PitchFieldIndex> fieldIndexes,
             string sqlCondition,
             IEnumerable<PitchFieldIndex> orderByFieldIndexes,
             int topLimitCount,
             bool distinct)
        {
            // The ORM reads the rows described by PitchMetadata.Invariant. Utilities.ConvertAll
            // then passes each returned record to Pitch.Create, building the Pitch array.
            return Utilities.ConvertAll(orm.ReadAll(PitchMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                topLimitCount,
                distinct), Pitch.Create);
        }

        public static async Task<Pitch[]> FindAllAsync(IOrm orm,
             IEnumerable<PitchFieldIndex> fieldIndexes,
             string sqlCondition,
             IEnumerable<PitchFieldIndex> orderByFieldIndexes,
             int topLimitCount,
             bool distinct)
        {
            // The read is awaited before conversion, because Utilities.ConvertAll needs the
            // completed result.
            return Utilities.ConvertAll(await orm.ReadAllAsync(PitchMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                topLimitCount,
                distinct), Pitch.Create);
        }


        #endregion

        #region DML List Methods

        /// <summary>
        /// Forwards with a null field list. The returned int comes straight from the ORM.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Pitch> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Pitch> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<Pitch> items, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            // Pulls each item's RecordData into a new collection through GetRecordData before the
            // single orm.InsertAll call.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Pitch> items, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<Pitch> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Pitch> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<Pitch> items, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            // Returns the ORM's int result for the whole batch.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Pitch> items, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Pitch> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Pitch> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Pitch> items, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            // The whole batch goes to orm.InsertOrUpdateAll in one call, which decides insert or
            // update per record.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Pitch> items, IEnumerable<PitchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Like the single Delete, this takes no field list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Pitch> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Pitch> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Casts the enum to its underlying integer. For example, a member whose value is 3 becomes
        /// column index 3.
        /// </summary>
        static int CastFieldIndexToInt(PitchFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Serves as the converter passed to Utilities.ConvertAll in the list methods.
        /// </summary>
        static RecordData GetRecordData(Pitch item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
