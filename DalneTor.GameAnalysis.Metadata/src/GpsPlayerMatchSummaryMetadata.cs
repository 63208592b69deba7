/*
 * Describes the tblGpsPlayerMatchSummary table once, in static fields. The description covers its
 * fourteen fields, each with a value, a primary key, three foreign keys to the match, club and
 * player tables, and one index on the player field. The invariant description is built first and
 * then joined with a private Specific object into a full RecordMetadata. Specific supplies the
 * game-analysis import and export behaviour. GpsPlayerMatchSummary uses the invariant part to
 * create and check its records.
 */
using System;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class GpsPlayerMatchSummaryMetadata
    {
        #region TableName

        public const string TableName = "tblGpsPlayerMatchSummary";

        #endregion

        #region Instance

        /// <summary>
        /// This must stay declared above _instance. Static initializers run in text order, so
        /// moving it below would hand RecordMetadata a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordMetadata Instance { get { return _instance; } }
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        #endregion

        #region Invariant Metadata

        /// <summary>
        /// Passes fields, primary key, foreign keys and indexes in the argument order that
        /// RecordInvariantMetadata expects.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The order of this array fixes field positions: index 0 is fldMatchId and 13 is
            // fldAccelerationMax, the same numbers GpsPlayerMatchSummary passes to RecordData.
            return new[]
                {
                    new FieldInvariantMetadata("fldMatchId", FP.UnknownId),
                    new FieldInvariantMetadata("fldClubId", FP.UnknownId),
                    new FieldInvariantMetadata("fldPlayerId", FP.UnknownId),
                    new FieldInvariantMetadata("fldTimeStart", FP.UnknownDate),
                    new FieldInvariantMetadata("fldTimeEnd", FP.UnknownDate),
                    new FieldInvariantMetadata("fldTimeElapsedMillisecs", 0),
                    new FieldInvariantMetadata("fldDistance", 0.0),
                    new FieldInvariantMetadata("fldSpeedMin", 0.0),
                    new FieldInvariantMetadata("fldSpeedMax", 0.0),
                    new FieldInvariantMetadata("fldSpeedAvg", 0.0),
                    new FieldInvariantMetadata("fldHeartRateMin", 0.0),
                    new FieldInvariantMetadata("fldHeartRateMax", 0.0),
                    new FieldInvariantMetadata("fldHeartRateAvg", 0.0),
                    new FieldInvariantMetadata("fldAccelerationMax", 0.0)
                };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(3);
        }

        private static RecordIndex[] GetIndexes()
        {
            return new[]
                {
                    new RecordIndex(new[] { (int)GpsPlayerMatchSummaryFieldIndex.fldPlayerId })
                };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // One array is shared by all three foreign keys. FP.UnknownId is also the value given
            // to the three id fields in the field list.
            int[] ignoreValues = new[] { FP.UnknownId };

            return new[]
                {
                    new RecordForeignKey(
                        new RecordForeignKeyField((int)GpsPlayerMatchSummaryFieldIndex.fldMatchId, "fldMatch", ignoreValues),
                        "tblMatch"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField((int)GpsPlayerMatchSummaryFieldIndex.fldClubId, "fldClub", ignoreValues),
                        "tblClub"), 
                    new RecordForeignKey(
                        new RecordForeignKeyField((int)GpsPlayerMatchSummaryFieldIndex.fldPlayerId, "fldPlayer", ignoreValues),
                        "tblPlayer")
                };
        }

        #endregion

        #region Specific Metadata

        /// <summary>
        /// A private singleton with a private constructor, so Instance is the only object and is
        /// ready when RecordMetadata is built during static setup.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            #region Instance

            private static readonly Specific _instance = new Specific();
            public static Specific Instance { get { return _instance; } }

            #endregion

            #region Constructors
                
            private Specific()
            {
            }

            #endregion

            public bool ImportableAcrossCallTypes
            {
                get { return true; }
            }

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // ImportExport and Standalone build the same condition from the match calls in
                // context, passing fldMatchId as the field. The context must be an
                // ExportContext_Match: another type fails the cast with InvalidCastException, and
                // a null context fails on reading MatchCalls. Any other export type throws
                // NotSupportedException, with the type named in the message.
                switch (exportType)
                {
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
                        return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, GpsPlayerMatchSummaryFieldIndex.fldMatchId, null);
					default:
						throw new NotSupportedException("Unsupported export type = " + exportType);
				}
            }
        }

        #endregion
    }
}
