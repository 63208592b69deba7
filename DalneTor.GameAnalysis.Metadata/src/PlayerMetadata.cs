/*
 * Builds the metadata for the tblPlayer table once and caches it in static fields. The metadata
 * covers the field names with their defaults, a primary key, foreign keys to tblCountry and
 * tblClub, and no indexes. The invariant metadata is paired with a private singleton, Specific,
 * which supplies the game-analysis export filter. That filter keeps the unknown-player row plus
 * every player referenced from tblMatchPlayer by the matches being exported. The two static fields
 * at the end must keep their textual order, because C# runs static field initialisers top to
 * bottom and the second field reads the first.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using Utilities = DalneTor.GameAnalysis.Metadata.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class PlayerMetadata
    {
        /// <summary>
        /// Singleton with a private constructor; the only instance lives in _instance and is
        /// reached through Instance.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific()
            { }

            public static Specific Instance {
                get {
                    return _instance;
                }
            }

            /// <summary>
            /// Returns true unconditionally; no state is consulted.
            /// </summary>
            public Boolean ImportableAcrossCallTypes {
                get {
                    return true;
                }
            }

            /// <summary>
            /// Accepts only export types that compare at or below Standalone; any higher enum value
            /// throws NotSupportedException. The context must be an ExportContext_Match. Any other
            /// type fails the cast, and a null context fails when MatchCalls is read.
            /// </summary>
            public String MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context)
            {
                if (exportType > RecordExportTypeGameAnalysis.Standalone) {
                    throw new NotSupportedException("Unsupported export type = " + exportType);
                }

                var exportContextMatch = (ExportContext_Match)(context);

                // Builds the match filter against tblMatchPlayer's fldMatch column, so it can be
                // used inside the subquery below.
                var matchConditionSql = ExtractGameAnalysis.BuildMatchExportSqlCondition(exportContextMatch.MatchCalls, MatchPlayerFieldIndex.fldMatch);
            
                var ssbTopLevel = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                // Produces: fldPlayer equals FP.UnknownId OR fldPlayer IN (SELECT fldPlayer FROM
                // tblMatchPlayer WHERE match-condition). The first term keeps the unknown-player
                // row even when no selected match refers to it.
                ssbTopLevel.AppendNameEqualsValue(PlayerFieldIndex.fldPlayer, FP.UnknownId);
                ssbTopLevel.Append(" OR ");
                ssbTopLevel.AppendName(PlayerFieldIndex.fldPlayer).Append(" IN ");

                    ssbTopLevel.Append('(');

                        ssbTopLevel.Append(" SELECT ");
                        ssbTopLevel.AppendName(MatchPlayerFieldIndex.fldPlayer);
                        ssbTopLevel.Append("   FROM ");
                        ssbTopLevel.AppendName("tblMatchPlayer");

                        // When the match condition is null or empty, the WHERE clause is left out.
                        // The subquery then returns the players of every tblMatchPlayer row.
                        if (!String.IsNullOrEmpty(matchConditionSql)) {
                            ssbTopLevel.Append("  WHERE ");
                            ssbTopLevel.Append(matchConditionSql);
                        }

                    ssbTopLevel.Append(')');

                return ssbTopLevel.ToString();
            }

            private static readonly Specific _instance = new Specific();
        }

        public const String TableName = "tblPlayer";

        /// <summary>
        /// Used as the third argument of fldInitials in the field list below.
        /// </summary>
        public const Int32 ExportTextCount = 10;


        public static RecordInvariantMetadata Invariant {
            get {
                return _invariantInstance;
            }
        }

        public static RecordMetadata Instance {
            get {
                return _instance;
            }
        }



        /// <summary>
        /// Arguments are the table name, the field list, the primary key, the foreign keys and the
        /// indexes, in that order.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                               GetInvariantFieldMetadata(),
                                               GetPrimaryKey(),
                                               GetForeignKeys(),
                                               GetIndexes());
        }

        /// <summary>
        /// Each entry gives a field name and its default value. String fields take an extra third
        /// number, for example 30 for fldSurname and 0 for each fldExternalIds entry. Id-like
        /// fields default to FP.UnknownId and date fields to FP.UnknownDate.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[] {
                new FieldInvariantMetadata("fldPlayer", 0),
                new FieldInvariantMetadata("fldInitials", "", ExportTextCount),
                new FieldInvariantMetadata("fldSurname", "", 30),
                new FieldInvariantMetadata("fldOtherNames", "", 30),
                new FieldInvariantMetadata("fldNameFormat", 1),
                new FieldInvariantMetadata("fldNameConfirmed", false),
                new FieldInvariantMetadata("fldClub", FP.UnknownId),
                new FieldInvariantMetadata("fldClub2", FP.UnknownId),
                new FieldInvariantMetadata("fldClub3", FP.UnknownId),
                new FieldInvariantMetadata("fldActiveFlag", true),
                new FieldInvariantMetadata("fldJumperText", "0", 4),
                new FieldInvariantMetadata("fldPositionCode", "UNKN", 4),
                new FieldInvariantMetadata("fldPositionCode2", "UNKN", 12),
                new FieldInvariantMetadata("fldPositionKey", FP.UnknownId),
                new FieldInvariantMetadata("fldPositionKey2", FP.UnknownId), new FieldInvariantMetadata("fldNaturalFoot", "R", 1), new FieldInvariantMetadata("fldNaturalHand", "R", 1), new FieldInvariantMetadata("fldCaptain", false),
                new FieldInvariantMetadata("fldViceCaptain", false),
                new FieldInvariantMetadata("fldJuniorClub", FP.UnknownId),
                new FieldInvariantMetadata("fldDOB", FP.UnknownDate), new FieldInvariantMetadata("fldGender", 1), new FieldInvariantMetadata("fldHeightCms", 0), new FieldInvariantMetadata("fldWeightKgs", 0), new FieldInvariantMetadata("fldMaxHeartRateBpm", 180), new FieldInvariantMetadata("fldMaxSprintSpeedCps", 750), new FieldInvariantMetadata("fldBirthCity", "-", 40), new FieldInvariantMetadata("fldBirthCountry", FP.UnknownId), new FieldInvariantMetadata("fldNationality", FP.UnknownId), new FieldInvariantMetadata("fldNickName", "-", 15), new FieldInvariantMetadata("fldBatterHand", FP.UnknownId), new FieldInvariantMetadata("fldBatterHandConfirmed", false), new FieldInvariantMetadata("fldBowlerHand", FP.UnknownId), new FieldInvariantMetadata("fldBowlerHandConfirmed", false), new FieldInvariantMetadata("fldBowlerStyle", FP.UnknownId), new FieldInvariantMetadata("fldBowlerStyleConfirmed", false), new FieldInvariantMetadata("fldBowlerStyleDateStart", FP.UnknownDate), new FieldInvariantMetadata("fldBowlerStyle2", FP.UnknownId), new FieldInvariantMetadata("fldKeeperFlag", false),
                new FieldInvariantMetadata("fldIsBatter", true),
                new FieldInvariantMetadata("fldIsBowler", true),
                new FieldInvariantMetadata("fldManagerName", "", 50), new FieldInvariantMetadata("fldManagerContact", "", 50), new FieldInvariantMetadata("fldContractValue", 0), new FieldInvariantMetadata("fldContractExpiryDate", FP.UnknownDate), new FieldInvariantMetadata("fldSponsorName", "", 40), new FieldInvariantMetadata("fldExternalIds0", "", 0),
                new FieldInvariantMetadata("fldExternalIds1", "", 0),
                new FieldInvariantMetadata("fldExternalIds2", "", 0),
                new FieldInvariantMetadata("fldExternalIds3", "", 0),
                new FieldInvariantMetadata("fldExternalIds4", "", 0),
                new FieldInvariantMetadata("fldExternalIds5", "", 0),
                new FieldInvariantMetadata("fldExternalIds6", "", 0),
                new FieldInvariantMetadata("fldExternalIds7", "", 0),
                new FieldInvariantMetadata("fldExternalIds8", "", 0),
                new FieldInvariantMetadata("fldExternalIds9", "", 0),
                new FieldInvariantMetadata("fldExternalIds10", "", 0),
                new FieldInvariantMetadata("fldExternalIds11", "", 0),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)};
        }

        /// <summary>
        /// The argument 1 is passed to RecordPrimaryKey as it stands.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// Returns null, so RecordInvariantMetadata receives no index definitions for this table.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Links fldNationality and fldBirthCountry to tblCountry.fldCountry with no ignore list.
        /// It adds one key to tblClub.fldClub for each field returned by
        /// Player.GetClubFieldIndexes.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            const Int32 IgnoreUnknown = FP.UnknownId;
            var ignoreValues = new[] { IgnoreUnknown };
            var rfkl = new List<RecordForeignKey>() {
                        new RecordForeignKey(new RecordForeignKeyField((Int32)(PlayerFieldIndex.fldNationality), "fldCountry"), "tblCountry"),
                        new RecordForeignKey(new RecordForeignKeyField((Int32)PlayerFieldIndex.fldBirthCountry, "fldCountry"), "tblCountry") };
            // Every club field except fldClub gets ignoreValues, which holds only FP.UnknownId.
            // For example, fldClub2 left at its default FP.UnknownId falls under that ignore list.
            // fldClub is passed null, so no value is listed as ignored for it.
            rfkl.AddRange(Utilities.ConvertAll(Player.GetClubFieldIndexes(), fieldIndex => new RecordForeignKey(new RecordForeignKeyField((Int32)fieldIndex, "fldClub", fieldIndex == PlayerFieldIndex.fldClub ? null : ignoreValues), "tblClub")));
            return rfkl.ToArray();
        }



        /// <summary>
        /// Must stay above _instance: static initialisers run in textual order, so moving it lower
        /// would hand RecordMetadata a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Pairs the invariant metadata with the Specific singleton. This reads Specific.Instance,
        /// which triggers the nested class's own static initialisation.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
    }
}
