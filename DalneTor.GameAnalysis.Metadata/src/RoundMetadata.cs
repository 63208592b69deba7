/*
 * Describes the round table to a shared metadata layer: its name, field defaults and lengths, key,
 * references to other tables, and how its rows are picked for export. The invariant description is
 * built once from the private Get* helpers. It is then paired with the single Specific instance to
 * form the RecordMetadata that callers read through Instance, while Invariant exposes the
 * invariant half alone. Specific turns an export request into a SQL condition that keeps only
 * rounds whose season, series and, for ImportExport, fldRound appear among the selected match
 * rows.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class RoundMetadata
    {
        public const string TableName = "tblRound";
        public const int ExportTextCount = 10;
        /// <summary>
        /// Static initializers run in textual order, and _instance reads this field, so this line
        /// must stay above _instance; if they were swapped, _instance would be built from null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                RoundMetadata.TableName,
                fields: GetInvariantFieldMetadata(),
                primaryKey: GetPrimaryKey(),
                foreignKeys: GetForeignKeys(),
                indexes: GetIndexes()
            );
        }

        /// <summary>
        /// Pool, round number and matches per round default to 1 and the other numeric fields to 0.
        /// The two names default to "Unknown" with length 40, and of the flags only fldActiveFlag
        /// defaults to true. The twelve fldExternalIds fields are numbered 0 to 11.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[] {
                new FieldInvariantMetadata(name: "fldSeason", defaultValue: 0),
                new FieldInvariantMetadata(name: "fldSeries", defaultValue: 0),
                new FieldInvariantMetadata(name: "fldPool", defaultValue: 1),
                new FieldInvariantMetadata(name: "fldRound", defaultValue: 0),
                new FieldInvariantMetadata(name: "fldRoundNumber", defaultValue: 1),
                new FieldInvariantMetadata(name: "fldName", defaultValue: "Unknown", length: 40),
                new FieldInvariantMetadata(name: "fldContemporaryName", defaultValue: "Unknown", length: 40),
                new FieldInvariantMetadata(name: "fldMatchesPerRound", defaultValue: 1),
                new FieldInvariantMetadata(name: "fldActiveFlag", defaultValue: true),
                new FieldInvariantMetadata(name: "fldSortOrder", defaultValue: 0),
                new FieldInvariantMetadata(name: "fldDefault", defaultValue: false),
                new FieldInvariantMetadata(name: "fldIsFinal", defaultValue: false),
                new FieldInvariantMetadata(name: "fldIsGrandFinal", defaultValue: false),
                new FieldInvariantMetadata(name: "fldIsPlayOff", defaultValue: false),
                new FieldInvariantMetadata(name: "fldIsCurrentRound", defaultValue: false),
                new FieldInvariantMetadata(name: "fldExternalIds0", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds1", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds2", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds3", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds4", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds5", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds6", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds7", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds8", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds9", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds10", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldExternalIds11", defaultValue: "", length: 0),
                new FieldInvariantMetadata(name: "fldUpdateDateTimeUtc", defaultValue: DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)
            };
        }

        /// <summary>
        /// RoundOrm addresses one round by four values, season, series, pool and round, which are
        /// the first four fields listed in GetInvariantFieldMetadata.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(4);
        }

        /// <summary>
        /// Returns null rather than an empty array, so no index list is passed to
        /// RecordInvariantMetadata.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Declares four references: fldSeason alone to tblSeason, fldSeries alone to tblSeries,
        /// the season and series pair to tblSeasonSeries, and season, series and pool together to
        /// tblPool. Each field pairs its integer position, cast from RoundFieldIndex, with a column
        /// name.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            RecordForeignKeyField[] _foreignKeys = {
                new RecordForeignKeyField((int)RoundFieldIndex.fldSeason, "fldSeason"),
                new RecordForeignKeyField((int)RoundFieldIndex.fldSeries, "fldSeries")
            };

            RecordForeignKeyField[] _foreignKeys1 = {
                new RecordForeignKeyField((int)RoundFieldIndex.fldSeason, "fldSeason"),
                new RecordForeignKeyField((int)RoundFieldIndex.fldSeries, "fldSeries"),
                new RecordForeignKeyField((int)RoundFieldIndex.fldPool, "fldPool")
            };

            return new RecordForeignKey[] {
                new RecordForeignKey(new RecordForeignKeyField((int)RoundFieldIndex.fldSeason, "fldSeason"), "tblSeason"),
                new RecordForeignKey(new RecordForeignKeyField((int)RoundFieldIndex.fldSeries, "fldSeries"), "tblSeries"),
                new RecordForeignKey(fields: _foreignKeys, foreignTableName: "tblSeasonSeries"),
                new RecordForeignKey(fields: _foreignKeys1, foreignTableName: "tblPool")
            };
        }

        /// <summary>
        /// Stateless singleton that supplies the export behaviour. The private constructor makes
        /// Instance the only object, and the outer class hands it to RecordMetadata.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private static readonly Specific _instance = new Specific();
            public static Specific Instance { get { return _instance; } }

            private Specific() { }

            public bool ImportableAcrossCallTypes { get { return true; } }

            /// <summary>
            /// Only Standalone and ImportExport are accepted; any other type throws
            /// NotSupportedException before context is touched. context must be an
            /// ExportContext_Match, or the cast throws.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.Standalone:
                    case RecordExportTypeGameAnalysis.ImportExport: break;
                    default: throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
                // The match condition is built once and reused in every subquery below.
                var matchSqlCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);
                var fieldNames = new List<Tuple<RoundFieldIndex, MatchFieldIndex>> {
                    Tuple.Create(RoundFieldIndex.fldSeason, MatchFieldIndex.fldSeason),
                    Tuple.Create(RoundFieldIndex.fldSeries, MatchFieldIndex.fldSeries)
                };
                // Standalone filters on season and series only, while ImportExport also requires
                // fldRound to appear among the selected matches.
                if (exportType != RecordExportTypeGameAnalysis.Standalone) fieldNames.Add(Tuple.Create(RoundFieldIndex.fldRound, MatchFieldIndex.fldRound));
                var builder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
                // Starts empty and becomes " AND " after the first pair, so the clauses are joined
                // without a leading AND. For Standalone with match condition C, the result reads
                // roughly fldSeason IN ( SELECT fldSeason FROM tblMatch WHERE C) AND fldSeries IN
                // ( SELECT fldSeries FROM tblMatch WHERE C), with the names written by AppendName.
                string and = string.Empty;
                foreach (var item in fieldNames)
                {
                    RoundFieldIndex ffi = item.Item1;
                    MatchFieldIndex sfi = item.Item2;
                    builder.Append(and).AppendName(ffi).Append(" IN ");
                    builder.Append('(');
                    builder.Append(" SELECT ").AppendName(sfi);
                    builder.Append("   FROM ").AppendName("tblMatch");
                    // With a null or empty match condition the WHERE is left out, and the subquery
                    // spans all of tblMatch. Each column is tested against its own subquery, so
                    // the values need not come from the same match row.
                    if (!string.IsNullOrEmpty(matchSqlCondition)) builder.Append("  WHERE ").Append(matchSqlCondition);
                    builder.Append(')');
                    and = " AND ";
                }
                return builder.ToString();
            }
        }
    }
}
