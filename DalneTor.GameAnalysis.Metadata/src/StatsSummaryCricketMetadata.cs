/*
 * Describes the cricket summary statistics table to the shared record-metadata layer. It gives the
 * table's name, its 59 columns, a single-field primary key, five foreign keys and no secondary
 * indexes, and exposes two ordered groups of field indexes for per-run and per-position counters.
 * GetInvariantMetadata gathers these once into a RecordInvariantMetadata. That object is then
 * joined with the nested Specific singleton, which supplies game-analysis export behaviour: export
 * rows are filtered to the requested matches by the fldMatch field.
 */
using System;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class StatsSummaryCricketMetadata
    {
        public const string TableName = "tblStatsSummaryCricket";
        /// <summary>
        /// Table-level description only. Instance is the same description joined with the export
        /// behaviour.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Position equals runs off the ball: index 0 is fldBalls0, index 6 is fldBalls6, and index
        /// 7 (fldBalls7Plus) collects every ball worth seven or more runs. That gives 8 entries.
        /// </summary>
        public static readonly StatsSummaryCricketFieldIndex[] BallsByRunCountFieldIndexes =
            new StatsSummaryCricketFieldIndex[]
            {
                StatsSummaryCricketFieldIndex.fldBalls0,StatsSummaryCricketFieldIndex.fldBalls1,
                StatsSummaryCricketFieldIndex.fldBalls2,StatsSummaryCricketFieldIndex.fldBalls3,
                StatsSummaryCricketFieldIndex.fldBalls4,StatsSummaryCricketFieldIndex.fldBalls5,
                StatsSummaryCricketFieldIndex.fldBalls6,StatsSummaryCricketFieldIndex.fldBalls7Plus,
            };

        /// <summary>
        /// Index i holds the counter for batting position i + 1, so fldWickets1 is at 0 and
        /// fldWickets11 is at 10, giving 11 entries in all.
        /// </summary>
        public static readonly StatsSummaryCricketFieldIndex[] WicketsByStrikerPositionFieldIndexes =
            new StatsSummaryCricketFieldIndex[]
            {
                StatsSummaryCricketFieldIndex.fldWickets1,StatsSummaryCricketFieldIndex.fldWickets2,
                StatsSummaryCricketFieldIndex.fldWickets3,StatsSummaryCricketFieldIndex.fldWickets4,
                StatsSummaryCricketFieldIndex.fldWickets5,StatsSummaryCricketFieldIndex.fldWickets6,
                StatsSummaryCricketFieldIndex.fldWickets7,StatsSummaryCricketFieldIndex.fldWickets8,
                StatsSummaryCricketFieldIndex.fldWickets9,StatsSummaryCricketFieldIndex.fldWickets10,
                StatsSummaryCricketFieldIndex.fldWickets11,
            };

        /// <summary>
        /// Static initializers run in textual order, so this must stay above _instance, which reads
        /// it. Swapping the two would pass null into RecordMetadata.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Built once per process and shared by every caller through Instance.
        /// </summary>
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                               GetInvariantFieldMetadata(),
                                               GetPrimaryKey(),
                                               GetForeignKeys(),
                                               GetIndexes());
        }

        /// <summary>
        /// Each entry pairs a column name with the number 0. The array holds 59 entries, with the
        /// grouped counters listed contiguously in the same order as the two index arrays above.
        /// </summary>
        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldMatch",0),
                new FieldInvariantMetadata("fldClub",0),
                new FieldInvariantMetadata("fldPlayer",0),
                new FieldInvariantMetadata("fldPartner",0),
                new FieldInvariantMetadata("fldInning",0),
                new FieldInvariantMetadata("fldSpell",0),
                new FieldInvariantMetadata("fldOpponent",0),
                new FieldInvariantMetadata("fldPowerPlay",0),
                new FieldInvariantMetadata("fldType",0),
                new FieldInvariantMetadata("fldRuns",0),
                new FieldInvariantMetadata("fldBalls",0),
                new FieldInvariantMetadata("fldBallsWK",0),
                new FieldInvariantMetadata("fldBalls0",0),
                new FieldInvariantMetadata("fldBalls1",0),
                new FieldInvariantMetadata("fldBalls2",0),
                new FieldInvariantMetadata("fldBalls3",0),
                new FieldInvariantMetadata("fldBalls4",0),
                new FieldInvariantMetadata("fldBalls5",0),
                new FieldInvariantMetadata("fldBalls6",0),
                new FieldInvariantMetadata("fldBalls7Plus",0),
                new FieldInvariantMetadata("fldWickets",0),
                new FieldInvariantMetadata("fldOvers",0),
                new FieldInvariantMetadata("fldBallsInOver",0),
                new FieldInvariantMetadata("fldFairBallsInOver",0),
                new FieldInvariantMetadata("fldNoBallBalls",0),
                new FieldInvariantMetadata("fldWideBalls",0),
                new FieldInvariantMetadata("fldByeBalls",0),
                new FieldInvariantMetadata("fldLegByeBalls",0),
                new FieldInvariantMetadata("fldPenaltyBalls",0),
                new FieldInvariantMetadata("fldNoBallRuns",0),
                new FieldInvariantMetadata("fldWideRuns",0),
                new FieldInvariantMetadata("fldByeRuns",0),
                new FieldInvariantMetadata("fldLegByeRuns",0),
                new FieldInvariantMetadata("fldPenaltyRuns",0),
                new FieldInvariantMetadata("fldWickets1",0),
                new FieldInvariantMetadata("fldWickets2",0),
                new FieldInvariantMetadata("fldWickets3",0),
                new FieldInvariantMetadata("fldWickets4",0),
                new FieldInvariantMetadata("fldWickets5",0),
                new FieldInvariantMetadata("fldWickets6",0),
                new FieldInvariantMetadata("fldWickets7",0),
                new FieldInvariantMetadata("fldWickets8",0),
                new FieldInvariantMetadata("fldWickets9",0),
                new FieldInvariantMetadata("fldWickets10",0),
                new FieldInvariantMetadata("fldWickets11",0),
                new FieldInvariantMetadata("fldMaidenOvers",0),
                new FieldInvariantMetadata("fldWicketsCaught",0),
                new FieldInvariantMetadata("fldWicketsBowled",0),
                new FieldInvariantMetadata("fldWicketsLBW",0),
                new FieldInvariantMetadata("fldWicketsStumped",0),
                new FieldInvariantMetadata("fldWicketsRunOut",0),
                new FieldInvariantMetadata("fldWicketsOther",0),
                new FieldInvariantMetadata("fldDroppedCatches",0),
                new FieldInvariantMetadata("fldMissedRunouts",0),
                new FieldInvariantMetadata("fldMissedStumpings",0),
                new FieldInvariantMetadata("fldEarliestOver",0),
                new FieldInvariantMetadata("fldEarliestBallInOver",0),
                new FieldInvariantMetadata("fldLatestOver",0),
                new FieldInvariantMetadata("fldLatestBallInOver",0),
            };
        }

        static RecordPrimaryKey GetPrimaryKey()
        {
            // The key is a single field, identified by casting its enum member to int.
            return new RecordPrimaryKey(
                    (int)StatsSummaryCricketFieldIndex.fldRuns
                );
        }

        static RecordIndex[] GetIndexes()
        {
            // Returns null rather than an empty array, so any code reading the indexes receives
            // null for this table.
            return null;
        }

        static RecordForeignKey[] GetForeignKeys()
        {
            // The keys for match, club and player use this single-value list.
            int[] ignoreValues0 = new int[]{-1};
            // The opponent and partner keys use this longer list, which adds 0 to the -1 of the
            // first list.
            int[] ignoreValues1 = new int[]{-1,0};
            return new RecordForeignKey[]{
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsSummaryCricketFieldIndex.fldMatch,"fldMatch",ignoreValues0),
                    "tblMatch"
                    ),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsSummaryCricketFieldIndex.fldClub,"fldClub",ignoreValues0),
                    "tblClub"
                    ),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsSummaryCricketFieldIndex.fldPlayer,"fldPlayer",ignoreValues0),
                    "tblPlayer"
                    ),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsSummaryCricketFieldIndex.fldOpponent,"fldPlayer",ignoreValues1),
                    "tblPlayer"
                    ),
                new RecordForeignKey(
                    new RecordForeignKeyField((int)StatsSummaryCricketFieldIndex.fldPartner,"fldPlayer",ignoreValues1),
                    "tblPlayer"
                    ),
            };
        }

        //
        // Specific
        //

        sealed class Specific : IRecordMetadataGameAnalysis
        {
            /// <summary>
            /// Eagerly created singleton. The private constructor below prevents any other
            /// instance.
            /// </summary>
            static readonly Specific _instance = new Specific();

            public static Specific Instance { get { return _instance; } }

            Specific() { }

            /// <summary>
            /// Always false for this table.
            /// </summary>
            public bool ImportableAcrossCallTypes { get { return false; } }

            /// <summary>
            /// Builds the SQL filter used when exporting this table's rows.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType,object context)
            {
                switch(exportType)
                {
                // The ImportExport and Standalone cases share one path. Both expect context to be
                // an ExportContext_Match: a context of another type makes the cast throw, and a
                // null context fails when MatchCalls is read.
                case RecordExportTypeGameAnalysis.ImportExport:
                case RecordExportTypeGameAnalysis.Standalone:
                    // The condition is built from the match calls carried by the context and is
                    // applied to the fldMatch field. The third argument is passed as null.
                    return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls,
                                                                            StatsSummaryCricketFieldIndex.fldMatch,
                                                                            null);
                // Any other export type fails at once with NotSupportedException naming the type,
                // instead of exporting unfiltered rows.
                default:
                    throw new System.NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
        }
    }
}
