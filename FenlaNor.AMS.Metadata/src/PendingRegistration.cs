/*
 * Maps one row of tblPendingRegistration onto a typed object and gives it database operations.
 * PendingRegistration holds a single RecordData and reads or writes each column by its position in
 * that record. PendingRegistrationMetadata builds the table description once, in static fields:
 * the column list, primary key and foreign keys that each record is created or checked against.
 * PendingRegistrationOrm adds extension and static methods that hand the wrapped RecordData to an
 * IOrm to select, insert, update, insert-or-update and delete, singly or in lists, each with a
 * synchronous and a Task-returning form. The position numbers in the properties must match the
 * order of the array in GetFields.
 */
using System;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata {

    using Orm = DalneTor.Metadata.IOrm;
    using RecordData = DalneTor.Metadata.RecordData;

    #region Class PendingRegistration

    /// <summary>
    /// Typed view over one RecordData with no other state, so every property read or write goes
    /// straight to that record, and two wrappers around the same RecordData see each other's
    /// changes.
    /// </summary>
    public sealed class PendingRegistration {

        /// <summary>
        /// Set only in the constructors and readonly, so the wrapper can never be pointed at
        /// another record, though the record's contents can still change.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Creates its own record from the table's invariant metadata, which is why no validation
        /// step is needed here, unlike the other constructor.
        /// </summary>
        public PendingRegistration()
        {
            _data = new RecordData(PendingRegistrationMetadata.Invariant);
        }

        public PendingRegistration(RecordData data)
        {
            // The incoming record is checked against this table's layout before it is kept,
            // because every property below reads by fixed position. The record itself is stored,
            // not copied, so the caller still shares it with this wrapper.
            Utilities.ValidateRecordData(data, PendingRegistrationMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Method-group form of the validating constructor; FindAll uses it to turn each RecordData
        /// the ORM returns into a wrapper.
        /// </summary>
        public static PendingRegistration Create(RecordData data)
        {
            return new PendingRegistration(data);
        }

        /// <summary>
        /// Exposes the same record instance the properties use; the ORM methods pass this object to
        /// IOrm, so edits made through it are what gets saved.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Wraps _data.Clone() rather than _data itself and goes through Create, so the cloned
        /// record is validated against the table layout like any other.
        /// </summary>
        public PendingRegistration Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Position 0, the first entry in GetFields (fldPendingRegistration); SetKey and GetKey in
        /// PendingRegistrationOrm read and write the key through this property.
        /// </summary>
        public int PendingRegistrationId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int PersonId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public String FirstName
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        public String LastName
        {
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }

        /// <summary>
        /// Position 4; its entry in GetFields is built with DalneTor.Core.FP.UnknownDate, as are
        /// the two UTC date columns.
        /// </summary>
        public DateTime DOB
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        /// <summary>
        /// Position 5; its metadata entry is built with 1, where most id columns use FP.UnknownId.
        /// </summary>
        public int GenderId
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public String TelephoneHome
        {
            get { return _data.GetString(6); }
            set { _data.SetString(6, value); }
        }

        public String TelephoneMobile
        {
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }

        public String EMail
        {
            get { return _data.GetString(8); }
            set { _data.SetString(8, value); }
        }

        public String LinkCode
        {
            get { return _data.GetString(9); }
            set { _data.SetString(9, value); }
        }

        /// <summary>
        /// Position 10; the foreign key declared for this position points at tblCode.fldCode,
        /// limited by the condition fldCodeType=17.
        /// </summary>
        public int CountryId
        {
            get { return _data.GetInt32(10); }
            set { _data.SetInt32(10, value); }
        }

        /// <summary>
        /// Position 12, not 11: the properties are declared out of column order, and TournamentId
        /// further down holds position 11. When adding a column, take its position from the
        /// GetFields array, not from the order of these properties.
        /// </summary>
        public bool IncludeQualifying
        {
            get { return _data.GetBoolean(12); }
            set { _data.SetBoolean(12, value); }
        }

        public bool IncludeMainDraw
        {
            get { return _data.GetBoolean(13); }
            set { _data.SetBoolean(13, value); }
        }

        public int RegistrationStatusId
        {
            get { return _data.GetInt32(14); }
            set { _data.SetInt32(14, value); }
        }

        /// <summary>
        /// Position 11, between CountryId and IncludeQualifying in GetFields; its foreign key to
        /// tblTournament is declared without the ignore-values list that the person keys use.
        /// </summary>
        public int TournamentId
        {
            get { return _data.GetInt32(11); }
            set { _data.SetInt32(11, value); }
        }

        /// <summary>
        /// Position 15; like ModifiedById (17) and PersonId (1), it has a foreign key to tblPerson
        /// with FP.UnknownId in its ignore list.
        /// </summary>
        public int CreatedById
        {
            get { return _data.GetInt32(15); }
            set { _data.SetInt32(15, value); }
        }

        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime(16); }
            set { _data.SetDateTime(16, value); }
        }

        public int ModifiedById
        {
            get { return _data.GetInt32(17); }
            set { _data.SetInt32(17, value); }
        }

        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime(18); }
            set { _data.SetDateTime(18, value); }
        }

        /// <summary>
        /// Position 19; the only string column whose metadata length argument is 0, where the
        /// others give 20, 30 or 64.
        /// </summary>
        public String Notes
        {
            get { return _data.GetString(19); }
            set { _data.SetString(19, value); }
        }

        public String MembershipNumber
        {
            get { return _data.GetString(20); }
            set { _data.SetString(20, value); }
        }

        public int AreaId
        {
            get { return _data.GetInt32(21); }
            set { _data.SetInt32(21, value); }
        }

        public int Rank1
        {
            get { return _data.GetInt32(22); }
            set { _data.SetInt32(22, value); }
        }

        public int Rank2
        {
            get { return _data.GetInt32(23); }
            set { _data.SetInt32(23, value); }
        }

        public bool Agree
        {
            get { return _data.GetBoolean(24); }
            set { _data.SetBoolean(24, value); }
        }

        public bool IsMeritBased
        {
            get { return _data.GetBoolean(25); }
            set { _data.SetBoolean(25, value); }
        }

        public int MeritFromTournamentId
        {
            get { return _data.GetInt32(26); }
            set { _data.SetInt32(26, value); }
        }

        /// <summary>
        /// Position 27, the last entry in GetFields; a new column would take position 28 and need a
        /// matching entry appended at the end of that array.
        /// </summary>
        public int AgeDivision
        {
            get { return _data.GetInt32(27); }
            set { _data.SetInt32(27, value); }
        }

    }

    #endregion // Class PendingRegistration

    #region Class PendingRegistrationMetadata

    /// <summary>
    /// Builds the table description once and hands it out read-only; PendingRegistration uses
    /// Invariant to create and validate records, and FindAll passes it to IOrm.ReadAll.
    /// </summary>
    public static class PendingRegistrationMetadata {

        public const String TableName = "tblPendingRegistration";

        /// <summary>
        /// Must stay above _instance: static field initializers run in text order, so _instance
        /// receives this already-built object. Moving this line below _instance would hand
        /// RecordMetadata a null.
        /// </summary>
        private static readonly DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        public static DalneTor.Metadata.RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        /// <summary>
        /// Wraps the same invariant object, so Invariant and Instance describe one table layout.
        /// </summary>
        private static readonly DalneTor.Metadata.RecordMetadata _instance = new DalneTor.Metadata.RecordMetadata(_invariantInstance);

        public static DalneTor.Metadata.RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Runs during static initialization, so an exception from any helper here surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new DalneTor.Metadata.RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
        {
            // The array index of each entry is the position the PendingRegistration properties
            // pass to GetInt32, GetString and the like, and the position the foreign keys use.
            // Entries must not be reordered or removed without renumbering both. String entries
            // carry two arguments after the name, for example "" and 30 for fldFirstName.
            return new DalneTor.Metadata.FieldInvariantMetadata[] {
                new DalneTor.Metadata.FieldInvariantMetadata("fldPendingRegistration", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldPerson", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldFirstName", "", 30),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLastName", "", 30),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDOB", DalneTor.Core.FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldGender", 1),
                new DalneTor.Metadata.FieldInvariantMetadata("fldTelephoneHome", "", 20),
                new DalneTor.Metadata.FieldInvariantMetadata("fldTelephoneMobile", "", 20),
                new DalneTor.Metadata.FieldInvariantMetadata("fldEMail", "", 64),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLinkCode", "", 20),
                new DalneTor.Metadata.FieldInvariantMetadata("fldCountry", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldTournament", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIncludeQualifying", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIncludeMainDraw", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRegistrationStatus", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateCreatedUTC", DalneTor.Core.FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateModifiedUTC", DalneTor.Core.FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldNotes", "", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldMembershipNumber", "", 20),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAreaId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRank1", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRank2", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAgree", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsMeritBased", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldMeritFromTournamentId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAgeDivision", FP.UnknownId),
            };
        }

        private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            // SetKey and GetKey treat only PendingRegistrationId, at position 0, as the key.
            return new DalneTor.Metadata.RecordPrimaryKey(1);
        }

        private static DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            // No indexes are declared for this table; null is passed to RecordInvariantMetadata
            // rather than an empty array.
            return null;
        }

        private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            // One array shared by the three person foreign keys (positions 1, 15 and 17); it lists
            // FP.UnknownId, which is also the value those columns are built with in GetFields.
            var ignoreValues = new int[] { FP.UnknownId };
            // The first argument of each RecordForeignKeyField is the column position from
            // GetFields, paired with the column name in the referenced table. Position 10
            // (fldCountry) matches tblCode.fldCode, with its condition built by string
            // concatenation: "fldCodeType=" + 17 gives "fldCodeType=17".
            return new DalneTor.Metadata.RecordForeignKey[] {
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(1, "fldPerson", ignoreValues), "tblPerson"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(10, "fldCode"), "tblCode", "", "fldCodeType="+17, true),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(11, "fldTournament"), "tblTournament"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(15, "fldPerson", ignoreValues), "tblPerson"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(17, "fldPerson", ignoreValues), "tblPerson"),
            };
        }

    }

    #endregion // Class PendingRegistrationMetadata

    #region Class PendingRegistrationOrm

    /// <summary>
    /// Extension and static methods that connect a PendingRegistration to an IOrm. Each operation
    /// passes the wrapped RecordData and converts the typed field-index sequences to ints.
    /// Overloads without fieldIndexes pass null, and each synchronous method has a Task-returning
    /// twin with the same steps.
    /// </summary>
    public static class PendingRegistrationOrm {

        // --- Search by primary key

        public static bool Find(this PendingRegistration item, Orm orm, int pendingRegistrationId, bool mustBeFound)
        {
            return Find(item, orm, pendingRegistrationId, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(this PendingRegistration item, Orm orm, int pendingRegistrationId, bool mustBeFound)
        {
            return FindAsync(item, orm, pendingRegistrationId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row with key pendingRegistrationId into item. Select receives no key argument,
        /// only the record, so the key is written into the item first. If Select returns false, the
        /// previous key is put back. Example: item holds key 7, Find(orm, 12, false) misses, and
        /// the key returns to 7.
        /// </summary>
        public static bool Find(this PendingRegistration item, Orm orm, int pendingRegistrationId, bool mustBeFound, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            int savedPendingRegistrationId;
            item.GetKey(out savedPendingRegistrationId);

            item.SetKey(pendingRegistrationId);

            // If Select throws instead of returning false, control leaves before the restore
            // below, so the item keeps the requested key.
            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }

            item.SetKey(savedPendingRegistrationId);

            return false;
        }

        /// <summary>
        /// Same save, set, select and restore steps as Find. The restore runs only after the
        /// awaited SelectAsync completes with false, so code reading the item while the task is
        /// pending sees the new key.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this PendingRegistration item, Orm orm, int pendingRegistrationId, bool mustBeFound, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            int savedPendingRegistrationId;
            item.GetKey(out savedPendingRegistrationId);

            item.SetKey(pendingRegistrationId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
                return true;
            }

            item.SetKey(savedPendingRegistrationId);

            return false;
        }

        // --- Select

        public static bool Select(this PendingRegistration item, Orm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this PendingRegistration item, Orm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }


        /// <summary>
        /// Passes the fixed name "PendingRegistration" alongside the record; fieldIndexes, when
        /// given, is turned into ints by CastFieldIndexToInt before it reaches IOrm.Select.
        /// </summary>
        public static bool Select(this PendingRegistration item, Orm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "PendingRegistration", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this PendingRegistration item, Orm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "PendingRegistration", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // ---I/U/I(U) single item modification

        public static void AddNew(this PendingRegistration item, Orm orm)
        {
            AddNew(item, orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this PendingRegistration item, Orm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the record as it stands and returns nothing, unlike Update and InsertOrUpdate,
        /// which pass back the bool from IOrm.
        /// </summary>
        public static void AddNew(this PendingRegistration item, Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async System.Threading.Tasks.Task AddNewAsync(this PendingRegistration item, Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this PendingRegistration item, Orm orm)
        {
            return Update(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this PendingRegistration item, Orm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        public static bool Update(this PendingRegistration item, Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this PendingRegistration item, Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this PendingRegistration item, Orm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this PendingRegistration item, Orm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this PendingRegistration item, Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this PendingRegistration item, Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        // --- Delete single item

        public static bool Delete(this PendingRegistration item, Orm orm, bool mustSucceed)
        {
            // mustSucceed is handed to IOrm unchanged, and IOrm's bool result is returned as is.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this PendingRegistration item, Orm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row first. A fresh PendingRegistration is created and
        /// only its key is set, so every other column keeps the value the default constructor gave
        /// it.
        /// </summary>
        public static bool Delete(Orm orm, int pendingRegistrationId, bool mustSucceed)
        {
            var item = new PendingRegistration();
            item.SetKey(pendingRegistrationId);

            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Same steps as Delete by id, but this method is not async: it returns the task from
        /// DeleteAsync without awaiting it.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(Orm orm, int pendingRegistrationId, bool mustSucceed)
        {
            var item = new PendingRegistration();
            item.SetKey(pendingRegistrationId);

            return DeleteAsync(item, orm, mustSucceed);
        }

        // --- Getting and setting primary keys

        public static void SetKey(this PendingRegistration item, int pendingRegistrationId)
        {
            // The primary key is the single int at position 0. Find, Delete by id and GetKey all
            // go through this pair of methods, so any change to how the key is stored belongs
            // here.
            item.PendingRegistrationId = pendingRegistrationId;
        }

        public static void GetKey(this PendingRegistration item, out int pendingRegistrationId)
        {
            pendingRegistrationId = item.PendingRegistrationId;
        }

        // --- Searching for arrays of items

        public static PendingRegistration[] FindAll(Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static System.Threading.Tasks.Task<PendingRegistration[]> FindAllAsync(Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows with IOrm.ReadAll using the table's invariant metadata, then wraps each
        /// returned RecordData with PendingRegistration.Create, which validates it. sqlCondition,
        /// topLimitCount and distinct are forwarded unchanged; the shorter overload passes distinct
        /// as false.
        /// </summary>
        public static PendingRegistration[] FindAll(Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(
                PendingRegistrationMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), PendingRegistration.Create);
        }

        public static async System.Threading.Tasks.Task<PendingRegistration[]> FindAllAsync(Orm orm, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(
                PendingRegistrationMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), PendingRegistration.Create);
        }

        // --- Bulk insert / update / insert or update / delete of item arrays

        public static int InsertAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Each item's RecordData is taken with GetRecordData, so the ORM is given the records the
        /// items hold; the int from IOrm.InsertAll is returned unchanged.
        /// </summary>
        public static int InsertAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items, System.Collections.Generic.IEnumerable<PendingRegistrationFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Unlike the other bulk methods, DeleteAll has no fieldIndexes overload; only the records
        /// are passed.
        /// </summary>
        public static int DeleteAll(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(Orm orm, System.Collections.Generic.IList<PendingRegistration> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        // --- Helpers

        private static int CastFieldIndexToInt(PendingRegistrationFieldIndex index)
        {
            // Plain enum-to-int cast, used as the converter for every fieldIndexes and
            // orderByFieldIndexes sequence.
            return (int)index;
        }

        private static RecordData GetRecordData(PendingRegistration item)
        {
            // Returns the wrapper's own record; the bulk methods use it as the converter when
            // building record lists.
            return item.RecordData;
        }

    }

    #endregion // Class PendingRegistrationOrm

}
