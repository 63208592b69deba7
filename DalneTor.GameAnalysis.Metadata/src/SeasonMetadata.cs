/*
 * Describes the season table for the metadata layer. It builds one RecordInvariantMetadata from
 * the table name, 22 field definitions with their defaults, a primary key, and null foreign keys
 * and indexes. It then pairs that with the game-analysis behaviour object Specific inside a
 * RecordMetadata. Both are built once in static readonly fields. Specific supplies the export SQL
 * condition, which keeps only seasons that matches being exported refer to.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class SeasonMetadata
    {
        public const string TableName = "tblSeason";
        public const int ExportTextCount = 10;

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Array position is the field index named in each trailing comment, so entries must
            // stay in this order. Inserting or reordering one shifts every later index.
            return new[]
            {
                new FieldInvariantMetadata("fldSeason", 0),                          //(SeasonFieldIndex_Id == 0) Seasons.SeasonId
                new FieldInvariantMetadata("fldName", "Unknown", 50),                //(SeasonFieldIndex_Name == 1) Seasons.Name
                new FieldInvariantMetadata("fldSortOrder", 0),                       //(SeasonFieldIndex_SortOrder == 2) Seasons.SortOrder
                new FieldInvariantMetadata("fldDefault", false),                     //(SeasonFieldIndex_Default == 3) Seasons.Default
                new FieldInvariantMetadata("fldActiveFlag", true),                   //(SeasonFieldIndex_ActiveFlag == 4) Seasons.ActiveFlag
                new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),          //(SeasonFieldIndex_DateStart == 5) Seasons.DateStart
                new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),            //(SeasonFieldIndex_DateEnd == 6) Seasons.DateEnd
                new FieldInvariantMetadata("fldHemisphere", FP.UnknownId),                     //(SeasonFieldIndex_Hemisphere == 7) Seasons.HemisphereId
                new FieldInvariantMetadata("fldExternalIds0", "", 0),                //(SeasonFieldIndex_ExternalIds0 == 8) Seasons.ExternalIds[0]
                new FieldInvariantMetadata("fldExternalIds1", "", 0),                //(SeasonFieldIndex_ExternalIds1 == 9) Seasons.ExternalIds[1]
                new FieldInvariantMetadata("fldExternalIds2", "", 0),                //(SeasonFieldIndex_ExternalIds2 == 10) Seasons.ExternalIds[2]
                new FieldInvariantMetadata("fldExternalIds3", "", 0),                //(SeasonFieldIndex_ExternalIds3 == 11) Seasons.ExternalIds[3]
                new FieldInvariantMetadata("fldExternalIds4", "", 0),                //(SeasonFieldIndex_ExternalIds4 == 12) Seasons.ExternalIds[4]
                new FieldInvariantMetadata("fldExternalIds5", "", 0),                //(SeasonFieldIndex_ExternalIds5 == 13) Seasons.ExternalIds[5]
                new FieldInvariantMetadata("fldExternalIds6", "", 0),                //(SeasonFieldIndex_ExternalIds6 == 14) Seasons.ExternalIds[6]
                new FieldInvariantMetadata("fldExternalIds7", "", 0),                //(SeasonFieldIndex_ExternalIds7 == 15) Seasons.ExternalIds[7]
                new FieldInvariantMetadata("fldExternalIds8", "", 0),                //(SeasonFieldIndex_ExternalIds8 == 16) Seasons.ExternalIds[8]
                new FieldInvariantMetadata("fldExternalIds9", "", 0),                //(SeasonFieldIndex_ExternalIds9 == 17) Seasons.ExternalIds[9]
                new FieldInvariantMetadata("fldExternalIds10", "", 0),               //(SeasonFieldIndex_ExternalIds10 == 18) Seasons.ExternalIds[10]
                new FieldInvariantMetadata("fldExternalIds11", "", 0),               //(SeasonFieldIndex_ExternalIds11 == 19) Seasons.ExternalIds[11]
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),  //(SeasonFieldIndex_UpdateDateTimeUtc == 20) Seasons.UpdateDateTimeUtc
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),            //(SeasonFieldIndex_UpdateLicenceNumber == 21) Seasons.UpdateLicenceNumber
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Returns null rather than an empty array, so RecordInvariantMetadata gets null for
            // the index list.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Also null rather than empty, so no foreign keys are declared for this table.
            return null;
        }

        /// <summary>
        /// Static field initializers run in textual order, so this must stay above _instance, which
        /// reads it.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Combines the shared field layout with the export behaviour of Specific.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        /// <summary>
        /// Singleton: the private constructor means the only instance is the one held in _instance
        /// below.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance { get { return _instance; } }

            private Specific()
            {
            }

            /// <summary>
            /// Always true, whatever the call type.
            /// </summary>
            public bool ImportableAcrossCallTypes { get { return true; } }
            /// <summary>
            /// Builds a condition of the form "fldSeason IN ( SELECT fldSeason FROM tblMatch WHERE
            /// &lt;match condition&gt;)", with names written by AppendName. Only ImportExport and
            /// Standalone are accepted. context is cast directly, so any other type throws
            /// InvalidCastException, and null throws when MatchCalls is read.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                if (exportType != RecordExportTypeGameAnalysis.ImportExport && exportType != RecordExportTypeGameAnalysis.Standalone) { throw new NotSupportedException("Unsupported export type = " + exportType); }

                // Gets the condition that picks the matches for the calls being exported, so
                // seasons follow the exported matches.
                var matchConditionSql = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);

                var sql = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                sql.AppendName(SeasonFieldIndex.fldSeason).Append(" IN ");
                sql.Append('(');
                sql.Append(" SELECT ").AppendName(MatchFieldIndex.fldSeason);
                sql.Append("   FROM ").AppendName("tblMatch");

                // When the match condition is null or empty, no WHERE is written, and every season
                // used by any row of tblMatch qualifies.
                if (!string.IsNullOrEmpty(matchConditionSql))
                {
                    sql.Append("  WHERE ").Append(matchConditionSql);
                }

                // Closes the subquery bracket opened before SELECT.
                sql.Append(')');

                return sql.ToString();
            }

            /// <summary>
            /// Built once, when Specific is first used, and returned by Instance.
            /// </summary>
            private static readonly Specific _instance = new Specific();
        }
    }
}
