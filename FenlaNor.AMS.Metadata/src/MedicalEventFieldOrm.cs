/*
 * Extension and static helpers that move MedicalEventField objects to and from an IOrm, one record
 * at a time or in lists. Every operation has a blocking and a Task-returning form. The shorter
 * overloads pass null for the field index list and defer to the full overload, which converts
 * MedicalEventFieldFieldIndex values to ints and hands the item's RecordData to the matching IOrm
 * call. A record's key is the pair MedicalEventId and LayoutFieldId, written by SetKey and read by
 * GetKey. Find puts a requested key on the item before selecting and puts the old key back if
 * nothing is found.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class MedicalEventFieldOrm
    {
        /// <summary>
        /// Passes null as the field index list; what a null list selects is decided by
        /// Utilities.NullableConvertAll and IOrm.Select.
        /// </summary>
        public static bool Find(this MedicalEventField item, IOrm orm, int medicalEventId, int layoutFieldId, bool mustBeFound)
        {
            return Find(item, orm, medicalEventId, layoutFieldId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this MedicalEventField item, IOrm orm, int medicalEventId, int layoutFieldId, bool mustBeFound)
        {
            return FindAsync(item, orm, medicalEventId, layoutFieldId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record with the given key into item. On success item keeps the new key and
        /// whatever Select loaded. On failure only the two key fields are restored. For example, an
        /// item keyed (1, 2) that calls Find(5, 7) with no match ends up keyed (1, 2) again.
        /// </summary>
        public static bool Find(this MedicalEventField item, IOrm orm, int medicalEventId, int layoutFieldId, bool mustBeFound, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
		{
			int oldKey_MedicalEventId;
			int oldKey_LayoutFieldId;

            // The current key has to be read before SetKey overwrites it, or a failed lookup would
            // have nothing to restore.
            GetKey(item, out oldKey_MedicalEventId, out oldKey_LayoutFieldId);

			SetKey(item, medicalEventId, layoutFieldId);

			// Select reads the key just written, so this call must come after SetKey. mustBeFound
			// and fieldIndexes are forwarded unchanged.
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				// Only the key is put back. Other fields of item are not saved or restored here.
				SetKey(item, oldKey_MedicalEventId, oldKey_LayoutFieldId);

                return false;
			}
		}

        /// <summary>
        /// Same steps as Find, done asynchronously. While the select is awaited, item carries the
        /// requested key, not its old one.
        /// </summary>
        public static async Task<bool> FindAsync(this MedicalEventField item, IOrm orm, int medicalEventId, int layoutFieldId, bool mustBeFound, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            int oldKey_MedicalEventId;
            int oldKey_LayoutFieldId;

            GetKey(item, out oldKey_MedicalEventId, out oldKey_LayoutFieldId);

            SetKey(item, medicalEventId, layoutFieldId);

            // The extension's static form is called directly, so the async overload with a field
            // index list is used.
            bool itemFound = await SelectAsync(item, orm, mustBeFound, fieldIndexes);

            if (itemFound)
            {
                return true;
            }
            else
            {
                SetKey(item, oldKey_MedicalEventId, oldKey_LayoutFieldId);

                return false;
            }
        }

        public static bool Select(this MedicalEventField item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this MedicalEventField item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Sends the item's RecordData to IOrm.Select under the name "MedicalEventField". Each
        /// field index is first cast to its int value.
        /// </summary>
        public static bool Select(this MedicalEventField item, IOrm orm, bool mustBeFound, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "MedicalEventField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Async counterpart of Select, with the same name and index conversion, forwarded to
        /// IOrm.SelectAsync.
        /// </summary>
        public static Task<bool> SelectAsync(this MedicalEventField item, IOrm orm, bool mustBeFound, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "MedicalEventField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this MedicalEventField item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this MedicalEventField item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData. Any result from IOrm.Insert is not returned, so callers
        /// get nothing back.
        /// </summary>
        public static void AddNew(this MedicalEventField item, IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits the insert so that its exceptions surface to the caller, and returns no value.
        /// </summary>
        public static async Task AddNewAsync(this MedicalEventField item, IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this MedicalEventField item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this MedicalEventField item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns IOrm.Update's bool unchanged, along with the same int-converted field index
        /// list.
        /// </summary>
        public static bool Update(this MedicalEventField item, IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this MedicalEventField item, IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this MedicalEventField item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this MedicalEventField item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Passes the choice between inserting and updating to IOrm.InsertOrUpdate and returns its
        /// bool.
        /// </summary>
        public static bool InsertOrUpdate(this MedicalEventField item, IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this MedicalEventField item, IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's RecordData. Unlike the other single-record calls, it takes no
        /// field index list. mustSucceed is forwarded unchanged.
        /// </summary>
        public static bool Delete(this MedicalEventField item, IOrm orm, bool mustSucceed)
        {
			return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this MedicalEventField item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete by key without a loaded item: a new MedicalEventField gets only its two key
        /// fields set and is then passed to the instance Delete.
        /// </summary>
        public static bool Delete(IOrm orm, int medicalEventId, int layoutFieldId, bool mustSucceed)
        {
            var item = new MedicalEventField();

            SetKey(item, medicalEventId, layoutFieldId);

            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Async form of delete-by-key. It builds a fresh item in the same way and returns the IOrm
        /// task directly.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int medicalEventId, int layoutFieldId, bool mustSucceed)
        {
            var item = new MedicalEventField();

            SetKey(item, medicalEventId, layoutFieldId);

            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// Writes both key parts. Find and the key-based Delete depend on this to point an item at
        /// a record.
        /// </summary>
        public static void SetKey(this MedicalEventField item, int medicalEventId, int layoutFieldId)
        {
            item.MedicalEventId = medicalEventId;
            item.LayoutFieldId = layoutFieldId;
        }

        /// <summary>
        /// Reads both key parts through out parameters. Find uses this to save the key it may have
        /// to restore.
        /// </summary>
        public static void GetKey(this MedicalEventField item, out int medicalEventId, out int layoutFieldId)
        {
            medicalEventId = item.MedicalEventId;
            layoutFieldId = item.LayoutFieldId;
        }

        /// <summary>
        /// Reads many records. Its defaults leave every option null, set topLimitCount to -1 and
        /// turn distinct off. The async overload below has no defaults, so its callers must pass
        /// every argument.
        /// </summary>
        public static MedicalEventField[] FindAll(IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<MedicalEventFieldFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<MedicalEventField[]> FindAllAsync(IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MedicalEventFieldFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Calls IOrm.ReadAll with MedicalEventFieldMetadata.Invariant and the int-converted column
        /// and order lists. It then wraps each row it returns into a MedicalEventField through
        /// MedicalEventField.Create.
        /// </summary>
        public static MedicalEventField[] FindAll(IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MedicalEventFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
				orm.ReadAll(MedicalEventFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				MedicalEventField.Create
			);
        }

        /// <summary>
        /// Awaits ReadAllAsync first, then converts its rows in the same way as FindAll.
        /// </summary>
        public static async Task<MedicalEventField[]> FindAllAsync(IOrm orm, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MedicalEventFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(MedicalEventFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                MedicalEventField.Create
            );
        }

        public static int InsertAll(IOrm orm, IList<MedicalEventField> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<MedicalEventField> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Collects each item's RecordData in list order before a single IOrm.InsertAll call. The
        /// int that IOrm returns is passed back as is.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<MedicalEventField> items, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<MedicalEventField> items, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<MedicalEventField> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<MedicalEventField> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same bulk pattern as InsertAll, using IOrm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<MedicalEventField> items, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<MedicalEventField> items, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<MedicalEventField> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MedicalEventField> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same bulk pattern, leaving the choice between insert and update to
        /// IOrm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<MedicalEventField> items, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MedicalEventField> items, IEnumerable<MedicalEventFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk delete takes no field index list and passes only each item's RecordData.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<MedicalEventField> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<MedicalEventField> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// IOrm receives the enum's numeric value, so renumbering or reordering
        /// MedicalEventFieldFieldIndex members changes which fields these calls address.
        /// </summary>
        private static int CastFieldIndexToInt(MedicalEventFieldFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as a method group by the bulk methods so that Utilities.ConvertAll can map items to
        /// their RecordData.
        /// </summary>
        private static RecordData GetRecordData(MedicalEventField item)
        {
            return item.RecordData;
        }
    }
}
