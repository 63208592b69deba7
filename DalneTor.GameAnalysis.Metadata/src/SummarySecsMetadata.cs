/*
 * Describes the tblSummarySecs table to the metadata layer: eleven columns read as Int32 by
 * SummarySecs, a key over the first six, foreign keys to the match, club and zone tables, and the
 * SQL condition that picks rows for export. The metadata is built once into static fields.
 * Invariant is what SummarySecs checks its RecordData against, and Instance adds the export rules
 * of the nested Specific class.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using System;
    using DalneTor.Metadata;

    public static class SummarySecsMetadata
    {
        public const string TableName = "tblSummarySecs";

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Positions here are the raw indexes that SummarySecs uses, such as fldSummaryType at
            // 3 and fldZone at 4. Reordering entries breaks those properties and the six-field
            // key.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldMatch", 0),
                new FieldInvariantMetadata("fldClub", 0),
                new FieldInvariantMetadata("fldPeriod", 0),
                new FieldInvariantMetadata("fldSummaryType", 0),
                new FieldInvariantMetadata("fldZone", 0),
                new FieldInvariantMetadata("fldFiveMins", 0),
                new FieldInvariantMetadata("fldSecs", 0),
                new FieldInvariantMetadata("fldMillisecs", 0),
                new FieldInvariantMetadata("fldOpposition", 0),
                new FieldInvariantMetadata("fldOppositionSecs", 0),
                new FieldInvariantMetadata("fldOppositionMillisecs", 0)
            };
        }

        /// <summary>
        /// The key is the first six fields: match, club, period, summary type, zone and five
        /// minutes, as SummarySecsOrm.SetKey sets them.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(6);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // fldClub and fldOpposition both point at the fldClub column of tblClub, so each row
            // links to two club rows.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((Int32)SummarySecsFieldIndex.fldMatch,
                    "fldMatch"), "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField((Int32)SummarySecsFieldIndex.fldClub,
                    "fldClub"), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((Int32)SummarySecsFieldIndex.fldOpposition,
                    "fldClub"), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((Int32)SummarySecsFieldIndex.fldZone,
                    "fldZone"), "tblZone")
            };
        }

        /// <summary>
        /// This field must stay above _instance, because static initializers run in text order and
        /// _instance reads it.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(
            _invariantInstance, Specific.Instance);

        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance { get { return _instance; } }
            private Specific() { }

            public bool ImportableAcrossCallTypes
            {
                // This returns true, whereas StatTypeMetadata returns false.
                get { return true; }
            }

            public string MakeExportSqlCondition(
                RecordExportTypeGameAnalysis exportType, Object context)
            {
                switch (exportType)
                {
                    // Both export types use the same filter, so standalone exports are limited to
                    // the context's matches as well. Both also need an ExportContext_Match for the
                    // cast.
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
                        ExportContext_Match matchContext = (ExportContext_Match)context;
                        // null is passed for the call-number field, so only fldMatch is filtered.
                        // StatType, by contrast, also passes a call field.
                        return ExtractGameAnalysis.BuildMatchExportSqlCondition(
                            matchContext.MatchCalls,
                            SummarySecsFieldIndex.fldMatch, null);
                    default: throw new NotSupportedException(
                        "Unsupported export type = " + exportType);
                }
            }

            private static readonly Specific _instance = new Specific();
        }
    }
}
