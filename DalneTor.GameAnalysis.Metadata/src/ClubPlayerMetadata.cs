/*
 * Describes the club–player link table for the record layer: its fields with default values, a
 * key, a lookup index on the player column, and foreign keys to the club and player tables.
 * Invariant builds that description once from the private builder methods. Instance pairs it with
 * a nested singleton that supplies game-analysis export behaviour. On export, the nested class
 * emits an SQL condition that keeps only rows whose club and player occur in the match-player
 * table, optionally narrowed by a condition built from the export context's match calls.
 */
using System;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class ClubPlayerMetadata
    {
        public const string TableName = "tblClubPlayer";

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                               GetInvariantFieldMetadata(),
                                               GetPrimaryKey(),
                                               GetForeignKeys(),
                                               GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The foreign keys below refer to fldClub and fldPlayer both by name and by
            // ClubPlayerFieldIndex value, so reordering or renaming these entries must be matched
            // there.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldClub", 0),
                new FieldInvariantMetadata("fldPlayer", 0),
                new FieldInvariantMetadata("fldJumperText", "", 4),
                new FieldInvariantMetadata("fldDateStart", FP.UnknownDate),
                new FieldInvariantMetadata("fldDateEnd", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }

        private static RecordIndex[] GetIndexes()
        {
            return new RecordIndex[]
            {
                new RecordIndex(new int[] { (int)ClubPlayerFieldIndex.fldPlayer })
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Club ids must exist in the club table. The player key is also given FP.UnknownId in
            // an extra value array, which the club key does not get.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)ClubPlayerFieldIndex.fldClub, "fldClub"), ClubMetadata.TableName),
                new RecordForeignKey(new RecordForeignKeyField((int)ClubPlayerFieldIndex.fldPlayer, "fldPlayer", new int[] { FP.UnknownId }), PlayerMetadata.TableName)
            };
        }

        /// <summary>
        /// Built once during type initialisation. Instance below reads it, so it must stay declared
        /// above Instance, because static initialisers run in textual order.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get; } = GetInvariantMetadata();

        /// <summary>
        /// Holds no state, so one shared instance serves every caller.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance => _instance;

            /// <summary>
            /// Reported as true for every call type without inspecting any input.
            /// </summary>
            public bool ImportableAcrossCallTypes => true;

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // Only export types ordered at or below Standalone are handled; any later enum
                // value throws before any SQL is built.
                if (exportType > RecordExportTypeGameAnalysis.Standalone)
                    throw new NotSupportedException($"Unsupported export type = {exportType}");

                // The context must be an ExportContext_Match, otherwise the cast throws. The match
                // condition is built once, with MatchPlayerFieldIndex.fldMatch as the column
                // argument, and is reused in both subqueries below.
                var matchSqlCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls,
                                                                                         MatchPlayerFieldIndex.fldMatch);
                var sql = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                // tblClubPlayer.fldClub IN
                // (
                //    SELECT fldClub
                //      FROM tblMatchPlayer
                // )

                // AND

                // tblClubPlayer.fldPlayer IN
                // (
                //    SELECT fldPlayer
                //      FROM tblMatchPlayer
                // )

                sql.AppendName(ClubPlayerFieldIndex.fldClub)
                   .Append(" IN ");
                sql.Append('(');
                sql.Append(" SELECT ").AppendName(MatchPlayerFieldIndex.fldClub);
                sql.Append("   FROM ").AppendName(MatchPlayerMetadata.TableName);
                // A null or empty condition leaves the subquery unfiltered, so every club present
                // in the match-player table qualifies.
                if (!string.IsNullOrEmpty(matchSqlCondition))
                {
                    sql.Append("  WHERE ").Append(matchSqlCondition);
                }
                sql.Append(')');

                // The two IN tests are independent: a row passes when its club appears in some
                // selected match-player row and its player appears in some row, not necessarily
                // the same one.
                sql.AppendAnd();

                sql.AppendName(ClubPlayerFieldIndex.fldPlayer)
                   .Append(" IN ");
                sql.Append('(');
                sql.Append(" SELECT ").AppendName(MatchPlayerFieldIndex.fldPlayer);
                sql.Append("   FROM ").AppendName(MatchPlayerMetadata.TableName);
                if (!string.IsNullOrEmpty(matchSqlCondition))
                {
                    sql.Append("  WHERE ").Append(matchSqlCondition);
                }
                sql.Append(')');

                return sql.ToString();
            }

            private static readonly Specific _instance = new Specific();
        }

        /// <summary>
        /// Pairs the shared invariant description with the export singleton, giving the table's
        /// full metadata.
        /// </summary>
        public static RecordMetadata Instance { get; } = new RecordMetadata(Invariant, Specific.Instance);
    }
}
