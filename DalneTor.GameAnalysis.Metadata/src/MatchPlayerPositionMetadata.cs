/*
 * Describes one database table for the metadata layer: its name, thirteen fields with default
 * values, a primary key, four foreign keys and no indexes, all built once into a static
 * RecordInvariantMetadata. That invariant part is then paired with a private singleton that
 * implements the game-analysis interface, and the pair forms the RecordMetadata instance. The
 * singleton marks these records as importable across call types. It also builds the export SQL
 * filter, which limits rows to the matches held in the export context.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class MatchPlayerPositionMetadata
    {
        #region Invariant

        public const string TableName = "tblMatchPlayerPosition";

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Static field initializers run in textual order, so this must stay above _instance. If it
        /// moved below, _instance would be built with a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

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

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Most defaults are integer zero, but fldMatchCount defaults to the double 1.0, and
            // fldPosition and the update date start at the FP unknown markers.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldMatch", 0),
                new FieldInvariantMetadata("fldClub", 0),
                new FieldInvariantMetadata("fldPlayer", 0),
                new FieldInvariantMetadata("fldPosition", FP.UnknownId),
                new FieldInvariantMetadata("fldPlayingSecs1", 0),
                new FieldInvariantMetadata("fldPlayingSecs2", 0),
                new FieldInvariantMetadata("fldPlayingSecs3", 0),
                new FieldInvariantMetadata("fldPlayingSecs4", 0),
                new FieldInvariantMetadata("fldPlayingSecs5", 0),
                new FieldInvariantMetadata("fldPlayingSecs6", 0),
                new FieldInvariantMetadata("fldMatchCount", 1.0),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(4);
        }

        private static RecordIndex[] GetIndexes()
        {
            // No secondary indexes are declared. Null is passed straight to the
            // RecordInvariantMetadata constructor rather than an empty array.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array is shared by the player and position keys, so FP.UnknownId is listed as a
            // value to ignore only for those two fields. The match and club keys get no ignore
            // list.
            int[] ignoreValues = new int[] { FP.UnknownId };
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)MatchPlayerPositionFieldIndex.fldMatch, "fldMatch"), "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField((int)MatchPlayerPositionFieldIndex.fldClub, "fldClub"), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((int)MatchPlayerPositionFieldIndex.fldPlayer, "fldPlayer", ignoreValues), "tblPlayer"),
                new RecordForeignKey(new RecordForeignKeyField((int)MatchPlayerPositionFieldIndex.fldPosition, "fldPosition", ignoreValues), "tblPositionCode"),
            };
        }

        #endregion

        #region Specific (Protected)

        /// <summary>
        /// Combines the invariant table description with the game-analysis behaviour below. The two
        /// are created once and shared by every caller.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance { get { return _instance; } }

            #region Private/Protected

            /// <summary>
            /// The private constructor keeps Instance as the only object of this class.
            /// </summary>
            private Specific() { }

            private static readonly Specific _instance = new Specific();

            #endregion

            #region IRecordMetadataGameAnalysis Members

            public bool ImportableAcrossCallTypes { get { return true;  } }

            /// <summary>
            /// Both supported export types build the same condition on fldMatch from the context's
            /// MatchCalls. The context must be an ExportContext_Match, or the cast throws. Any
            /// other export type throws NotSupportedException.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case (RecordExportTypeGameAnalysis.ImportExport):
                    case (RecordExportTypeGameAnalysis.Standalone):
                        { return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchPlayerPositionFieldIndex.fldMatch, null); }

                    default:
                        { throw new NotSupportedException("Unsupported export type = " + exportType.ToString()); }
                }
            }
            #endregion
        }

        #endregion
    }
} // namespace DalneTor.GameAnalysis.Metadata
