/*
 * Wraps table rows held as RecordData in typed objects and sends them through an IOrm. The
 * GACodeOrm extensions hand a GACode's RecordData to the matching IOrm call, single or bulk, sync
 * or async. Optional GACodeFieldIndex lists are cast to ints on the way. Find borrows the item's
 * key for one lookup and puts the old key back if nothing is found. GACodeType wraps one row
 * checked against GACodeTypeMetadata.Invariant and reads or writes each field by its position in
 * that metadata.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using DalneTor.Utilities;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
    /// Provides extension methods operating on GACode and IOrm.
    /// </summary>
    public static class GACodeOrm
    {
        // keys

        public static bool Find(this GACode item, IOrm orm, int codeTypeId, int codeId, bool mustBeFound)
            => Find(item, orm, codeTypeId, codeId, mustBeFound, null);

        public static Task<bool> FindAsync(this GACode item, IOrm orm, int codeTypeId, int codeId, bool mustBeFound) 
            => FindAsync(item, orm, codeTypeId, codeId, mustBeFound, null);

        /// <summary>
        /// Writes the requested key into the item, so Select looks up that row, then reports
        /// whether it was found.
        /// </summary>
        public static bool Find(this GACode item, IOrm orm, int codeTypeId, int codeId, bool mustBeFound, IEnumerable<GACodeFieldIndex> fieldIndexes)
        {
            int savedCodeTypeId, savedCodeId;
            item.GetKey(out savedCodeTypeId, out savedCodeId);
            item.SetKey(codeTypeId, codeId);
            // The old key is put back only when Select returns false; if Select throws, the
            // exception propagates with the new key still set on the item.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;
            else
            {
                // Undoing the key change keeps a failed lookup from leaving the item pointing at a
                // key it was never loaded from.
                item.SetKey(savedCodeTypeId, savedCodeId);
                return false;
            }
        }

        /// <summary>
        /// Follows the same save, set and restore steps as the sync Find, with the restore waiting
        /// until SelectAsync completes.
        /// </summary>
        public static async Task<bool> FindAsync(this GACode item, IOrm orm, int codeTypeId, int codeId, bool mustBeFound, IEnumerable<GACodeFieldIndex> fieldIndexes) 
        {
            int savedCodeTypeId, savedCodeId;
            item.GetKey(out savedCodeTypeId, out savedCodeId);
            item.SetKey(codeTypeId, codeId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            else
            {
                item.SetKey(savedCodeTypeId, savedCodeId);
                return false;
            }
        }

        // select

        public static bool Select(this GACode item, IOrm orm, bool mustBeFound)
            => item.Select(orm, mustBeFound, null);

        public static Task<bool> SelectAsync(this GACode item, IOrm orm, bool mustBeFound)
            => item.SelectAsync(orm, mustBeFound, null);

        /// <summary>
        /// The item's own RecordData is passed together with the literal table name "GACode". A
        /// null fieldIndexes is not checked here but handed to NullableConvertAll.
        /// </summary>
        public static bool Select(this GACode item, IOrm orm, bool mustBeFound, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.Select(item.RecordData, mustBeFound, "GACode",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static Task<bool> SelectAsync(this GACode item, IOrm orm, bool mustBeFound, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.SelectAsync(item.RecordData, mustBeFound, "GACode",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        // insert

        public static void AddNew(this GACode item, IOrm orm)
            => AddNew(item, orm, null);

        public static Task AddNewAsync(this GACode item, IOrm orm)
            => AddNewAsync(item, orm, null);

        /// <summary>
        /// Both insert overloads forward the item's RecordData and the converted field list to
        /// IOrm.Insert; nothing comes back to the caller.
        /// </summary>
        public static void AddNew(this GACode item, IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static async Task AddNewAsync(this GACode item, IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        // update

        public static bool Update(this GACode item, IOrm orm)
            => item.Update(orm, null);

        public static Task<bool> UpdateAsync(this GACode item, IOrm orm)
            => item.UpdateAsync(orm, null);

        public static bool Update(this GACode item, IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static Task<bool> UpdateAsync(this GACode item, IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        // insert, or update if already exists

        public static bool InsertOrUpdate(this GACode item, IOrm orm)
            => item.InsertOrUpdate(orm, null);

        public static Task<bool> InsertOrUpdateAsync(this GACode item, IOrm orm)
            => item.InsertOrUpdateAsync(orm, null);

        public static bool InsertOrUpdate(this GACode item, IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static Task<bool> InsertOrUpdateAsync(this GACode item, IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        // delete

        public static bool Delete(this GACode item, IOrm orm, bool mustSucceed)
            => orm.Delete(item.RecordData, mustSucceed);

        public static Task<bool> DeleteAsync(this GACode item, IOrm orm, bool mustSucceed)
            => orm.DeleteAsync(item.RecordData, mustSucceed);

        /// <summary>
        /// Not an extension method: it builds a throwaway GACode holding only the two key values
        /// and deletes through it, so no loaded row is needed.
        /// </summary>
        public static bool Delete(IOrm orm, int codeTypeId, int codeId, bool mustSucceed)
        {
            var o = new GACode();
            o.SetKey(codeTypeId, codeId);
            return Delete(o, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int codeTypeId, int codeId, bool mustSucceed)
        {
            var o = new GACode();
            o.SetKey(codeTypeId, codeId);
            return DeleteAsync(o, orm, mustSucceed);
        }

        // keys

        public static void SetKey(this GACode item, int codeTypeId, int codeId)
        {
            // Sets only the two key properties; no other field of the row is changed.
            item.CodeTypeId = codeTypeId;
            item.CodeId = codeId;
        }

        /// <summary>
        /// Lets Find save the current key before overwriting it.
        /// </summary>
        public static void GetKey(this GACode item, out int codeTypeId, out int codeId)
        {
            codeTypeId = item.CodeTypeId;
            codeId = item.CodeId;
        }

        // bulk operations

        public static GACode[] FindAll(IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GACodeFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
            => FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

        public static Task<GACode[]> FindAllAsync(IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GACodeFieldIndex> orderByFieldIndexes, int topLimitCount) 
            => FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

        /// <summary>
        /// Reads rows using GACodeMetadata.Invariant and converts both field lists to ints.
        /// GACode.Create then turns each returned RecordData into a GACode. Only this overload and
        /// the async one take distinct; the shorter overloads always pass false.
        /// </summary>
        public static GACode[] FindAll(IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GACodeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
            => Utilities.ConvertAll(orm.ReadAll(GACodeMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition, 
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                topLimitCount, distinct), GACode.Create);

        /// <summary>
        /// Waits for ReadAllAsync to finish before ConvertAll maps the rows to GACode objects.
        /// </summary>
        public static async Task<GACode[]> FindAllAsync(IOrm orm, IEnumerable<GACodeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GACodeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
            => Utilities.ConvertAll(await orm.ReadAllAsync(GACodeMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition, 
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                topLimitCount, distinct), GACode.Create);

        public static int InsertAll(IOrm orm, IList<GACode> items)
            => InsertAll(orm, items, null);

        public static Task<int> InsertAllAsync(IOrm orm, IList<GACode> items)
            => InsertAllAsync(orm, items, null);

        /// <summary>
        /// Each item is reduced to its RecordData through GetRecordData before the whole batch goes
        /// to the IOrm. The int result is whatever IOrm.InsertAll returns.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<GACode> items, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static Task<int> InsertAllAsync(IOrm orm, IList<GACode> items, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static int UpdateAll(IOrm orm, IList<GACode> items)
            => UpdateAll(orm, items, null);

        public static Task<int> UpdateAllAsync(IOrm orm, IList<GACode> items)
            => UpdateAllAsync(orm, items, null);

        public static int UpdateAll(IOrm orm, IList<GACode> items, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static Task<int> UpdateAllAsync(IOrm orm, IList<GACode> items, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static int InsertOrUpdateAll(IOrm orm, IList<GACode> items)
            => InsertOrUpdateAll(orm, items, null);

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GACode> items)
            => InsertOrUpdateAllAsync(orm, items, null);

        public static int InsertOrUpdateAll(IOrm orm, IList<GACode> items, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GACode> items, IEnumerable<GACodeFieldIndex> fieldIndexes)
            => orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

        /// <summary>
        /// Unlike the other bulk calls, delete takes no field list; only the items' RecordData is
        /// passed.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<GACode> items)
            => orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));

        public static Task<int> DeleteAllAsync(IOrm orm, IList<GACode> items)
            => orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));

        // conversions

        static int CastFieldIndexToInt(GACodeFieldIndex index) => (int) index;

        /// <summary>
        /// Method-group target for ConvertAll, turning a list of GACode into the RecordData values
        /// that IOrm bulk calls take.
        /// </summary>
        static RecordData GetRecordData(GACode item) => item.RecordData;

    } // class GACodeOrm

    #region GACodeType class

	/// <summary>
	/// Provides access to tblGACodeType records, detached from a database.
	/// </summary>
	public sealed class GACodeType
    {
        /// <summary>
        /// The only state of a GACodeType; every property reads and writes through it, and readonly
        /// keeps it tied to one row for the object's lifetime.
        /// </summary>
        readonly RecordData _data;
        
        // constructors

		/// <summary>
		/// Constructs a new GACodeType detached from a database.
		/// </summary>
		public GACodeType()
        {
            // A new row is laid out from GACodeTypeMetadata.Invariant, so its fields follow the
            // order given there.
            _data = new RecordData(GACodeTypeMetadata.Invariant);
        }

		/// <summary>
		/// Constructs a new GACodeType over the given row of data, detached from a database.
		/// </summary>
		public GACodeType(RecordData data)
        {
            // Validation runs before the assignment, so a row that fails the check against
            // GACodeTypeMetadata.Invariant is never stored.
            Utilities.ValidateRecordData(data, GACodeTypeMetadata.Invariant);
            _data = data;
        }

        // mapping

        /// <summary>
        /// Maps a record data to a new instance of this item.
        /// </summary>
        public static GACodeType Create(RecordData data)
        {
            return new GACodeType(data);
        }

       	/// <summary>
       	/// Exposes the wrapped row so the IOrm extensions and bulk calls can pass it on.
       	/// </summary>
       	public RecordData RecordData
		{
			get { return _data; }
		}

        /// <summary>
        /// Produces a new copy of this item, including cloned underlying data.
        /// </summary>
        public GACodeType Clone()
            => Create(_data.Clone());

        /// <summary>
        /// Gets or sets the codeTypeId.
        /// </summary>
		public Int32 CodeTypeId
		{
			// Position 0 is fldCodeType in GACodeTypeMetadata's field list; reordering that list
			// would change which column this property touches.
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
		public String Description
		{
			// Position 1 is fldDescription in the metadata field list.
			get { return _data.GetString(1); }
			set { _data.SetString(1, value); }
		}

        /// <summary>
        /// Gets or sets the sortOrder.
        /// </summary>
		public Int32 SortOrder
		{
			// Position 2 is fldSortOrder, the third entry in the metadata field list.
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
		}

    } // class GACodeType

    #endregion
}
