/*
 * Describes the match table to the record layer as an ordered list of typed columns with defaults,
 * a primary key, foreign keys to season, series, venue, club, coach, official and GA person
 * tables, and an export hook. Type initialisation builds the invariant layout first and then pairs
 * it with the Specific singleton into the combined RecordMetadata exposed by Instance.
 * GetForeignKeys reuses the public club, official and GA person field-index lists, so the groups
 * callers get back are the same sets that receive foreign keys. Exports of the ImportExport and
 * Standalone kinds are filtered on fldMatch through ExtractGameAnalysis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {

    /// <summary>
    /// Holds no per-match data; its only state is the two static metadata objects, built once on
    /// first use of the type and then shared by every caller, with nothing here changing them
    /// afterwards.
    /// </summary>
    public static class MatchMetadata {

        /// <summary>
        /// Public const, so its value is compiled into every assembly that reads it, and a new
        /// table name reaches those callers only when they are rebuilt. GetInvariantMetadata passes
        /// it as the table name.
        /// </summary>
        public const string TableName = "tblMatch";

        /// <summary>
        /// Also a public const copied into callers at compile time, so a changed value reaches them
        /// only after they are rebuilt.
        /// </summary>
        public const int MaxPowerPlayCount = 4;

        /// <summary>
        /// The layout alone (table name, columns, keys and indexes) without the export behaviour;
        /// Instance is built on top of this same object.
        /// </summary>
        public static RecordInvariantMetadata Invariant {
            get { return _invariantInstance; }
        }

        /// <summary>
        /// Pairs the Invariant object with Specific.Instance, so both properties share one column
        /// list and key set.
        /// </summary>
        public static RecordMetadata Instance {
            get { return _instance; }
        }

        /// <summary>
        /// Static field initialisers run in textual order, so this must stay above _instance; moved
        /// below it, _instance would be built while this field was still null. GetInvariantMetadata
        /// calls each column and key builder exactly once to produce it.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Reading Specific.Instance runs the nested class's static initialiser, so the singleton
        /// already exists when it is passed here.
        /// </summary>
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        /// <summary>
        /// Runs once during type initialisation. If any builder throws, the first user of
        /// MatchMetadata gets a TypeInitializationException, and every later use fails the same way
        /// for the rest of the process.
        /// </summary>
        static RecordInvariantMetadata GetInvariantMetadata() {
            // Arguments follow the constructor's order: columns, then primary key, then foreign
            // keys, then indexes, for which GetIndexes supplies null.
            return new RecordInvariantMetadata(
                TableName,
                GetInvariantFieldMetadata(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }

        /// <summary>
        /// Builds a fresh array on each call: 215 entries, positions 0 to 214, one per column in
        /// table order. The number in each inline comment is that entry's position, and
        /// GetForeignKeys and the export condition pass (int)MatchFieldIndex values as positions,
        /// so a column added or moved here must be matched in that enum; inserting one before
        /// fldSeason, for example, would shift it from position 1 to 2 and leave its foreign key on
        /// the wrong column. Defaults made with new DateTime and no kind argument have
        /// DateTimeKind.Unspecified.
        /// </summary>
        static FieldInvariantMetadata[] GetInvariantFieldMetadata() {
            // Each entry pairs a column name with a default, and text entries add a length: 12 for
            // free text, 4 for fldCallType, 1 for fldChosenEnd and fldResult, and 0 for the packed
            // power-play, external-id, import-result and XY strings. The default's type picks the
            // constructor overload, so the (byte) and (short) casts keep those values off the int
            // overload. Most team and official references default to FP.UnknownId, but
            // fldTossWonBy, fldWinningTeam and fldTeamBatting0-3 default to 0. Among the booleans,
            // only fldNorthAtLeft, fldCodingRequired and fldVideoIsExpected default to true.
            return new FieldInvariantMetadata[] {
                new FieldInvariantMetadata("fldMatch" /*0, fldMatch*/, default(int)),
                new FieldInvariantMetadata("fldSeason" /*1, fldSeason*/, default(int)),
                new FieldInvariantMetadata("fldSeries" /*2, fldSeries*/, default(int)),
                new FieldInvariantMetadata("fldPool" /*3, fldPool*/, 1),
                new FieldInvariantMetadata("fldRound" /*4, fldRound*/, default(int)),
                new FieldInvariantMetadata("fldClassification" /*5, fldClassification*/, FP.UnknownId),
                new FieldInvariantMetadata("fldMatchNumber" /*6, fldMatchNumber*/, 1),
                new FieldInvariantMetadata("fldCallType" /*7, fldCallType*/, "????", 4),
                new FieldInvariantMetadata("fldCallNumber" /*8, fldCallNumber*/, 1),
                new FieldInvariantMetadata("fldTeamA" /*9, fldTeamA*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamAAtHome" /*10, fldTeamAAtHome*/, default(bool)),
                new FieldInvariantMetadata("fldTeamAInterstate" /*11, fldTeamAInterstate*/, default(bool)),
                new FieldInvariantMetadata("fldTeamB" /*12, fldTeamB*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamBAtHome" /*13, fldTeamBAtHome*/, default(bool)),
                new FieldInvariantMetadata("fldTeamBInterstate" /*14, fldTeamBInterstate*/, default(bool)),
                new FieldInvariantMetadata("fldMatchDate" /*15, fldMatchDate*/, new DateTime(2002, 1, 1, 16, 0, 0)),
                new FieldInvariantMetadata("fldTimeZone" /*16, fldTimeZone*/, 68),
                new FieldInvariantMetadata("fldNightMatch" /*17, fldNightMatch*/, default(bool)),
                new FieldInvariantMetadata("fldVenue" /*18, fldVenue*/, FP.UnknownId),
                new FieldInvariantMetadata("fldStarted" /*19, fldStarted*/, default(bool)),
                new FieldInvariantMetadata("fldTossWonBy" /*20, fldTossWonBy*/, 0),
                new FieldInvariantMetadata("fldReadOnly" /*21, fldReadOnly*/, default(bool)),
                new FieldInvariantMetadata("fldExtra1" /*22, fldExtra1*/, string.Empty, 12),
                new FieldInvariantMetadata("fldExtra2" /*23, fldExtra2*/, string.Empty, 12),
                new FieldInvariantMetadata("fldExtra3" /*24, fldExtra3*/, string.Empty, 12),
                new FieldInvariantMetadata("fldExtra4" /*25, fldExtra4*/, string.Empty, 12),
                new FieldInvariantMetadata("fldExtra5" /*26, fldExtra5*/, string.Empty, 12),
                new FieldInvariantMetadata("fldCaller" /*27, fldCaller*/, string.Empty, 12),
                new FieldInvariantMetadata("fldRecorder" /*28, fldRecorder*/, string.Empty, 12),
                new FieldInvariantMetadata("fldOfficial1" /*29, fldOfficial1*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial2" /*30, fldOfficial2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial3" /*31, fldOfficial3*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial4" /*32, fldOfficial4*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial5" /*33, fldOfficial5*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial6" /*34, fldOfficial6*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial7" /*35, fldOfficial7*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial8" /*36, fldOfficial8*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficial9" /*37, fldOfficial9*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficialReplacement1" /*38, fldOfficialReplacement1*/, FP.UnknownId),
                new FieldInvariantMetadata("fldOfficialReplacement2" /*39, fldOfficialReplacement2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldStatus" /*40, fldStatus*/, FP.UnknownId),
                new FieldInvariantMetadata("fldCoachA" /*41, fldCoachA*/, FP.UnknownId),
                new FieldInvariantMetadata("fldCoachB" /*42, fldCoachB*/, FP.UnknownId),
                new FieldInvariantMetadata("fldExportRequired" /*43, fldExportRequired*/, default(bool)),
                new FieldInvariantMetadata("fldGeneralNoteId" /*44, fldGeneralNoteId*/, 0),
                new FieldInvariantMetadata("fldInjuryNoteId" /*45, fldInjuryNoteId*/, 0),
                new FieldInvariantMetadata("fldStartType" /*46, fldStartType*/, 1),
                new FieldInvariantMetadata("fldPitchCondition" /*47, fldPitchCondition*/, 0),
                new FieldInvariantMetadata("fldChosenEnd" /*48, fldChosenEnd*/, " ", 1),
                new FieldInvariantMetadata("fldNorthAtLeft" /*49, fldNorthAtLeft*/, true),
                new FieldInvariantMetadata("fldTeamIdOnLeft1" /*50, fldTeamIdOnLeft1*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamIdOnLeft2" /*51, fldTeamIdOnLeft2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamIdOnLeft3" /*52, fldTeamIdOnLeft3*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamIdOnLeft4" /*53, fldTeamIdOnLeft4*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamIdOnLeft5" /*54, fldTeamIdOnLeft5*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamIdOnLeft6" /*55, fldTeamIdOnLeft6*/, FP.UnknownId),
                new FieldInvariantMetadata("fldResult" /*56, fldResult*/, " ", 1),
                new FieldInvariantMetadata("fldWinningTeam" /*57, fldWinningTeam*/, 0),
                new FieldInvariantMetadata("fldWeatherCondition" /*58, fldWeatherCondition*/, 0),
                new FieldInvariantMetadata("fldWeatherCondition2" /*59, fldWeatherCondition2*/, 0),
                new FieldInvariantMetadata("fldGroundCondition" /*60, fldGroundCondition*/, 0),
                new FieldInvariantMetadata("fldGroundCondition2" /*61, fldGroundCondition2*/, 0),
                new FieldInvariantMetadata("fldWindCondition" /*62, fldWindCondition*/, 0),
                new FieldInvariantMetadata("fldWindCondition2" /*63, fldWindCondition2*/, 0),
                new FieldInvariantMetadata("fldVideoOfficial" /*64, fldVideoOfficial*/, FP.UnknownId),
                new FieldInvariantMetadata("fldVideoOfficial2" /*65, fldVideoOfficial2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldExportType" /*66, fldExportType*/, 0),
                new FieldInvariantMetadata("fldAttendance" /*67, fldAttendance*/, 0),
                new FieldInvariantMetadata("fldTOD1" /*68, fldTOD1*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldTOD2" /*69, fldTOD2*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldTOD3" /*70, fldTOD3*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldTOD4" /*71, fldTOD4*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldTOD5" /*72, fldTOD5*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldTOD6" /*73, fldTOD6*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldScoreA" /*74, fldScoreA*/, 0),
                new FieldInvariantMetadata("fldScoreA1" /*75, fldScoreA1*/, 0),
                new FieldInvariantMetadata("fldScoreA2" /*76, fldScoreA2*/, 0),
                new FieldInvariantMetadata("fldScoreA3" /*77, fldScoreA3*/, 0),
                new FieldInvariantMetadata("fldScoreA4" /*78, fldScoreA4*/, 0),
                new FieldInvariantMetadata("fldScoreA5" /*79, fldScoreA5*/, 0),
                new FieldInvariantMetadata("fldScoreA6" /*80, fldScoreA6*/, 0),
                new FieldInvariantMetadata("fldScoreAPart1" /*81, fldScoreAPart1*/, 0),
                new FieldInvariantMetadata("fldScoreAPart2" /*82, fldScoreAPart2*/, 0),
                new FieldInvariantMetadata("fldScoreAPart3" /*83, fldScoreAPart3*/, 0),
                new FieldInvariantMetadata("fldScoreAPart4" /*84, fldScoreAPart4*/, 0),
                new FieldInvariantMetadata("fldScoreAPart5" /*85, fldScoreAPart5*/, 0),
                new FieldInvariantMetadata("fldScoreAPart6" /*86, fldScoreAPart6*/, 0),
                new FieldInvariantMetadata("fldScoreB" /*87, fldScoreB*/, 0),
                new FieldInvariantMetadata("fldScoreB1" /*88, fldScoreB1*/, 0),
                new FieldInvariantMetadata("fldScoreB2" /*89, fldScoreB2*/, 0),
                new FieldInvariantMetadata("fldScoreB3" /*90, fldScoreB3*/, 0),
                new FieldInvariantMetadata("fldScoreB4" /*91, fldScoreB4*/, 0),
                new FieldInvariantMetadata("fldScoreB5" /*92, fldScoreB5*/, 0),
                new FieldInvariantMetadata("fldScoreB6" /*93, fldScoreB6*/, 0),
                new FieldInvariantMetadata("fldScoreBPart1" /*94, fldScoreBPart1*/, 0),
                new FieldInvariantMetadata("fldScoreBPart2" /*95, fldScoreBPart2*/, 0),
                new FieldInvariantMetadata("fldScoreBPart3" /*96, fldScoreBPart3*/, 0),
                new FieldInvariantMetadata("fldScoreBPart4" /*97, fldScoreBPart4*/, 0),
                new FieldInvariantMetadata("fldScoreBPart5" /*98, fldScoreBPart5*/, 0),
                new FieldInvariantMetadata("fldScoreBPart6" /*99, fldScoreBPart6*/, 0),
                new FieldInvariantMetadata("fldNumberOfPeriods" /*100, fldNumberOfPeriods*/, 2),
                new FieldInvariantMetadata("fldCoverage" /*101, fldCoverage*/, FP.UnknownId),
                new FieldInvariantMetadata("fldMultiHeaderCount" /*102, fldMultiHeaderCount*/, 1),
                new FieldInvariantMetadata("fldMatchLength" /*103, fldMatchLength*/, 5),
                new FieldInvariantMetadata("fldActualDaysPlayed_Cricket" /*104, fldActualDaysPlayed_Cricket*/, 0),
                new FieldInvariantMetadata("fldDateStart" /*105, fldDateStart*/, new DateTime(2002, 1, 1, 11, 0, 0)),
                new FieldInvariantMetadata("fldDateEnd" /*106, fldDateEnd*/, new DateTime(2002, 1, 1, 18, 0, 0)),
                new FieldInvariantMetadata("fldDayNight" /*107, fldDayNight*/, default(bool)),
                new FieldInvariantMetadata("fldTimeOfDay" /*108, fldTimeOfDay*/, FP.UnknownId),
                new FieldInvariantMetadata("fldTeamA1stClosure" /*109, fldTeamA1stClosure*/, 0),
                new FieldInvariantMetadata("fldTeamA2ndClosure" /*110, fldTeamA2ndClosure*/, 0),
                new FieldInvariantMetadata("fldTeamB1stClosure" /*111, fldTeamB1stClosure*/, 0),
                new FieldInvariantMetadata("fldTeamB2ndClosure" /*112, fldTeamB2ndClosure*/, 0),
                new FieldInvariantMetadata("fldTeamA1stComparison" /*113, fldTeamA1stComparison*/, 0),
                new FieldInvariantMetadata("fldTeamAMatchResult" /*114, fldTeamAMatchResult*/, 0),
                new FieldInvariantMetadata("fldTeamBatting0" /*115, fldTeamBatting0*/, 0),
                new FieldInvariantMetadata("fldTeamBatting1" /*116, fldTeamBatting1*/, 0),
                new FieldInvariantMetadata("fldTeamBatting2" /*117, fldTeamBatting2*/, 0),
                new FieldInvariantMetadata("fldTeamBatting3" /*118, fldTeamBatting3*/, 0),
                new FieldInvariantMetadata("fldBehindBowlersArm" /*119, fldBehindBowlersArm*/, default(bool)),
                new FieldInvariantMetadata("fldRunsPerNoBall" /*120, fldRunsPerNoBall*/, 2),
                new FieldInvariantMetadata("fldRunsPerIntimidatoryNoBall" /*121, fldRunsPerIntimidatoryNoBall*/, 2),
                new FieldInvariantMetadata("fldTossDecision" /*122, fldTossDecision*/, 0),
                new FieldInvariantMetadata("fldRunsPerWide" /*123, fldRunsPerWide*/, 1),
                new FieldInvariantMetadata("fldPowerPlayIds" /*124, fldPowerPlayIds*/, string.Empty, 0),
                new FieldInvariantMetadata("fldPowerPlayStartOvers" /*125, fldPowerPlayStartOvers*/, string.Empty, 0),
                new FieldInvariantMetadata("fldPowerPlayEndOvers" /*126, fldPowerPlayEndOvers*/, string.Empty, 0),
                new FieldInvariantMetadata("fldPowerPlayOutfieldMaxFielderCounts" /*127, fldPowerPlayOutfieldMaxFielderCounts*/, string.Empty, 0),
                new FieldInvariantMetadata("fldManOfMatch1" /*128, fldManOfMatch1*/, 0),
                new FieldInvariantMetadata("fldManOfMatch2" /*129, fldManOfMatch2*/, 0),
                new FieldInvariantMetadata("fldAttendance1" /*130, fldAttendance1*/, 0),
                new FieldInvariantMetadata("fldAttendance2" /*131, fldAttendance2*/, 0),
                new FieldInvariantMetadata("fldAttendance3" /*132, fldAttendance3*/, 0),
                new FieldInvariantMetadata("fldAttendance4" /*133, fldAttendance4*/, 0),
                new FieldInvariantMetadata("fldAttendance5" /*134, fldAttendance5*/, 0),
                new FieldInvariantMetadata("fldDbVersion" /*135, fldDbVersion*/, 28),
                new FieldInvariantMetadata("fldCurrentDbVersion" /*136, fldCurrentDbVersion*/, 28),
                new FieldInvariantMetadata("fldAppVersion" /*137, fldAppVersion*/, string.Empty, 12),
                new FieldInvariantMetadata("fldEngineVersion" /*138, fldEngineVersion*/, 28),
                new FieldInvariantMetadata("fldMatchRules" /*139, fldMatchRules*/, FP.UnknownId),
                new FieldInvariantMetadata("fldBallsPerOver" /*140, fldBallsPerOver*/, 6),
                new FieldInvariantMetadata("fldExternalIds0" /*141, fldExternalIds0*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds1" /*142, fldExternalIds1*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds2" /*143, fldExternalIds2*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds3" /*144, fldExternalIds3*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds4" /*145, fldExternalIds4*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds5" /*146, fldExternalIds5*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds6" /*147, fldExternalIds6*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds7" /*148, fldExternalIds7*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds8" /*149, fldExternalIds8*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds9" /*150, fldExternalIds9*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds10" /*151, fldExternalIds10*/, string.Empty, 0),
                new FieldInvariantMetadata("fldExternalIds11" /*152, fldExternalIds11*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult0" /*153, fldImportResult0*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult1" /*154, fldImportResult1*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult2" /*155, fldImportResult2*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult3" /*156, fldImportResult3*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult4" /*157, fldImportResult4*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult5" /*158, fldImportResult5*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult6" /*159, fldImportResult6*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult7" /*160, fldImportResult7*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult8" /*161, fldImportResult8*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult9" /*162, fldImportResult9*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult10" /*163, fldImportResult10*/, string.Empty, 0),
                new FieldInvariantMetadata("fldImportResult11" /*164, fldImportResult11*/, string.Empty, 0),
                new FieldInvariantMetadata("fldBroadcaster" /*165, fldBroadcaster*/, FP.UnknownId),
                new FieldInvariantMetadata("fldBallType" /*166, fldBallType*/, FP.UnknownId),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc" /*167, fldUpdateDateTimeUtc*/, FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber" /*168, fldUpdateLicenceNumber*/, 28),
                new FieldInvariantMetadata("fldTrxCountA1" /*169, fldTrxCountA1*/, 0),
                new FieldInvariantMetadata("fldTrxCountA2" /*170, fldTrxCountA2*/, 0),
                new FieldInvariantMetadata("fldTrxCountB1" /*171, fldTrxCountB1*/, 0),
                new FieldInvariantMetadata("fldTrxCountB2" /*172, fldTrxCountB2*/, 0),
                new FieldInvariantMetadata("fldVideoClipCountA1" /*173, fldVideoClipCountA1*/, 0),
                new FieldInvariantMetadata("fldVideoClipCountA2" /*174, fldVideoClipCountA2*/, 0),
                new FieldInvariantMetadata("fldVideoClipCountB1" /*175, fldVideoClipCountB1*/, 0),
                new FieldInvariantMetadata("fldVideoClipCountB2" /*176, fldVideoClipCountB2*/, 0),
                new FieldInvariantMetadata("fldCodingRequired" /*177, fldCodingRequired*/, true),
                new FieldInvariantMetadata("fldVideoIsExpected" /*178, fldVideoIsExpected*/, true),
                new FieldInvariantMetadata("fldCurator" /*179, fldCurator*/, FP.UnknownId),
                new FieldInvariantMetadata("fldCoder" /*180, fldCoder*/, FP.UnknownId),
                new FieldInvariantMetadata("fldCodingState" /*181, fldCodingState*/, (byte)10),
                new FieldInvariantMetadata("fldReviewer" /*182, fldReviewer*/, FP.UnknownId),
                new FieldInvariantMetadata("fldReviewer2" /*183, fldReviewer2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldCitingCommissioner1" /*184, fldCitingCommissioner1*/, FP.UnknownId),
                new FieldInvariantMetadata("fldCitingCommissioner2" /*185, fldCitingCommissioner2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldBroadcaster2" /*186, fldBroadcaster2*/, FP.UnknownId),
                new FieldInvariantMetadata("fldBroadcaster3" /*187, fldBroadcaster3*/, FP.UnknownId),
                new FieldInvariantMetadata("fldPitchNumberInBlock" /*188, fldPitchNumberInBlock*/, (byte)0),
                new FieldInvariantMetadata("fldTotalPitchesInBlock" /*189, fldTotalPitchesInBlock*/, (byte)0),
                new FieldInvariantMetadata("fldBoundaryDistanceCmsN" /*190, fldBoundaryDistanceCmsN*/, (short)0),
                new FieldInvariantMetadata("fldBoundaryDistanceCmsE" /*191, fldBoundaryDistanceCmsE*/, (short)0),
                new FieldInvariantMetadata("fldBoundaryDistanceCmsS" /*192, fldBoundaryDistanceCmsS*/, (short)0),
                new FieldInvariantMetadata("fldBoundaryDistanceCmsW" /*193, fldBoundaryDistanceCmsW*/, (short)0),
                new FieldInvariantMetadata("fldPitchXYs" /*194, fldPitchXYs*/, string.Empty, 0),
                new FieldInvariantMetadata("fldInnerCircleXYs" /*195, fldInnerCircleXYs*/, string.Empty, 0),
                new FieldInvariantMetadata("fldBoundaryXYs" /*196, fldBoundaryXYs*/, string.Empty, 0),
                new FieldInvariantMetadata("fldStandardTrxCount" /*197, fldStandardTrxCount*/, 0),
                new FieldInvariantMetadata("fldOvercodeTrxCount" /*198, fldOvercodeTrxCount*/, 0),
                new FieldInvariantMetadata("fldOppositeRaceCode" /*199, fldOppositeRaceCode*/, 0),
                new FieldInvariantMetadata("fldTacticalAttackSide" /*200, fldTacticalAttackSide*/, 0),
                new FieldInvariantMetadata("fldSide0TopPenaltyFirst" /*201, fldSide0TopPenaltyFirst*/, 0),
                new FieldInvariantMetadata("fldSide0BottomPenaltyFirst" /*202, fldSide0BottomPenaltyFirst*/, 0),
                new FieldInvariantMetadata("fldSide1TopPenaltyFirst" /*203, fldSide1TopPenaltyFirst*/, 0),
                new FieldInvariantMetadata("fldSide1BottomPenaltyFirst" /*204, fldSide1BottomPenaltyFirst*/, 0),
                new FieldInvariantMetadata("fldSide0Info0" /*205, fldSide0Info0*/, 0),
                new FieldInvariantMetadata("fldSide0Info1" /*206, fldSide0Info1*/, 0),
                new FieldInvariantMetadata("fldSide0Info2" /*207, fldSide0Info2*/, 0),
                new FieldInvariantMetadata("fldSide1Info0" /*208, fldSide1Info0*/, 0),
                new FieldInvariantMetadata("fldSide1Info1" /*209, fldSide1Info1*/, 0),
                new FieldInvariantMetadata("fldSide1Info2" /*210, fldSide1Info2*/, 0),
                new FieldInvariantMetadata("fldInjuryIdBlack" /*211, fldInjuryIdBlack*/, 0),
                new FieldInvariantMetadata("fldInjuryIdWhite" /*212, fldInjuryIdWhite*/, 0),
                new FieldInvariantMetadata("fldPlayerConditionIdBlack" /*213, fldPlayerConditionIdBlack*/, 0),
                new FieldInvariantMetadata("fldPlayerConditionIdWhite" /*214, fldPlayerConditionIdWhite*/, 0),
            };
        }

        /// <summary>
        /// Every column that refers to a club row. A new array is returned on each call, so a
        /// caller may change it without affecting GetForeignKeys, which calls this again and gives
        /// each listed column a tblClub key; a column added here therefore gains a foreign key
        /// without further edits.
        /// </summary>
        public static MatchFieldIndex[] GetAllClubFieldIndexes() {
            // fldTeamA and fldTeamB are the two that GetForeignKeys handles differently, passing
            // null where the other twelve get the {0, FP.UnknownId} array.
            return new MatchFieldIndex[] {
                MatchFieldIndex.fldTeamA,
                MatchFieldIndex.fldTeamB,
                MatchFieldIndex.fldTeamIdOnLeft1,
                MatchFieldIndex.fldTeamIdOnLeft2,
                MatchFieldIndex.fldTeamIdOnLeft3,
                MatchFieldIndex.fldTeamIdOnLeft4,
                MatchFieldIndex.fldTeamIdOnLeft5,
                MatchFieldIndex.fldTeamIdOnLeft6,
                MatchFieldIndex.fldTossWonBy,
                MatchFieldIndex.fldWinningTeam,
                MatchFieldIndex.fldTeamBatting0,
                MatchFieldIndex.fldTeamBatting1,
                MatchFieldIndex.fldTeamBatting2,
                MatchFieldIndex.fldTeamBatting3,
            };
        }

        /// <summary>
        /// Thirteen official columns: nine numbered officials, two video officials and two
        /// replacements. This order fixes the order of the tblOfficial keys built in GetForeignKeys
        /// and of the names from GetAllOfficialFieldNames.
        /// </summary>
        public static MatchFieldIndex[] GetAllOfficialFieldIndexes() {
            return new MatchFieldIndex[] {
                MatchFieldIndex.fldOfficial1,
                MatchFieldIndex.fldOfficial2,
                MatchFieldIndex.fldOfficial3,
                MatchFieldIndex.fldOfficial4,
                MatchFieldIndex.fldOfficial5,
                MatchFieldIndex.fldOfficial6,
                MatchFieldIndex.fldOfficial7,
                MatchFieldIndex.fldOfficial8,
                MatchFieldIndex.fldOfficial9,
                MatchFieldIndex.fldVideoOfficial,
                MatchFieldIndex.fldVideoOfficial2,
                MatchFieldIndex.fldOfficialReplacement1,
                MatchFieldIndex.fldOfficialReplacement2,
            };
        }

        /// <summary>
        /// Uses each enum member's ToString, so the strings are member names such as
        /// fldVideoOfficial, index for index with GetAllOfficialFieldIndexes; renaming an enum
        /// member changes the string returned here.
        /// </summary>
        public static string[] GetAllOfficialFieldNames() {
            return Utilities.ConvertAll(GetAllOfficialFieldIndexes(), (fieldIndex) => fieldIndex.ToString());
        }

        /// <summary>
        /// Six columns referring to tblGAPerson rows. Like the other lists, this returns a new
        /// array on each call, and each entry becomes one foreign key carrying the {0,
        /// FP.UnknownId} values.
        /// </summary>
        public static MatchFieldIndex[] GetAllGAPersonFieldIndexes() {
            return new MatchFieldIndex[] {
                MatchFieldIndex.fldCurator,
                MatchFieldIndex.fldCoder,
                MatchFieldIndex.fldReviewer,
                MatchFieldIndex.fldReviewer2,
                MatchFieldIndex.fldCitingCommissioner1,
                MatchFieldIndex.fldCitingCommissioner2,
            };
        }

        static RecordPrimaryKey GetPrimaryKey() {
            return new RecordPrimaryKey(1);
        }

        static RecordIndex[] GetIndexes() {
            return null;
        }

        /// <summary>
        /// Builds the keys in a fixed order: season, series and venue, then one per club column,
        /// one per coach column from Match.GetCoachIdFieldIndexes, the 13 officials and the 6 GA
        /// person columns. With c coach columns the result holds 36 + c keys (3 + 14 + c + 13 + 6).
        /// </summary>
        static RecordForeignKey[] GetForeignKeys() {
            // One array instance is shared by every key that takes it. A new row has fldTossWonBy,
            // fldWinningTeam and fldTeamBatting0-3 at 0 and the officials and GA persons at
            // FP.UnknownId, so each of those defaults is one of the values listed here.
            var ignoreZeroOrUnknown = new int[] { 0, FP.UnknownId };
            // Season, series and venue use the two-argument RecordForeignKeyField constructor and
            // carry no value list, each naming its own column.
            var result = new List<RecordForeignKey>() {
                new RecordForeignKey(new RecordForeignKeyField((int)MatchFieldIndex.fldSeason, "fldSeason"), "tblSeason"),
                new RecordForeignKey(new RecordForeignKeyField((int)MatchFieldIndex.fldSeries, "fldSeries"), "tblSeries"),
                new RecordForeignKey(new RecordForeignKeyField((int)MatchFieldIndex.fldVenue, "fldVenue"), "tblVenue"),
            };
            // Every club key passes "fldClub" as its name rather than its own column name. For
            // example, fldTeamIdOnLeft3 gets the {0, FP.UnknownId} array, while fldTeamA matches
            // the condition and gets null.
            result.AddRange(Utilities.ConvertAll(
                GetAllClubFieldIndexes(),
                (fieldIndex) => new RecordForeignKey(
                    new RecordForeignKeyField((int)fieldIndex, "fldClub", (fieldIndex == MatchFieldIndex.fldTeamA || fieldIndex == MatchFieldIndex.fldTeamB) ? null : ignoreZeroOrUnknown),
                    "tblClub"
                )
            ));
            // The coach columns come from Match, so the number of coach keys follows that list;
            // each key gets the "fldCoach" name and the shared value array.
            result.AddRange(Utilities.ConvertAll(
                Match.GetCoachIdFieldIndexes(),
                (fieldIndex) => new RecordForeignKey(
                    new RecordForeignKeyField((int)fieldIndex, "fldCoach", ignoreZeroOrUnknown),
                    "tblCoach"
                )
            ));
            // Same shape as the coach keys, applied to the thirteen official columns and
            // tblOfficial.
            result.AddRange(Utilities.ConvertAll(
                GetAllOfficialFieldIndexes(),
                (fieldIndex) => new RecordForeignKey(
                    new RecordForeignKeyField((int)fieldIndex, "fldOfficial", ignoreZeroOrUnknown),
                    "tblOfficial"
                )
            ));
            // Last group: the six GA person columns, all pointing at tblGAPerson.
            result.AddRange(Utilities.ConvertAll(
                GetAllGAPersonFieldIndexes(),
                (fieldIndex) => new RecordForeignKey(
                    new RecordForeignKeyField((int)fieldIndex, "fldGAPerson", ignoreZeroOrUnknown),
                    "tblGAPerson"
                )
            ));
            // ToArray copies the list, so the returned keys are a separate array from the list
            // built above.
            return result.ToArray();
        }

        /// <summary>
        /// Game-analysis behaviour for the match table, reachable only through Instance because the
        /// constructor is private. It keeps no fields, so sharing the one instance between callers
        /// adds no shared mutable data.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis {
            Specific() {
            }
            public bool ImportableAcrossCallTypes {
                get { return true; }
            }
            /// <summary>
            /// Returns the condition string that limits which matches are exported. Both supported
            /// types treat context as ExportContext_Match: a context of another type throws
            /// InvalidCastException at the cast, and a null context passes the cast but throws
            /// NullReferenceException when MatchCalls is read.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context) {
                switch (exportType) {
                // ImportExport falls through to Standalone, so both types produce the same
                // condition.
                case RecordExportTypeGameAnalysis.ImportExport:
                case RecordExportTypeGameAnalysis.Standalone:
                    var exportContext = (ExportContext_Match)context;
                    // The context's match calls are tested against fldMatch, the position-0
                    // column; ExtractGameAnalysis decides the wording of the condition.
                    return ExtractGameAnalysis.BuildMatchExportSqlCondition(
                        exportContext.MatchCalls,
                        MatchFieldIndex.fldMatch
                    );
                // Any other value, including one added to the enum later, throws
                // NotSupportedException with that value in the message.
                default:
                    throw new NotSupportedException("Unsupported export type = " + exportType);
                }
            }
            /// <summary>
            /// The auto-property initialiser runs once, when Specific is first accessed; there is
            /// no setter, so the instance cannot be replaced.
            /// </summary>
            public static Specific Instance {
                get;
            } = new Specific();
        }
    }
}
