/*
 * Describes the tblLegalAgreement table as metadata that is built once when the type is first
 * used, and gives LegalAgreement wrappers their database operations through extension methods on
 * an IOrm. The table has twenty fields, a key made of the first field, one foreign key and no
 * indexes. Every ORM call hands over the wrapper's RecordData, and any LegalAgreementFieldIndex
 * lists are first turned into slot numbers by CastFieldIndexToInt. Overloads without a field list
 * pass null. Batch methods first map each item to its RecordData through GetRecordData.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
    public static class LegalAgreementMetadata
    {
        /// <summary>
        /// GetInvariantMetadata passes this name to the RecordInvariantMetadata it builds, so the
        /// shared metadata carries the same table name.
        /// </summary>
        public const string TableName = "tblLegalAgreement";
        /// <summary>
        /// FindAll passes this object to ReadAll, so all rows it reads are described by this one
        /// shared layout.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        /// <summary>
        /// Wraps the same invariant object that Invariant returns, so the two properties always
        /// agree on the field layout.
        /// </summary>
        public static RecordMetadata Instance { get { return _instance; } }
        /// <summary>
        /// Builds the shared table description once; GetFields, GetPrimaryKey and GetForeignKeys
        /// all refer to fields by their position in one array.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata() { return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes()); }
        /// <summary>
        /// The field list has twenty slots, 0 to 19; the foreign key and the primary key below both
        /// count on these positions.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields() 
        {
            // Array position is the slot number used by the LegalAgreement accessors and by the
            // field-index casts; inserting or reordering an entry shifts every later slot.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldLegalAgreementId", 0),
                new FieldInvariantMetadata("fldText", "An Agreement", 0),
                new FieldInvariantMetadata("fldUrl", "", 150),
                new FieldInvariantMetadata("fldFrequency", 0),
                new FieldInvariantMetadata("fldTitle", "Agreement", 50),
                new FieldInvariantMetadata("fldPrivacyTitle", "Statement", 50),
                new FieldInvariantMetadata("fldAcceptButtonText", "I Accept", 60),
                new FieldInvariantMetadata("fldCancelButtonText", "I Do NOT Accept", 60),
                new FieldInvariantMetadata("fldPrivacyButtonText", "Submit Request", 60),
                new FieldInvariantMetadata("fldShowPrivacyAcceptButton", false),
                new FieldInvariantMetadata("fldPrivacyConfirmationText", "Are you sure you wish to submit this request?", 0),
                new FieldInvariantMetadata("fldPrivacyNotificationEmailToList", "", 128),
                new FieldInvariantMetadata("fldPrivacyNotificationEmailSubject", "", 0),
                new FieldInvariantMetadata("fldPrivacyNotificationEmailBody", "", 0),
                new FieldInvariantMetadata("fldUseForPrivacy", false),
                new FieldInvariantMetadata("fldPrivacySortOrder", 0),
                new FieldInvariantMetadata("fldUseForClickThrough", false),
                new FieldInvariantMetadata("fldClickThroughSortOrder", 0),
                new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
                new FieldInvariantMetadata("fldDateUpdatedUtc", FP.UnknownDate),
            };
        }
        /// <summary>
        /// Must agree with SetKey and GetKey in LegalAgreementOrm, which read and write only
        /// LegalAgreementId.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey() 
        {
            // The key is given as the count of leading fields, so 1 makes fldLegalAgreementId,
            // slot 0, the only key column; SetKey and GetKey use just that field.
            return new RecordPrimaryKey(1);
        }
        /// <summary>
        /// The table has no secondary indexes here.
        /// </summary>
        private static RecordIndex[] GetIndexes() 
        {
            // Null is passed into the RecordInvariantMetadata constructor as it is, not as an
            // empty array.
            return null;
        }
        /// <summary>
        /// One foreign key: slot 18 is fldUpdatedById, tied to fldPerson in tblPerson. Moving
        /// fields in GetFields without changing 18 would point the key at another column.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys() 
        {
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(18, "fldPerson"), "tblPerson"),
            };
        }
        /// <summary>
        /// Declared after the helper methods it calls; static initializers run in textual order, so
        /// _instance below sees the built invariant and not null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Built from the already created invariant, so both static fields share one field layout.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
    public static class LegalAgreementOrm
    {
        /// <summary>
        /// Passes null as the field list, so Find hands Select a null list.
        /// </summary>
        public static bool Find(this LegalAgreement item, IOrm orm, int legalAgreementId, bool mustBeFound) { return Find(item, orm, legalAgreementId, mustBeFound, null); }
        /// <summary>
        /// Async form of the null-field-list Find; the returned task comes from the full FindAsync.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> FindAsync(this LegalAgreement item, IOrm orm, int legalAgreementId, bool mustBeFound) { return FindAsync(item, orm, legalAgreementId, mustBeFound, null); }
        /// <summary>
        /// Changes the key only for the lookup: on success the item holds the loaded row, and on a
        /// miss the earlier key is put back, so a failed search leaves the key as it was.
        /// </summary>
        public static bool Find(this LegalAgreement item, IOrm orm, int legalAgreementId, bool mustBeFound, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        { 
            // The current key is read before it is overwritten, so a miss can restore it; for
            // example, with key 5, a search for 9 that fails leaves the item at 5.
            int savedLegalAgreementId;
            item.GetKey(out savedLegalAgreementId);
            item.SetKey(legalAgreementId);
            // Whether a miss returns false or raises depends on mustBeFound in the ORM; the key is
            // put back only when Select returns false.
            if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
            // Only the key is restored; any other field the failed Select may have touched is left
            // as it stands.
            item.SetKey(savedLegalAgreementId);
            return false;
        }
        /// <summary>
        /// Same save-and-restore of the key as the synchronous Find, across the await.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this LegalAgreement item, IOrm orm, int legalAgreementId, bool mustBeFound, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        { 
            // Taken before the await, so the restore uses the key the item held when the call
            // began.
            int savedLegalAgreementId;
            item.GetKey(out savedLegalAgreementId);
            item.SetKey(legalAgreementId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
            // Runs after the await only when SelectAsync returned false.
            item.SetKey(savedLegalAgreementId);
            return false;
        }
        /// <summary>
        /// Loads by whatever key the item already holds; Find is the form that sets the key first.
        /// </summary>
        public static bool Select(this LegalAgreement item, IOrm orm, bool mustBeFound) { return Select(item, orm, mustBeFound, null); }
        /// <summary>
        /// Returns the ORM's task directly, without an await in this method.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this LegalAgreement item, IOrm orm, bool mustBeFound) { return SelectAsync(item, orm, mustBeFound, null); }
        /// <summary>
        /// A null fieldIndexes is passed on as null; NullableConvertAll is used so that null and an
        /// empty list stay distinct for the ORM.
        /// </summary>
        public static bool Select(this LegalAgreement item, IOrm orm, bool mustBeFound, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            // The item's RecordData is passed in, so the ORM fills this item and not a copy.
            return orm.Select(item.RecordData, mustBeFound, "LegalAgreement", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<bool> SelectAsync(this LegalAgreement item, IOrm orm, bool mustBeFound, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "LegalAgreement", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// A null field list is passed on to Insert unchanged.
        /// </summary>
        public static void AddNew(this LegalAgreement item, IOrm orm) { AddNew(item, orm, null); }
        public static System.Threading.Tasks.Task AddNewAsync(this LegalAgreement item, IOrm orm) { return AddNewAsync(item, orm, null); }
        /// <summary>
        /// Unlike Update and InsertOrUpdate, this returns nothing, so a failure can show only as an
        /// exception from the ORM.
        /// </summary>
        public static void AddNew(this LegalAgreement item, IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Awaits the insert so that the returned task completes only after InsertAsync does.
        /// </summary>
        public static async System.Threading.Tasks.Task AddNewAsync(this LegalAgreement item, IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// A null field list is passed on to Update unchanged.
        /// </summary>
        public static bool Update(this LegalAgreement item, IOrm orm) { return Update(item, orm, null); }
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this LegalAgreement item, IOrm orm) { return UpdateAsync(item, orm, null); }
        /// <summary>
        /// The bool comes straight from orm.Update.
        /// </summary>
        public static bool Update(this LegalAgreement item, IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this LegalAgreement item, IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// A null field list is passed on to InsertOrUpdate unchanged.
        /// </summary>
        public static bool InsertOrUpdate(this LegalAgreement item, IOrm orm) { return InsertOrUpdate(item, orm, null); }
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this LegalAgreement item, IOrm orm) { return InsertOrUpdateAsync(item, orm, null); }
        /// <summary>
        /// Which of insert or update happens is decided inside the ORM from the RecordData; this
        /// method only forwards it.
        /// </summary>
        public static bool InsertOrUpdate(this LegalAgreement item, IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this LegalAgreement item, IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes) 
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Takes no field list; the whole RecordData, including its key, is handed to the ORM.
        /// </summary>
        public static bool Delete(this LegalAgreement item, IOrm orm, bool mustSucceed) { return orm.Delete(item.RecordData, mustSucceed); }
        public static System.Threading.Tasks.Task<bool> DeleteAsync(this LegalAgreement item, IOrm orm, bool mustSucceed) { return orm.DeleteAsync(item.RecordData, mustSucceed); }
        /// <summary>
        /// Deletes by key alone: a new item gets the defaults, only the key field is set, and no
        /// read happens first.
        /// </summary>
        public static bool Delete(IOrm orm, int legalAgreementId, bool mustSucceed) 
        {
            LegalAgreement item = new LegalAgreement();
            item.SetKey(legalAgreementId);
            return item.Delete(orm, mustSucceed);
        }
        /// <summary>
        /// Same key-only delete as the synchronous form; the task from DeleteAsync is returned
        /// without an await.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int legalAgreementId, bool mustSucceed) 
        {
            LegalAgreement item = new LegalAgreement();
            item.SetKey(legalAgreementId);
            return item.DeleteAsync(orm, mustSucceed);
        }
        /// <summary>
        /// Writes only LegalAgreementId, which matches the one-field primary key declared in
        /// LegalAgreementMetadata.
        /// </summary>
        public static void SetKey(this LegalAgreement item, int legalAgreementId)
        {
            item.LegalAgreementId = legalAgreementId;
        }
        /// <summary>
        /// Returns the key by out parameter, which is how Find and FindAsync save it before a
        /// search.
        /// </summary>
        public static void GetKey(this LegalAgreement item, out int legalAgreementId)
        {
            legalAgreementId = item.LegalAgreementId;
        }
        /// <summary>
        /// Each default is passed on as is: null lists, a null condition and a topLimitCount of -1,
        /// with distinct set to false.
        /// </summary>
        public static LegalAgreement[] FindAll(IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<LegalAgreementFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// Unlike the synchronous form, this overload has no default values, so every argument must
        /// be given.
        /// </summary>
        public static System.Threading.Tasks.Task<LegalAgreement[]> FindAllAsync(IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LegalAgreementFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// topLimitCount and distinct are passed straight to ReadAll; every returned row is wrapped
        /// through Create, so it passes the same layout check as the RecordData constructor.
        /// </summary>
        public static LegalAgreement[] FindAll(IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LegalAgreementFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The table layout comes from LegalAgreementMetadata.Invariant, and both field lists
            // go through the same null-keeping conversion.
            return Utilities.ConvertAll(
                orm.ReadAll(LegalAgreementMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                LegalAgreement.Create);
        }
        /// <summary>
        /// ConvertAll runs only after ReadAllAsync has completed, on the array it returned.
        /// </summary>
        public static async System.Threading.Tasks.Task<LegalAgreement[]> FindAllAsync(IOrm orm, IEnumerable<LegalAgreementFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LegalAgreementFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(LegalAgreementMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                LegalAgreement.Create);
        }
        /// <summary>
        /// A null field list is passed on; the int returned is whatever count orm.InsertAll gives
        /// back.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<LegalAgreement> items)
        {
            return InsertAll(orm, items, null);
        }
        /// <summary>
        /// Returns the task from the full InsertAllAsync without awaiting it.
        /// </summary>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<LegalAgreement> items)
        {
            return InsertAllAsync(orm, items, null);
        }
        /// <summary>
        /// The wrappers' own RecordData objects are handed over, not copies, so values the ORM
        /// writes into them are visible through the items.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<LegalAgreement> items, IEnumerable<LegalAgreementFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<LegalAgreement> items, IEnumerable<LegalAgreementFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// A null field list is passed on to UpdateAll unchanged.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<LegalAgreement> items)
        {
            return UpdateAll(orm, items, null);
        }
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<LegalAgreement> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Each item is mapped to its own RecordData, so the ORM works on the objects the items
        /// hold.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<LegalAgreement> items, IEnumerable<LegalAgreementFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<LegalAgreement> items, IEnumerable<LegalAgreementFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// A null field list is passed on to InsertOrUpdateAll unchanged.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<LegalAgreement> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LegalAgreement> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Same mapping of items to RecordData as UpdateAll, with the list handed to
        /// InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<LegalAgreement> items, IEnumerable<LegalAgreementFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LegalAgreement> items, IEnumerable<LegalAgreementFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Takes no field list; whole records are handed to the ORM, as in the single Delete.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<LegalAgreement> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }
        /// <summary>
        /// Returns the ORM's task directly, without an await in this method.
        /// </summary>
        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<LegalAgreement> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }
        /// <summary>
        /// The enum values must equal the slot positions in GetFields for this cast to pick the
        /// right field.
        /// </summary>
        private static int CastFieldIndexToInt(LegalAgreementFieldIndex index) { return (int)index; }
        /// <summary>
        /// Used as the converter for every batch method, so each item in the list must be non-null
        /// for its RecordData to be read.
        /// </summary>
        private static RecordData GetRecordData(LegalAgreement item)
        {
            return item.RecordData;
        }
    }
}
