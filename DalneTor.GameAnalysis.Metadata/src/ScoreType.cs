/*
 * Wraps one row of the score-type table and moves it to and from storage. ScoreType keeps all of
 * its instance state in one RecordData and exposes each column as a typed property that reads or
 * writes by field position. ScoreTypeMetadata builds the table description once, in static
 * initializers: field defaults, a one-field primary key, one foreign key and no indexes.
 * ScoreTypeOrm supplies extension and static methods that pass that RecordData, with enum field
 * lists converted to ints, to an IOrm for single-row and bulk select, insert, update and delete.
 * Most overloads have a sync and an async twin that do the same work, and the shorter overloads
 * forward null for the field list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// A thin typed view over a RecordData. Its only instance field is the record, and every
    /// property reads and writes that record directly rather than caching anything.
    /// </summary>
    public sealed class ScoreType
    {
        /// <summary>
        /// Readonly only fixes which record is wrapped; its contents still change through the
        /// setters and through any code holding the RecordData property.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Builds a fresh record shaped by the table's invariant metadata. Delete(orm, code) relies
        /// on this to get an empty item whose key it then sets.
        /// </summary>
        public ScoreType()
        {
            _data = new RecordData(ScoreTypeMetadata.Invariant);
        }

        public ScoreType(RecordData data)
        {
            // Checks that supplied data matches this table's invariant metadata before wrapping
            // it, so a record from another table is not silently reused.
            Utilities.ValidateRecordData(data, ScoreTypeMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Does the same as the RecordData constructor. As a static method it can be passed as a
        /// delegate, which FindAll and FindAllAsync do to wrap each record they read.
        /// </summary>
        public static ScoreType Create(RecordData data)
        {
            return new ScoreType(data);
        }

        /// <summary>
        /// The Orm extension methods hand this same record to IOrm. A select therefore acts on the
        /// record this item wraps, not on a copy.
        /// </summary>
        public RecordData RecordData
        { get { return _data; } }

        /// <summary>
        /// Clones the underlying record so the copy can be changed without touching this instance.
        /// </summary>
        public ScoreType Clone()
        {
            // The cloned record goes through Create, so it is checked against the invariant
            // metadata again before it is wrapped.
            return Create(_data.Clone());
        }

        /// <summary>
        /// The key column: SetKey and GetKey read and write only this property. It is the first
        /// entry in GetInvariantFieldMetadata, and the foreign key refers to it as field 0.
        /// </summary>
        public string ScoreTypeCode
        {
            get { return _data.GetString((int)ScoreTypeFieldIndex.fldScoreType); }
            set { _data.SetString((int)ScoreTypeFieldIndex.fldScoreType, value); }
        }
        public string ScoreGroup
        {
            get { return _data.GetString((int)ScoreTypeFieldIndex.fldScoreGroup); }
            set { _data.SetString((int)ScoreTypeFieldIndex.fldScoreGroup, value); }
        }
        public string Description
        {
            get { return _data.GetString((int)ScoreTypeFieldIndex.fldDescription); }
            set { _data.SetString((int)ScoreTypeFieldIndex.fldDescription, value); }
        }
        /// <summary>
        /// Read and written as Int32. The field list in ScoreTypeMetadata declares 0 for it.
        /// </summary>
        public int Points
        {
            get { return _data.GetInt32((int)ScoreTypeFieldIndex.fldPoints); }
            set { _data.SetInt32((int)ScoreTypeFieldIndex.fldPoints, value); }
        }
        public int SortOrder
        {
            get { return _data.GetInt32((int)ScoreTypeFieldIndex.fldSortOrder); }
            set { _data.SetInt32((int)ScoreTypeFieldIndex.fldSortOrder, value); }
        }

        /// <summary>
        /// Order matters: position p-1 holds the field for period p, so the H slots must stay in
        /// ascending order and match the count the period helpers accept.
        /// </summary>
        private static readonly ScoreTypeFieldIndex[] _scorePartFieldIndexes =
        {
            ScoreTypeFieldIndex.fldScorePartIndexH1,
            ScoreTypeFieldIndex.fldScorePartIndexH2,
            ScoreTypeFieldIndex.fldScorePartIndexH3,
            ScoreTypeFieldIndex.fldScorePartIndexH4,
            ScoreTypeFieldIndex.fldScorePartIndexH5,
            ScoreTypeFieldIndex.fldScorePartIndexH6,
        };

        /// <summary>
        /// Hands out a copy so callers cannot reorder or overwrite the shared period-to-field
        /// table.
        /// </summary>
        public static ScoreTypeFieldIndex[] GetScorePartFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_scorePartFieldIndexes);
        }

        /// <summary>
        /// Periods are 1-based. Period 3 gives index 2, which is fldScorePartIndexH3. Period 0
        /// gives -1 and period 7 gives 6, and both throw IndexOutOfRangeException. Because of
        /// checked, int.MinValue throws OverflowException instead of wrapping around to a large
        /// positive index.
        /// </summary>
        public void SetScorePartIndexH(int period, int value)
        { _data.SetInt32((int)_scorePartFieldIndexes[checked(period - 1)], value); }
        /// <summary>
        /// Uses the same period-to-slot mapping and range rules as SetScorePartIndexH. Each slot is
        /// declared with -1 in the field list.
        /// </summary>
        public int GetScorePartIndexH(int period)
        { return _data.GetInt32((int)_scorePartFieldIndexes[checked(period - 1)]); }
    }

    /// <summary>
    /// Holds the table description as static singletons. Invariant is used by both ScoreType
    /// constructors and by FindAll; Instance pairs Invariant with the game-analysis behaviour in
    /// Specific.
    /// </summary>
    public static class ScoreTypeMetadata
    {
        /// <summary>
        /// Passed as the first argument when the invariant metadata is built.
        /// </summary>
        public const string TableName = "tblScoreType";

        /// <summary>
        /// Declared before _instance because static initializers run in text order; reversed,
        /// _instance would be built with a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        public static RecordInvariantMetadata Invariant
        { get { return _invariantInstance; } }

        /// <summary>
        /// Specific.Instance is a static field of the nested class, so it is set up when Specific
        /// is first touched and not by this class's text order. Only _invariantInstance has to come
        /// before this line.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, ScoreTypeMetadata.Specific.Instance);
        public static RecordMetadata Instance
        { get { return _instance; } }

        /// <summary>
        /// A singleton: the private constructor leaves Instance as the only object of this class.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific()
            { }
            private static readonly Specific _instance = new Specific();
            public static Specific Instance
            { get { return _instance; } }

            /// <summary>
            /// Always returns false, whatever the context.
            /// </summary>
            public bool ImportableAcrossCallTypes
            { get { return false; } }

            /// <summary>
            /// ImportExport returns null while Standalone returns an empty string; the two results
            /// are kept distinct, so neither can be swapped for the other without changing what the
            /// export receives.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // Only the export type decides the result; the context argument is not read.
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        // No filtering
                        return "";
                    default:
                        // Any export type other than the two handled here fails loudly instead of
                        // exporting with no condition.
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
        }

        /// <summary>
        /// Called once, from the _invariantInstance initializer. The arguments must keep this
        /// order: table name, fields, primary key, foreign keys, indexes.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata
                (TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
                );
        }

        /// <summary>
        /// The entries follow the order of the properties above: two codes, the description,
        /// Points, SortOrder and the six part slots. The codes take the text "NULL" as their second
        /// argument, the description takes an empty string, Points and SortOrder take 0, and each
        /// part slot takes -1.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldScoreType", "NULL", 4),
                new FieldInvariantMetadata("fldScoreGroup", "NULL", 4),
                new FieldInvariantMetadata("fldDescription", "", 50),
                new FieldInvariantMetadata("fldPoints", 0),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldScorePartIndexH1", -1),
                new FieldInvariantMetadata("fldScorePartIndexH2", -1),
                new FieldInvariantMetadata("fldScorePartIndexH3", -1),
                new FieldInvariantMetadata("fldScorePartIndexH4", -1),
                new FieldInvariantMetadata("fldScorePartIndexH5", -1),
                new FieldInvariantMetadata("fldScorePartIndexH6", -1),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // A key of 1 here goes with Find and Delete, which identify a row by ScoreTypeCode
            // alone.
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// No secondary indexes are declared, and null rather than an empty array is what
        /// RecordInvariantMetadata receives.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // The key links field 0 to fldStatType in tblStatType and applies only to rows where
            // fldScoreType is not the text 'NULL', which is also the default for a new row's code.
            return new RecordForeignKey[]
            {
                // The relation to scoretypes is there to prevent deleting stat types that have scoretypes attached
                new RecordForeignKey
                (
                    new RecordForeignKeyField(0, "fldStatType"),
                    "tblStatType",
                    "fldScoreType<>'NULL'",
                    "",
                    true
                ),
            };
        }
    }

    /// <summary>
    /// Persistence helpers that act on a ScoreType's RecordData through an IOrm. Every sync method
    /// has an async twin with the same arguments and steps, so a change to one should be made to
    /// both.
    /// </summary>
    public static class ScoreTypeOrm
    {
        /// <summary>
        /// Passing null as the field list leaves the choice of columns to the orm.
        /// </summary>
        public static bool Find
        (
            this ScoreType item,
            IOrm orm,
            string scoreTypeCode,
            bool mustBeFound
        )
        { return item.Find(orm, scoreTypeCode, mustBeFound, null); }

        public static Task<bool> FindAsync
        (
            this ScoreType item,
            IOrm orm,
            string scoreTypeCode,
            bool mustBeFound
        )
        { return item.FindAsync(orm, scoreTypeCode, mustBeFound, null); }

        /// <summary>
        /// Swaps in the requested code, runs Select and, on a false result, puts the previous code
        /// back so the item keeps its old identity. For example, an item holding "AB" asked for
        /// "CD" that is not found ends with "AB" again. Only the key is restored, so any other
        /// fields the select touched stay as they are. If Select throws, for example when
        /// mustBeFound is true, the restore line is not reached and the new code stays in place.
        /// </summary>
        public static bool Find
        (
            this ScoreType item,
            IOrm orm,
            string scoreTypeCode,
            bool mustBeFound,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            // The current key must be read before SetKey overwrites it, or there would be nothing
            // to restore.
            string saveScoreTypeCode;
            item.GetKey(out saveScoreTypeCode);
            item.SetKey(scoreTypeCode);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(saveScoreTypeCode);
                return false;
            }
        }

        /// <summary>
        /// Uses the same swap and restore as the sync Find, with the await placed between setting
        /// the key and restoring it.
        /// </summary>
        public static async Task<bool> FindAsync
        (
            this ScoreType item,
            IOrm orm,
            string scoreTypeCode,
            bool mustBeFound,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            string savedScoreTypeCode;
            item.GetKey(out savedScoreTypeCode);
            item.SetKey(scoreTypeCode);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(savedScoreTypeCode);
                return false;
            }
        }

        public static bool Select
        (
            this ScoreType item,
            IOrm orm,
            bool mustBeFound
        )
        { return item.Select(orm, mustBeFound, null); }

        public static Task<bool> SelectAsync
        (
            this ScoreType item,
            IOrm orm,
            bool mustBeFound
        )
        { return item.SelectAsync(orm, mustBeFound, null); }

        /// <summary>
        /// The row is identified by the key already in the record, which Find sets beforehand. The
        /// enum field list is cast to ints, and the literal "ScoreType" is passed as given.
        /// </summary>
        public static bool Select
        (
            this ScoreType item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            return orm.Select
            (
                item.RecordData,
                mustBeFound,
                "ScoreType",
                Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index)
            );
        }

        /// <summary>
        /// Async twin of Select with the same arguments.
        /// </summary>
        public static Task<bool> SelectAsync
        (
            this ScoreType item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            return orm.SelectAsync
            (
                item.RecordData,
                mustBeFound,
                "ScoreType",
                Utilities.NullableConvertAll(fieldIndexes, (index) => (int) index)
            );
        }

        public static void AddNew
        (
            this ScoreType item,
            IOrm orm
        )
        { item.AddNew(orm, null); }

        public static Task AddNewAsync
        (
            this ScoreType item,
            IOrm orm
        )
        { return item.AddNewAsync(orm, null); }

        /// <summary>
        /// Inserts the wrapped record and returns nothing. Any error surfaces from the orm call.
        /// </summary>
        public static void AddNew
        (
            this ScoreType item,
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static async Task AddNewAsync
        (
            this ScoreType item,
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index));
        }

        public static bool Update
        (
            this ScoreType item,
            IOrm orm
        )
        { return item.Update(orm, null); }

        public static Task<bool> UpdateAsync
        (
            this ScoreType item,
            IOrm orm
        )
        { return item.UpdateAsync(orm, null); }

        /// <summary>
        /// Returns the orm's boolean unchanged. The optional field list is converted to ints the
        /// same way as in Select.
        /// </summary>
        public static bool Update
        (
            this ScoreType item,
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            return orm.Update
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index)
            );
        }

        public static Task<bool> UpdateAsync
        (
            this ScoreType item,
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            return orm.UpdateAsync
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index)
            );
        }

        /// <summary>
        /// The orm decides between insert and update; this method only forwards the record and the
        /// field list.
        /// </summary>
        public static bool InsertOrUpdate
        (
            this ScoreType item,
            IOrm orm
        )
        { return item.InsertOrUpdate(orm, null); }

        public static Task<bool> InsertOrUpdateAsync
        (
            this ScoreType item,
            IOrm orm
        )
        { return item.InsertOrUpdateAsync(orm, null); }

        public static bool InsertOrUpdate
        (
            this ScoreType item,
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            return orm.InsertOrUpdate
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index)
            );
        }

        public static Task<bool> InsertOrUpdateAsync
        (
            this ScoreType item,
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes
        )
        {
            return orm.InsertOrUpdateAsync
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index)
            );
        }

        /// <summary>
        /// Passes only the record and the flag, with no field list.
        /// </summary>
        public static bool Delete
        (
            this ScoreType item,
            IOrm orm,
            bool mustSucceed
        )
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync
        (
            this ScoreType item,
            IOrm orm,
            bool mustSucceed
        )
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a throwaway item holding only the key, so deleting needs no prior read.
        /// </summary>
        public static bool Delete
        (
            IOrm orm,
            string scoreTypeCode,
            bool mustSucceed
        )
        {
            // The fresh item holds only the code; every other field is whatever a new record has.
            var item = new ScoreType();
            item.SetKey(scoreTypeCode);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync
        (
            IOrm orm,
            string scoreTypeCode,
            bool mustSucceed
        )
        {
            var item = new ScoreType();
            item.SetKey(scoreTypeCode);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// ScoreTypeCode is the whole key; SetKey and GetKey are the single place to change if the
        /// key ever gains fields.
        /// </summary>
        public static void SetKey(this ScoreType item, string scoreTypeCode)
        {
            item.ScoreTypeCode = scoreTypeCode;
        }
        /// <summary>
        /// The out parameter mirrors SetKey, so that callers such as Find can save the key and
        /// restore it later.
        /// </summary>
        public static void GetKey(this ScoreType item, out string scoreTypeCode)
        {
            scoreTypeCode = item.ScoreTypeCode;
        }

        /// <summary>
        /// This overload has defaults, so orm alone is enough: all columns, no condition, no
        /// ordering, a top limit of -1 and distinct false. FindAllAsync with five arguments has no
        /// defaults, so async callers must pass every argument.
        /// </summary>
        public static ScoreType[] FindAll
        (
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<ScoreTypeFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1
        )
        {
            return FindAll
            (
                orm,
                fieldIndexes,
                sqlCondition,
                orderByFieldIndexes,
                topLimitCount,
                false
            );
        }

        public static Task<ScoreType[]> FindAllAsync
        (
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ScoreTypeFieldIndex> orderByFieldIndexes,
            int topLimitCount
        )
        {
            return FindAllAsync
            (
                orm,
                fieldIndexes,
                sqlCondition,
                orderByFieldIndexes,
                topLimitCount,
                false
            );
        }

        /// <summary>
        /// Each raw record read is wrapped via Create, so it passes the same metadata check as the
        /// RecordData constructor.
        /// </summary>
        public static ScoreType[] FindAll
        (
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ScoreTypeFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct
        )
        {
            // Reads raw records using the table's invariant metadata and wraps each one with
            // Create, one ScoreType per record in the order the orm returns them. Null field or
            // order-by lists pass through NullableConvertAll.
            return Utilities.ConvertAll
            (
                orm.ReadAll
                (
                    ScoreTypeMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, (index) => (int)index),
                    topLimitCount,
                    distinct
                ),
                ScoreType.Create
            );
        }

        /// <summary>
        /// The conversion to ScoreType runs only after the awaited read finishes.
        /// </summary>
        public static async Task<ScoreType[]> FindAllAsync
        (
            IOrm orm,
            IEnumerable<ScoreTypeFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ScoreTypeFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct
        )
        {
            return Utilities.ConvertAll
            (
                await orm.ReadAllAsync
                (
                    ScoreTypeMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, (index) => (int)index),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, (index) => (int)index),
                    topLimitCount,
                    distinct
                ),
                ScoreType.Create
            );
        }

        /// <summary>
        /// Forwards null for the field list, the same as the single-row shorthands.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ScoreType> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ScoreType> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// The items are reduced to their RecordData in list order before the bulk insert; the
        /// count returned comes from the orm.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ScoreType> items, IEnumerable<ScoreTypeFieldIndex> fieldIndexes)
        {
            // The list is turned into RecordData objects in list order and the int field list goes
            // to the orm. The count returned is whatever the orm reports.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ScoreType> items, IEnumerable<ScoreTypeFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<ScoreType> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ScoreType> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Built the same way as InsertAll, but calls the orm's bulk update.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<ScoreType> items, IEnumerable<ScoreTypeFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ScoreType> items, IEnumerable<ScoreTypeFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<ScoreType> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ScoreType> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Built the same way as InsertAll; the orm decides per record whether to insert or update.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<ScoreType> items, IEnumerable<ScoreTypeFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ScoreType> items, IEnumerable<ScoreTypeFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list, so the bulk form matches the single-row Delete.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<ScoreType> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<ScoreType> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// A named form of the (int)index lambdas above, used where the bulk methods need a method
        /// group.
        /// </summary>
        private static int CastFieldIndexToInt(ScoreTypeFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Lets ConvertAll reduce a list of ScoreType to the records the orm works on.
        /// </summary>
        private static RecordData GetRecordData(ScoreType item)
        {
            return item.RecordData;
        }
    }
}
