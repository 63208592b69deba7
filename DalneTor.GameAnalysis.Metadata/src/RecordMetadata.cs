/*
 * Describes the tblStatType table to the metadata layer, gives StatType records typed database
 * operations, and wraps one tblSummarySecs row as the SummarySecs class. StatTypeMetadata builds
 * its field list, primary key and export rules once into static fields and hands them out as
 * Invariant and Instance. StatTypeOrm passes each StatType to IOrm as its RecordData, turns each
 * StatTypeFieldIndex into an Int32, and turns rows read back into StatType objects through
 * StatType.Create. SummarySecs reads and writes its columns by fixed position in a RecordData that
 * is checked against SummarySecsMetadata.Invariant.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using DalneTor.Metadata;

    /// <summary>
    /// The metadata objects are built once, when the class is first initialized, and every caller
    /// shares them. StatTypeOrm.FindAll reads through Invariant, and Instance adds the export rules
    /// of the nested Specific class.
    /// </summary>
    public static class StatTypeMetadata
    {
        public const string TableName = "tblStatType";

        public const Int32 LongNumberMin = 2;
        public const Int32 LongNumberMax = 9;

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // This is the only place where the field list, key, foreign keys and indexes are
            // gathered. The result is stored in _invariantInstance, so the builder methods run
            // once.
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Entries are positional: reordering them changes the position of each column. Both
            // the Int32 field indexes that StatTypeOrm passes to IOrm and the key count in
            // GetPrimaryKey depend on those positions.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldStatType", "????", 4),
                new FieldInvariantMetadata("fldDescription", "", 40),
                new FieldInvariantMetadata("fldRequiresPlayer", true),
                new FieldInvariantMetadata("fldAllowsUnknownPlayer", true),
                new FieldInvariantMetadata("fldRequiresTeam", true),
                new FieldInvariantMetadata("fldRequiresOfficial", false),
                new FieldInvariantMetadata("fldRequiresOpposition", false),
                new FieldInvariantMetadata("fldRequiresOppositionPlayer", false),
                new FieldInvariantMetadata("fldQualifier2", 0),
                new FieldInvariantMetadata("fldQualifier3", 0),
                new FieldInvariantMetadata("fldQualifier4", 0),
                new FieldInvariantMetadata("fldQualifier5", 0),
                new FieldInvariantMetadata("fldQualifier6", 0),
                new FieldInvariantMetadata("fldQualifier7", 0),
                new FieldInvariantMetadata("fldQualifier8", 0),
                new FieldInvariantMetadata("fldQualifier9", 0),
                new FieldInvariantMetadata("fldPoints", 0),
                new FieldInvariantMetadata("fldRequiresDistance", false),
                new FieldInvariantMetadata("fldRequiresFreeReason", false),
                new FieldInvariantMetadata("fldRequiresTackle", false),
                new FieldInvariantMetadata("fldRequiresPositionCode", false),
                new FieldInvariantMetadata("fldRequiresZone", true),
                new FieldInvariantMetadata("fldRequiresElapsedMillisecs", false),
                new FieldInvariantMetadata("fldContinuityStartMask", 0),
                new FieldInvariantMetadata("fldContinuityEndMask", 0),
                new FieldInvariantMetadata("fldLeadIn", 7),
                new FieldInvariantMetadata("fldLeadOut", 10),
                new FieldInvariantMetadata("fldLeadInMillisecs", 7000),
                new FieldInvariantMetadata("fldLeadOutMillisecs", 10000),
                new FieldInvariantMetadata("fldVisible", true),
                new FieldInvariantMetadata("fldActiveFlag", true),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldSummaryLevel", 0),
                new FieldInvariantMetadata("fldIsAntiStat", false),
                new FieldInvariantMetadata("fldRankingValue", 1),
                new FieldInvariantMetadata("fldExternalId0", 0),
                new FieldInvariantMetadata("fldExternalId1", 0),
                new FieldInvariantMetadata("fldCallLevel", -1),
                new FieldInvariantMetadata("fldCallNumber", -1),
                new FieldInvariantMetadata("fldPlaylistForeColorArgb", 0),
                new FieldInvariantMetadata("fldPlaylistBackColorArgb", 0),
                new FieldInvariantMetadata("fldTimelineForeColorArgb", 0),
                new FieldInvariantMetadata("fldTimelineBackColorArgb", 0),
                new FieldInvariantMetadata("fldPossessionAction", 0),
                new FieldInvariantMetadata("fldElapsedTimeAction", 0),
                new FieldInvariantMetadata("fldRestrictToLicenceeNames", "", 0),
                new FieldInvariantMetadata("fldAntiStatType", "????", 4),
                new FieldInvariantMetadata("fldAcquisitionType", 300)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // RecordPrimaryKey is given a count of leading fields, as with the six in
            // SummarySecsMetadata. With fldStatType at index 0, as the first entry above, the
            // count is 0 + 1 = 1, a key of that field alone.
            return new RecordPrimaryKey((
                (Int32)StatTypeFieldIndex.fldStatType + 1));
        }

        private static RecordIndex[] GetIndexes()
        {
            // No secondary indexes are declared. null is handed to RecordInvariantMetadata in
            // place of an array.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // No foreign keys are declared, so this metadata gives tblStatType no links to other
            // tables.
            return null;
        }

        /// <summary>
        /// This field is declared before _instance because static field initializers run in text
        /// order. Swapping the two would pass null into the RecordMetadata constructor.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(
            _invariantInstance, Specific.Instance);

        /// <summary>
        /// The only instance is reached through Instance, since the constructor is private. It
        /// supplies the game-analysis import and export rules for tblStatType.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance { get { return _instance; } }
            private Specific() { }

            /// <summary>
            /// This returns false, whereas SummarySecsMetadata returns true for the same property.
            /// </summary>
            public bool ImportableAcrossCallTypes
            {
                get { return false; }
            }

            /// <summary>
            /// Returns a SQL condition on tblStatType rows for the given export type. ImportExport
            /// keeps only stat types named by transactions, Standalone adds no condition, and any
            /// other value throws NotSupportedException.
            /// </summary>
            public string MakeExportSqlCondition(
                RecordExportTypeGameAnalysis exportType, Object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        {
                            // For ImportExport the caller must pass an ExportContext_Match.
                            // Another type makes this cast throw InvalidCastException, and null
                            // makes the MatchCalls read below throw NullReferenceException.
                            ExportContext_Match matchContext = (ExportContext_Match)context;
                            // The match and call filter is built on tblTrx columns (fldMatch and
                            // fldCallNumber), so it can sit inside the subquery built below rather
                            // than on tblStatType itself.
                            String matchCallCondition =
                                ExtractGameAnalysis.BuildMatchExportSqlCondition(
                                    matchContext.MatchCalls,
                                    TrxFieldIndex.fldMatch,
                                    TrxFieldIndex.fldCallNumber);

                            // With a match condition M the result reads fldStatType IN ( SELECT
                            // DISTINCT fldTrxType FROM tblTrx WHERE fldTrxType LIKE 'X%' AND (M)),
                            // with names written as the default SqlBuilder writes them. Only stat
                            // types used by a matching transaction whose type code starts with X
                            // are exported.
                            SqlBuilder builder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
                            builder.AppendName(StatTypeFieldIndex.fldStatType).Append(" IN ");
                            builder.Append('(');
                            builder.Append(" SELECT DISTINCT ").AppendName(TrxFieldIndex.fldTrxType);
                            builder.Append("   FROM ").AppendName("tblTrx");
                            builder.Append("  WHERE ")
                                .AppendName(TrxFieldIndex.fldTrxType).Append(" LIKE 'X%'");
                            // A null or empty match condition leaves only the LIKE test, so stat
                            // types from transactions of every match are included.
                            if (!String.IsNullOrEmpty(matchCallCondition))
                            {
                                builder.Append("    AND (")
                                    .Append(matchCallCondition)
                                .Append(")");
                            }
                            builder.Append(')');
                            return builder.ToString();
                        }
                    case RecordExportTypeGameAnalysis.Standalone:
                        // Standalone export puts no condition on this table.
                        return "";
                    default: throw new NotSupportedException(
                        "Unsupported export type = " + exportType);
                }
            }

            private static readonly Specific _instance = new Specific();
        }
    }

    /// <summary>
    /// Each overload without fieldIndexes passes null in its place. Each overload with fieldIndexes
    /// hands it to NullableConvertAll with _CastFieldIndexToInt before calling the IOrm method of
    /// the same kind, and returns that call's result.
    /// </summary>
    public static class StatTypeOrm
    {
        public static Boolean Find(this StatType item, IOrm orm, String code,
            Boolean mustBeFound)
            { return Find(item, orm, code, mustBeFound, null); }
        public static Task<Boolean> FindAsync(
            this StatType item, IOrm orm, String code, Boolean mustBeFound)
            { return FindAsync(item, orm, code, mustBeFound, null); }

        /// <summary>
        /// Loads the row with the given code into item. The current code is saved first and put
        /// back when Select returns false, so a failed lookup leaves item keyed as before. If
        /// Select throws instead, item keeps the new code.
        /// </summary>
        public static Boolean Find(this StatType item, IOrm orm, String code,
            Boolean mustBeFound, IEnumerable<StatTypeFieldIndex> fieldIndexes)
        {
            String savedCode;
            GetKey(item, out savedCode);
            
            SetKey(item, code);
            if (Select(item, orm, mustBeFound, fieldIndexes)) {
                return true;
            } else {
                SetKey(item, savedCode); // Put things back the way they were.
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as Find around the awaited SelectAsync. The saved code is
        /// restored after the await, when the result is false.
        /// </summary>
        public static async Task<Boolean> FindAsync(this StatType item, IOrm orm,
            String code, Boolean mustBeFound,
            IEnumerable<StatTypeFieldIndex> fieldIndexes)
        {
            String savedCode;
            GetKey(item, out savedCode);
            
            SetKey(item, code);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) {
                return true;
            } else {
                SetKey(item, savedCode); // Put things back the way they were.
                return false;
            }
        }

        public static Boolean Select(this StatType item, IOrm orm,
            Boolean mustBeFound)
            { return Select(item, orm, mustBeFound, null); }
        public static Task<Boolean> SelectAsync(
            this StatType item, IOrm orm, Boolean mustBeFound)
            { return SelectAsync(item, orm, mustBeFound, null); }
        /// <summary>
        /// Reads by whatever key item.RecordData already holds, which Find sets beforehand.
        /// "StatType" goes to orm with the record data, and the converted field indexes go to orm
        /// as Int32 positions.
        /// </summary>
        public static Boolean Select(this StatType item, IOrm orm,
            Boolean mustBeFound, IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.Select(item.RecordData, mustBeFound, "StatType",
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }
        public static Task<Boolean> SelectAsync(this StatType item, IOrm orm,
            Boolean mustBeFound, IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.SelectAsync(item.RecordData, mustBeFound, "StatType",
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }

        public static void AddNew(this StatType item, IOrm orm) {
            AddNew(item, orm, null); return; }
        public static Task AddNewAsync(this StatType item, IOrm orm) {
            return AddNewAsync(item, orm, null); }
        /// <summary>
        /// Inserts item.RecordData. Nothing is returned to the caller.
        /// </summary>
        public static void AddNew(this StatType item, IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes,
                _CastFieldIndexToInt));
        }
        public static async Task AddNewAsync(this StatType item, IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }

        public static Boolean Update(this StatType item, IOrm orm)
            { return Update(item, orm, null); }
        public static Task<Boolean> UpdateAsync(this StatType item, IOrm orm)
            { return UpdateAsync(item, orm, null); }
        /// <summary>
        /// The Boolean from orm.Update is returned unchanged; what true or false means is up to
        /// IOrm.
        /// </summary>
        public static Boolean Update(this StatType item, IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(
                fieldIndexes, _CastFieldIndexToInt));
        }
        public static Task<Boolean> UpdateAsync(this StatType item, IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.UpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }

        public static Boolean InsertOrUpdate(this StatType item, IOrm orm)
            { return InsertOrUpdate(item, orm, null); }
        public static Task<Boolean> InsertOrUpdateAsync(
            this StatType item, IOrm orm)
            { return InsertOrUpdateAsync(item, orm, null); }
        public static Boolean InsertOrUpdate(this StatType item, IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdate(item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }
        public static Task<Boolean> InsertOrUpdateAsync(this StatType item, IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }

        /// <summary>
        /// Only item.RecordData is given to orm, so the key already in item decides which row is
        /// targeted.
        /// </summary>
        public static Boolean Delete(
            this StatType item, IOrm orm, Boolean mustSucceed)
            { return orm.Delete(item.RecordData, mustSucceed); }
        public static Task<Boolean> DeleteAsync(
            this StatType item, IOrm orm, Boolean mustSucceed)
            { return orm.DeleteAsync(item.RecordData, mustSucceed); }

        /// <summary>
        /// Deletes by code without loading the row first. A fresh StatType carries only the key set
        /// through SetKey, and its other fields stay as new StatType() leaves them.
        /// </summary>
        public static Boolean Delete(IOrm orm, String code, Boolean mustSucceed)
        {
            StatType temp = new StatType();
            SetKey(temp, code);
            return Delete(temp, orm, mustSucceed);
        }
        public static Task<Boolean> DeleteAsync(
            IOrm orm, String code, Boolean mustSucceed)
        {
            StatType temp = new StatType();
            SetKey(temp, code);
            return DeleteAsync(temp, orm, mustSucceed);
        }

        /// <summary>
        /// The key of a StatType is its Code alone. Find, Delete by code and GetKey all go through
        /// this pair, so a change to the key has to change both.
        /// </summary>
        public static void SetKey(this StatType item, String code)
            { item.Code = code; }
        public static void GetKey(this StatType item, out String code)
            { code = item.Code; }

        /// <summary>
        /// The defaults pass null field and order lists, a null condition, a topLimitCount of -1
        /// and distinct false. FindAllAsync has no defaults, so async callers must give all four
        /// values.
        /// </summary>
        public static StatType[] FindAll(IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes = null,
            String sqlCondition = null,
            IEnumerable<StatTypeFieldIndex> orderByFieldIndexes = null,
            Int32 topLimitCount = -1)
            { return FindAll(orm, fieldIndexes, sqlCondition,
                orderByFieldIndexes, topLimitCount, false); }
        public static Task<StatType[]> FindAllAsync(IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes,
            String sqlCondition,
            IEnumerable<StatTypeFieldIndex> orderByFieldIndexes,
            Int32 topLimitCount)
            { return FindAllAsync(orm, fieldIndexes, sqlCondition,
                orderByFieldIndexes, topLimitCount, false); }
        /// <summary>
        /// Reads rows through orm.ReadAll with tblStatType's invariant metadata, then wraps each
        /// returned RecordData in a StatType through StatType.Create.
        /// </summary>
        public static StatType[] FindAll(IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes,
            String sqlCondition,
            IEnumerable<StatTypeFieldIndex> orderByFieldIndexes,
            Int32 topLimitCount,
            Boolean distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(StatTypeMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, _CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, _CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                StatType.Create);
        }
        public static async Task<StatType[]> FindAllAsync(IOrm orm,
            IEnumerable<StatTypeFieldIndex> fieldIndexes,
            String sqlCondition,
            IEnumerable<StatTypeFieldIndex> orderByFieldIndexes,
            Int32 topLimitCount,
            Boolean distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(StatTypeMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, _CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, _CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                StatType.Create);
        }

        public static Int32 InsertAll(IOrm orm, IList<StatType> items)
            { return InsertAll(orm, items, null); }
        public static Task<Int32> InsertAllAsync(
            IOrm orm, IList<StatType> items)
            { return InsertAllAsync(orm, items, null); }
        /// <summary>
        /// Each item's RecordData is collected through GetRecordData for a single orm.InsertAll
        /// call. The Int32 count comes from orm unchanged, and the other bulk methods below follow
        /// the same pattern.
        /// </summary>
        public static Int32 InsertAll(IOrm orm, IList<StatType> items,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.InsertAll(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }
        public static Task<Int32> InsertAllAsync(IOrm orm, IList<StatType> items,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.InsertAllAsync(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }
        
        public static Int32 UpdateAll(IOrm orm, IList<StatType> items)
            { return UpdateAll(orm, items, null); }
        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<StatType> items)
            { return UpdateAllAsync(orm, items, null); }
        public static Int32 UpdateAll(IOrm orm, IList<StatType> items,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.UpdateAll(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }
        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<StatType> items,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.UpdateAllAsync(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }

        public static Int32 InsertOrUpdateAll(
            IOrm orm, IList<StatType> items)
            { return InsertOrUpdateAll(orm, items, null); }
        public static Task<Int32> InsertOrUpdateAllAsync(
            IOrm orm, IList<StatType> items)
            { return InsertOrUpdateAllAsync(orm, items, null); }
        public static Int32 InsertOrUpdateAll(IOrm orm, IList<StatType> items,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }
        public static Task<Int32> InsertOrUpdateAllAsync(
            IOrm orm, IList<StatType> items,
            IEnumerable<StatTypeFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes, _CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list, since the whole RecordData of each item is handed over.
        /// </summary>
        public static Int32 DeleteAll(IOrm orm, IList<StatType> items)
            { return orm.DeleteAll(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData)); }
        public static Task<Int32> DeleteAllAsync(
            IOrm orm, IList<StatType> items)
            { return orm.DeleteAllAsync(Utilities.ConvertAll<StatType, RecordData>(items, GetRecordData)); }

        #region Support methods
        /// <summary>
        /// Field indexes reach IOrm as plain Int32 values, so each StatTypeFieldIndex value is used
        /// directly as a field position.
        /// </summary>
        private static Int32 _CastFieldIndexToInt(StatTypeFieldIndex index) {
            return (Int32)index;
        }

        private static RecordData GetRecordData(StatType item) {
            return item.RecordData;
        }
        #endregion
    }

    /// <summary>
    /// Typed view of one tblSummarySecs row held in a RecordData. Each property uses a fixed
    /// position that must match the entry order in SummarySecsMetadata.GetInvariantFieldMetadata.
    /// </summary>
    public sealed class SummarySecs
    {
        private readonly RecordData _data;

        public SummarySecs() { _data = new RecordData(SummarySecsMetadata.Invariant); }
        /// <summary>
        /// A supplied RecordData is checked against SummarySecsMetadata.Invariant before it is
        /// kept. The same object is kept, not a copy, so writes through this wrapper show up in it.
        /// </summary>
        public SummarySecs(RecordData data) {
            Utilities.ValidateRecordData(data, SummarySecsMetadata.Invariant);
            _data = data; }

        public static SummarySecs Create(RecordData data) { return new SummarySecs(data); }

        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// The clone wraps the result of _data.Clone(), so it passes the validating constructor
        /// again.
        /// </summary>
        public SummarySecs Clone()
        {
            SummarySecs clone = Create(_data.Clone());
            return clone;
        }

        public Int32 MatchId {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); } }
        public Int32 ClubId {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); } }
        public Int32 PeriodId {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); } }
        /// <summary>
        /// ZoneId is position 4 and SummaryType position 3, as in the metadata list where
        /// fldSummaryType comes before fldZone, not in the order of the properties here.
        /// </summary>
        public Int32 ZoneId {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); } }
        public SummarySecsType SummaryType {
            get { return (SummarySecsType)_data.GetInt32(3); }
            set { _data.SetInt32(3, (Int32)value); } }
        public Int32 FiveMins {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); } }
        public Int32 OppositionId {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); } }
        /// <summary>
        /// Position 7 holds milliseconds and position 6 whole seconds. A nonzero millisecond value
        /// wins; when it is 0 but seconds are set, seconds are scaled, so 0 ms with 12 s reads as
        /// 12000. checked makes seconds above 2147483 throw OverflowException instead of wrapping.
        /// </summary>
        public Int32 Millisecs {
            get { Int32 millisecs = _data.GetInt32(7);
                Int32 secs = _data.GetInt32(6);
                if (millisecs != 0 || secs == 0) { return millisecs; }
                return checked(1000 * secs); }
            // Both columns are written so the seconds column stays in step. 12499 stores 12 s and
            // 13500 stores 14 s, while 12500 stores 12 s because Math.Round rounds halves to even
            // by default.
            set { _data.SetInt32(7, value);
                _data.SetInt32(6, (Int32)Math.Round((value) / 1000.0)); } }
        /// <summary>
        /// Follows the same rules as Millisecs, using position 10 for milliseconds and position 9
        /// for seconds.
        /// </summary>
        public Int32 OppositionMillisecs {
            get { Int32 millisecs = _data.GetInt32(10);
                Int32 secs = _data.GetInt32(9);
                if (millisecs != 0 || secs == 0) { return millisecs; }
                return checked(1000 * secs); }
            set { _data.SetInt32(10, value);
                _data.SetInt32(9, (Int32)Math.Round((value) / 1000.0)); } }
    }
}
