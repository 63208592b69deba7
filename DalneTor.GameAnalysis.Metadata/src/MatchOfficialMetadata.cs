using System;
using System.Globalization;

using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Implementation of metadata for <see cref="MatchOfficial"/> record using game analysis.
    /// </summary>
    /// <remarks><para>
    /// The class does a code-generation friendly implementation that
    /// is relevant to a specific game analysis. In this case <see cref="DalneTor.GameAnalysis"/> is being used.
    /// </para><para>
    /// The underlying metadata implementation is provided by <see cref="DalneTor.Metadata"/> so please refer to the
    /// this library for more indepth information about the implementation.
    /// </para></remarks>
    public static class MatchOfficialMetadata
    {
        /// <summary>The database table name.</summary>
        public const string TableName = "tblMatchOfficial";

        /// <summary>Gets the metadata which does not change at run-time and is thread safe to be static.</summary>
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        /// <summary>Gets the metadata which may have run-time changes. However, the invariant portion is thread safe to be static.</summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        #region Loading

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // The argument order is table name, fields, primary key, foreign keys and indexes. The
            // field array is built first because the key and index entries refer to its positions.
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Array position is the field index. Each entry must sit at the position of its
            // MatchOfficialFieldIndex value, because the foreign keys cast that enum to int.
            // Inserting or reordering entries shifts every later index. The second argument of
            // each entry is the field default: 0 for the numeric ids, an empty string for the
            // external id columns, and FP.UnknownDate for the update time.
            return new[]
            {
                new FieldInvariantMetadata("fldMatch", 0), // 0
                new FieldInvariantMetadata("fldRole", 0), // 1
                new FieldInvariantMetadata("fldOfficial", 0), // 2
                new FieldInvariantMetadata("fldExternalIds0", "", 0), // 3
                new FieldInvariantMetadata("fldExternalIds1", "", 0), // 4
                new FieldInvariantMetadata("fldExternalIds2", "", 0), // 5
                new FieldInvariantMetadata("fldExternalIds3", "", 0), // 6
                new FieldInvariantMetadata("fldExternalIds4", "", 0), // 7
                new FieldInvariantMetadata("fldExternalIds5", "", 0), // 8
                new FieldInvariantMetadata("fldExternalIds6", "", 0), // 9
                new FieldInvariantMetadata("fldExternalIds7", "", 0), // 10
                new FieldInvariantMetadata("fldExternalIds8", "", 0), // 11
                new FieldInvariantMetadata("fldExternalIds9", "", 0), // 12
                new FieldInvariantMetadata("fldExternalIds10", "", 0), // 13
                new FieldInvariantMetadata("fldExternalIds11", "", 0), // 14
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate), // 15
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28), // 16
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // The ORM key helpers work on three values: match, role and official, which are
            // positions 0 to 2 above.
            return new RecordPrimaryKey(3);
        }

        private static RecordIndex[] GetIndexes()
        {
            // This is a single-column index on position 2, which is fldOfficial in the field
            // array.
            return new[]
            {
                new RecordIndex(new[] { 2 }),
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // The same value, 28, is the default of fldUpdateLicenceNumber at position 16. Here it
            // is attached only to the link to tblOfficial.
            var ignoreValues = new[] { FP.UnknownId };
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)MatchOfficialFieldIndex.fldMatch, "fldMatch"), "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField((int)MatchOfficialFieldIndex.fldOfficial, "fldOfficial", ignoreValues), "tblOfficial"),
            };
        }

        /// <summary>
        /// Static initialisers run in the order they appear in the source. This one must stay above
        /// _instance; otherwise _instance is built while this field is still null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// This wraps the shared invariant part together with the singleton game-analysis behaviour
        /// below.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        #endregion

        #region Specific

        /// <summary>The game analysis specific metadata.</summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            /// <summary>
            /// The constructor is private so that Instance stays the only object.
            /// </summary>
            private Specific()
            {
            }

            public bool ImportableAcrossCallTypes { get { return true; } }

            /// <summary>
            /// This builds the export WHERE condition for this table by restricting rows to the
            /// exported match calls through fldMatch.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
                        // The context must be an ExportContext_Match. Any other type throws
                        // InvalidCastException, and a null context throws on the MatchCalls
                        // access.
                        var matchCalls = ((ExportContext_Match)context).MatchCalls;
                        return ExtractGameAnalysis.BuildMatchExportSqlCondition(matchCalls, MatchOfficialFieldIndex.fldMatch);
                    default:
                        // Any export type other than Default and DbMirror is rejected instead of
                        // exporting unfiltered rows.
                        throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "Unsupported export type = {0}", exportType));
                }
            }

            /// <summary>The singleton instance.</summary>
            public static Specific Instance { get; } = new Specific();
        }

        #endregion
    }
}
