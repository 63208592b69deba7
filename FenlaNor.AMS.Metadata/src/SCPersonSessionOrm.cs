/*
 * Adds typed create, read, update and delete calls for SCPersonSession on top of a generic IOrm,
 * each in a blocking form and a Task-returning form. Every call hands the item's RecordData to the
 * matching IOrm method. Optional SCPersonSessionFieldIndex lists are first converted to plain
 * ints, and the shorter overloads pass null for the list. Find and the id-based Delete use SetKey
 * to write PersonSessionId into the record before calling the ORM. FindAll reads rows using
 * SCPersonSessionMetadata.Invariant and wraps each returned RecordData with
 * SCPersonSession.Create.
 */
using DalneTor.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    public static class SCPersonSessionOrm
    {
        public static bool Find(this SCPersonSession item, IOrm orm, int personSessionId, bool mustBeFound = false)
        {
            // mustBeFound defaults to false only in this overload; FindAsync requires the caller
            // to pass it.
            return Find(
                item,
                orm,
                personSessionId,
                mustBeFound,
                null
            );
        }

        public static Task<bool> FindAsync(this SCPersonSession item, IOrm orm, int personSessionId, bool mustBeFound)
        {
            // Passes null as the field list, as the blocking short overload does, and returns the
            // longer overload's task without awaiting it.
            return FindAsync(
                item,
                orm,
                personSessionId,
                mustBeFound,
                null
            );
        }

        public static bool Find(this SCPersonSession item, IOrm orm, int personSessionId, bool mustBeFound, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            // The current key is saved so that a lookup returning false leaves the item's id as it
            // was. For example, an item holding 7 and asked for 42 is set to 42; if Select returns
            // false, it is set back to 7. Other columns are not saved.
            int _personSessionId;
            GetKey(item, out _personSessionId);
            // Select takes no id parameter, so the wanted key must be in item.RecordData before
            // the call.
            SetKey(item, personSessionId);
            if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
            // Only the false path restores the key. If Select throws, this line is not reached and
            // the item keeps the requested id.
            SetKey(item, _personSessionId);
            return false;
        }

        public static async Task<bool> FindAsync(this SCPersonSession item, IOrm orm, int personSessionId, bool mustBeFound, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            int _personSessionId;
            // Same save, set and restore steps as Find; the restore runs after the awaited
            // SelectAsync returns false.
            GetKey(item, out _personSessionId);
            SetKey(item, personSessionId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, _personSessionId);
            return false;
        }

        // select methods

        public static bool Select(this SCPersonSession item, IOrm orm, bool mustBeFound)
        {
            // Passes null for the field list; what null selects is left to the ORM.
            return Select(
                item,
                orm,
                mustBeFound,
                null
            );
        }

        public static Task<bool> SelectAsync(this SCPersonSession item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(
                item,
                orm,
                mustBeFound,
                null
            );
        }

        public static bool Select(
            this SCPersonSession item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            // Each enum entry in fieldIndexes goes through CastFieldIndexToInt, and null is handed
            // to NullableConvertAll as it is. The ORM gets the record, mustBeFound and the fixed
            // name "SCPersonSession".
            return orm.Select(item.RecordData, mustBeFound, "SCPersonSession", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(
            this SCPersonSession item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            // Returns the ORM's task directly rather than awaiting it, unlike AddNewAsync below.
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCPersonSession", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // add new methods

        public static void AddNew(this SCPersonSession item, IOrm orm)
        {
            // Passes null for the field list, so the insert gets no column subset from this layer.
            AddNew(
                item,
                orm,
                null
            );
        }

        public static Task AddNewAsync(this SCPersonSession item, IOrm orm)
        {
            return AddNewAsync(
                item,
                orm,
                null
            );
        }

        public static void AddNew(
            this SCPersonSession item,
            IOrm orm,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            // The optional enum list is handed over as ints, in the form every other call here
            // uses.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(
            this SCPersonSession item,
            IOrm orm,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            // This method awaits, so its Task completes only once the ORM's insert task has
            // completed.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // update methods

        public static bool Update(this SCPersonSession item, IOrm orm)
        {
            return Update(
                item,
                orm,
                null
            );
        }
        public static Task<bool> UpdateAsync(this SCPersonSession item, IOrm orm)
        {
            return UpdateAsync(
                item,
                orm,
                null
            );
        }

        public static bool Update(
            this SCPersonSession item,
            IOrm orm,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            // The ORM's bool result is returned unchanged; this layer adds no check of its own.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<bool> UpdateAsync(
            this SCPersonSession item,
            IOrm orm,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // insert or update methods

        public static bool InsertOrUpdate(this SCPersonSession item, IOrm orm)
        {
            return InsertOrUpdate(
                item,
                orm,
                null
            );
        }
        public static Task<bool> InsertOrUpdateAsync(this SCPersonSession item, IOrm orm)
        {
            return InsertOrUpdateAsync(
                item,
                orm,
                null
            );
        }

        public static bool InsertOrUpdate(
            this SCPersonSession item,
            IOrm orm,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            // Any choice between insert and update happens inside the ORM; only the record and the
            // optional field ints are passed.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<bool> InsertOrUpdateAsync(
            this SCPersonSession item,
            IOrm orm,
            IEnumerable<SCPersonSessionFieldIndex> fieldIndexes
        )
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // delete methods

        public static bool Delete(this SCPersonSession item, IOrm orm, bool mustSucceed)
        {
            // Delete takes no field list; the record and mustSucceed go to the ORM unchanged.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCPersonSession item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        public static bool Delete(IOrm orm, int personSessionId, bool mustSucceed)
        {
            // A fresh item carries only the requested id, and every other column keeps the default
            // it got at construction. This lets callers delete by id without reading the row
            // first.
            var item = new SCPersonSession();
            SetKey(item, personSessionId);
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int personSessionId, bool mustSucceed)
        {
            var item = new SCPersonSession();
            SetKey(item, personSessionId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        // key methods

        public static void SetKey(this SCPersonSession item, int personSessionId)
        {
            // PersonSessionId is the only value Find and the id-based Delete write, and GetKey
            // reads the same property back. A change to the key belongs in this pair.
            item.PersonSessionId = personSessionId;
        }

        public static void GetKey(this SCPersonSession item, out int personSessionId)
        {
            personSessionId = item.PersonSessionId;
        }

        // find all methods

        public static SCPersonSession[] FindAll(IOrm orm, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Defaults: no field list, no SQL condition, no order list, topLimitCount -1 and
            // distinct false. The -1 goes to ReadAll unchanged. FindAllAsync offers no defaults,
            // so its callers pass every argument.
            return FindAll(
                orm,
                fieldIndexes,
                sqlCondition,
                orderByFieldIndexes,
                topLimitCount,
                false
            );
        }

        public static Task<SCPersonSession[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(
                orm,
                fieldIndexes,
                sqlCondition,
                orderByFieldIndexes,
                topLimitCount,
                false
            );
        }

        public static SCPersonSession[] FindAll(IOrm orm, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // sqlCondition is passed on as raw text, while the field and order lists become ints.
            // The invariant metadata tells ReadAll which table description to use.
            var dataList = orm.ReadAll(
                    SCPersonSessionMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                );
            // Each RecordData from the ORM is wrapped by SCPersonSession.Create, giving one item
            // for each record returned.
            var items = Utilities.ConvertAll(dataList, SCPersonSession.Create);
            return items;
        }

        public static async Task<SCPersonSession[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonSessionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Same arguments as the blocking FindAll; the await finishes before the records are
            // wrapped.
            var dataList = await orm
                .ReadAllAsync(
                    SCPersonSessionMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                );
            var items = Utilities.ConvertAll(dataList, SCPersonSession.Create);
            return items;
        }

        // batch methods

        public static int InsertAll(IOrm orm, IList<SCPersonSession> items)
        {
            return InsertAll(
                orm,
                items,
                null
            );
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCPersonSession> items)
        {
            return InsertAllAsync(
                orm,
                items,
                null
            );
        }

        public static int InsertAll(IOrm orm, IList<SCPersonSession> items, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            // Items are reduced to their RecordData through GetRecordData, and the ORM's int
            // result is returned as is.
            return orm.InsertAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCPersonSession> items, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static int UpdateAll(IOrm orm, IList<SCPersonSession> items)
        {
            return UpdateAll(
                orm,
                items,
                null
            );
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonSession> items)
        {
            return UpdateAllAsync(
                orm,
                items,
                null
            );
        }

        public static int UpdateAll(IOrm orm, IList<SCPersonSession> items, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            // Same conversion as InsertAll, with UpdateAll on the ORM side.
            return orm.UpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonSession> items, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonSession> items)
        {
            return InsertOrUpdateAll(
                orm,
                items,
                null
            );
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonSession> items)
        {
            return InsertOrUpdateAllAsync(
                orm,
                items,
                null
            );
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonSession> items, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            // Same conversion again; the choice between insert and update for each record is made
            // by the ORM.
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonSession> items, IEnumerable<SCPersonSessionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static int DeleteAll(IOrm orm, IList<SCPersonSession> items)
        {
            // DeleteAll takes no field list, so only the converted records are passed.
            return orm.DeleteAll(
                Utilities.ConvertAll(items, GetRecordData)
            );
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCPersonSession> items)
        {
            return orm.DeleteAllAsync(
                Utilities.ConvertAll(items, GetRecordData)
            );
        }

        private static int CastFieldIndexToInt(SCPersonSessionFieldIndex index)
        {
            // The ORM receives the enum member's numeric value unchanged, so that value is what
            // every method here passes as the column number.
            return (int)index;
        }

        private static RecordData GetRecordData(SCPersonSession item)
        {
            // Converter handed to Utilities.ConvertAll by the batch methods; it returns the item's
            // own record.
            return item.RecordData;
        }
    }
}
