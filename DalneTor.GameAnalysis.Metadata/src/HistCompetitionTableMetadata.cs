/*
 * Describes the historical competition table record to the metadata layer: its table name, its
 * fields with their default values, a five-field primary key, its links to season, series, pool,
 * round and club tables, and no indexes. The invariant description is built once when the class is
 * first used and wrapped, together with the Specific singleton, into the record metadata used
 * elsewhere. Specific adds export behaviour: import/export exports get no filter, while standalone
 * exports get a SQL condition that keeps only rows tied to the selected matches.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class HistCompetitionTableMetadata
    {
        public const string TableName = "tblHistCompetitionTable";

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Gathers the field list, primary key, foreign keys and indexes into the one invariant
        /// description that Invariant exposes.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
                );
        }

        /// <summary>
        /// Static initializers run in the order they are written, so this must stay above
        /// _instance; otherwise _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Field order matters: the five link fields come first so that the primary key count
            // and the foreign-key positions refer to them. Pool defaults to 1, the other link
            // fields to FP.UnknownId, and the tallies to 0.
            return new[] {
                new FieldInvariantMetadata("fldSeason", (byte) FP.UnknownId), // Links to Season
                new FieldInvariantMetadata("fldSeries", (byte) FP.UnknownId), // Links to Series
                new FieldInvariantMetadata("fldPool", (byte) 1), // Links to Pool
                new FieldInvariantMetadata("fldRound", (byte) FP.UnknownId), // Links to Round
                new FieldInvariantMetadata("fldClub", (byte) FP.UnknownId), // Links to Club

                new FieldInvariantMetadata("fldByes", (byte)0),
                new FieldInvariantMetadata("fldWinsHome", (byte)0),
                new FieldInvariantMetadata("fldWinsAway", (byte)0),
                new FieldInvariantMetadata("fldLossesHome", (byte)0),
                new FieldInvariantMetadata("fldLossesAway", (byte)0),
                new FieldInvariantMetadata("fldDrawsHome", (byte)0),
                new FieldInvariantMetadata("fldDrawsAway", (byte)0),
                new FieldInvariantMetadata("fldPointsScoredHome", (byte)0),
                new FieldInvariantMetadata("fldPointsScoredAway", (byte)0),
                new FieldInvariantMetadata("fldPointsConcededHome", (byte)0),
                new FieldInvariantMetadata("fldPointsConcededAway", (byte)0),
                new FieldInvariantMetadata("fldStandardPointsHome", (byte)0),
                new FieldInvariantMetadata("fldStandardPointsAway", (byte)0),
                new FieldInvariantMetadata("fldBonusPointsHome", (byte)0),
                new FieldInvariantMetadata("fldBonusPointsAway", (byte)0),
                new FieldInvariantMetadata("fldBonusPoints2Home", (byte)0),
                new FieldInvariantMetadata("fldBonusPoints2Away", (byte)0), 
                new FieldInvariantMetadata("fldPenaltyPointsHome", (byte)0),
                new FieldInvariantMetadata("fldPenaltyPointsAway", (byte)0),

                new FieldInvariantMetadata("fldNotes", string.Empty, 0),
            };
        }

        /// <summary>
        /// The count of five covers the leading link fields named below, so a field inserted before
        /// fldClub would change the key.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            // fldSeason, fldSeries, fldPool, fldRound, fldClub
            return new RecordPrimaryKey(5);
        }

        private static RecordIndex[] GetIndexes()
        {
            // No secondary indexes are declared, and null is returned rather than an empty array.
            return null;
        }

        /// <summary>
        /// In each RecordForeignKeyField, the number is the same as that field's position in
        /// GetInvariantFieldMetadata. Season is the only link that declares an ignored value, -1.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // Season and series together form the composite link to the season-series table; the
            // pool and round field sets below each add one more field to this one.
            var hist_sesonSeriesFields = new RecordForeignKeyField[] {
                new RecordForeignKeyField(0, "fldSeason"),
                new RecordForeignKeyField(1, "fldSeries"),
            };

            var hist_poolFields = new RecordForeignKeyField[] {
                new RecordForeignKeyField(0, "fldSeason"),
                new RecordForeignKeyField(1, "fldSeries"),
                new RecordForeignKeyField(2, "fldPool"),
            };

            var hist_roundFields = new RecordForeignKeyField[] {
                new RecordForeignKeyField(0, "fldSeason"),
                new RecordForeignKeyField(1, "fldSeries"),
                new RecordForeignKeyField(2, "fldPool"),
                new RecordForeignKeyField(3, "fldRound"),
            };

            return new[] {
                new RecordForeignKey(
                    new RecordForeignKeyField(0, "fldSeason", ignoreValues: new[] { -1 }), // Links to Season
                    "tblSeason"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(1, "fldSeries"), // Links to Series 
                    "tblSeries"
                ),
                new RecordForeignKey(
                    hist_sesonSeriesFields, // Links to SeasonSeries
                    "tblSeasonSeries"
                ),
                new RecordForeignKey(
                    hist_poolFields,
                    "tblPool"
                ),
                new RecordForeignKey(
                    hist_roundFields,
                    "tblRound"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(4, "fldClub"),
                    "tblClub"
                ),
            };
        }

        /// <summary>
        /// A singleton that supplies the export rules for this record type to
        /// IRecordMetadataGameAnalysis callers.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance { get { return _instance; } }

            private static readonly Specific _instance = new Specific();
            private Specific() { }

            /// <summary>
            /// Rows of this table are declared importable whatever the call type.
            /// </summary>
            public bool ImportableAcrossCallTypes => true;

            /// <summary>
            /// ImportExport returns null, so no condition is added. Standalone builds the condition
            /// below. Any other export type throws.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        // For this case the context must be an ExportContext_Match. The match
                        // condition restricts the match subqueries below to the exported match
                        // calls.
                        var matchCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);

                        var idMatches = new List<Tuple<HistCompetitionTableFieldIndex, MatchFieldIndex>>()
                        {
                            Tuple.Create(HistCompetitionTableFieldIndex.fldSeason,  MatchFieldIndex.fldSeason),
                            Tuple.Create(HistCompetitionTableFieldIndex.fldSeries,  MatchFieldIndex.fldSeries),
                            Tuple.Create(HistCompetitionTableFieldIndex.fldPool,    MatchFieldIndex.fldPool),
                        };
                        if (exportType != RecordExportTypeGameAnalysis.Standalone)
                        {
                            idMatches.Add(Tuple.Create(HistCompetitionTableFieldIndex.fldRound, MatchFieldIndex.fldRound));
                        }
                        var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                        // Each pair produces "fldSeason IN ( SELECT fldSeason FROM <match table>
                        // WHERE <condition>)" and then AppendAnd, so the team group appended after
                        // the loop closes the last conjunction.
                        foreach (var idMatch in idMatches)
                        {
                            sqlBuilder.AppendName(idMatch.Item1).Append(" IN ");
                            sqlBuilder.Append('(');
                            sqlBuilder.Append(" SELECT ").AppendName(idMatch.Item2);
                            sqlBuilder.Append("   FROM ").AppendName(MatchMetadata.TableName);
                            // When the match condition is empty, the subquery has no WHERE and
                            // reads every match.
                            if (!string.IsNullOrEmpty(matchCondition)) sqlBuilder.Append("  WHERE ").Append(matchCondition);
                            sqlBuilder.Append(')');
                            sqlBuilder.AppendAnd();
                        }

                        // At least one of the match's team fields is required to be the club, 
                        // as a match not played can have only some of the teams set.
                        sqlBuilder.Append('(');
                        // The separator is empty before the first team field and " OR " after it.
                        // With team fields A and B this gives "(fldClub IN (SELECT A ...) OR
                        // fldClub IN (SELECT B ...))".
                        var teamSep = string.Empty;
                        foreach (var teamIndex in Match.GetTeamFieldIndexes())
                        {
                            sqlBuilder.Append(teamSep).AppendName(HistCompetitionTableFieldIndex.fldClub).Append(" IN ");
                            sqlBuilder.Append('(');
                            sqlBuilder.Append(" SELECT ").AppendName(teamIndex);
                            sqlBuilder.Append("   FROM ").AppendName(MatchMetadata.TableName);
                            if (!string.IsNullOrEmpty(matchCondition)) sqlBuilder.Append("  WHERE ").Append(matchCondition);
                            sqlBuilder.Append(')');
                            teamSep = " OR ";
                        }
                        // This closes the OR group, so the whole condition reads as the id tests
                        // ANDed with one team alternative.
                        sqlBuilder.Append(')');
                        return sqlBuilder.ToString();
                    default:
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
        }
    }
}	
