/*
 * Describes the tblTrxCricket record to a generic record layer: an ordered list of 205 fields with
 * default values, a primary key, eleven single-field indexes and fourteen foreign keys to match,
 * club and player tables. During type initialization, GetInvariantMetadata gathers these pieces
 * into one RecordInvariantMetadata. That object is then paired with the nested Specific singleton
 * to form the RecordMetadata exposed as Instance. Static arrays map numbered fielder slots 1–5 and
 * location slots 1–11 to their TrxCricketFieldIndex values, so callers can loop over slots instead
 * of naming each field. Two switch helpers report which TrxCricketHowOutId values carry grades and
 * in-field data. The constants supply the sentinel defaults that several field entries start at.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// All state here is static and set once during type initialization. Static field initializers
	/// run in textual order, so the slot arrays and both metadata objects exist before any member
	/// can return them.
	/// </summary>
	public static class TrxCricketMetadata
	{
		/// <summary>
		/// Equals the length of each of the six Fielder...FieldIndexes arrays, so a loop from 0 to
		/// FielderCount - 1 reaches every slot. For example, slot 2 is the third fielder.
		/// </summary>
		public const int FielderCount               = 5;
		/// <summary>
		/// Equals the length of each of the four Location...FieldIndexes arrays. Slot 0 is location
		/// 1 and slot 10 is location 11.
		/// </summary>
		public const int LocationCount              = 11;

		public const int SpecialBitCount            = 16;

		/// <summary>
		/// Default of fldEventGradeId. Because the constant is typed byte, that entry receives a
		/// byte like its byte neighbours. The five per-fielder grade fields default to a literal
		/// (byte) 0 that has the same value but does not refer to this constant.
		/// </summary>
		public const byte EventGradeUnknown         = 0;
		/// <summary>
		/// 255 is the largest byte value. It is the default of fldVideoClipCount, and
		/// VideoAngleCountUnknown carries the same 255 for fldVideoAngleCount, so the two sentinels
		/// are told apart only by which field holds them.
		/// </summary>
		public const byte VideoClipCountUnknown     = 255;
		public const byte VideoAngleCountUnknown    = 255;
		public const int VideoMaskMaxClipCount      = 3;
		public const int VideoMaskMaxAngleCount     = 10;

		/// <summary>
		/// Default of fldVideoDateTimeOffsetMinutes. Because the constant is typed short, that
		/// entry receives a short -1 rather than an int.
		/// </summary>
		public const short DateTimeOffsetMinutesUnknown = -1;
		/// <summary>
		/// -18000 lies below MinValidAngleDegreesX100, outside the -9000 to 9000 band bounded by
		/// the next two constants, so it cannot coincide with a value inside that band. It is the
		/// default of five fields: fldReleaseAngleDegreesX100, fldMovementInAirAngleDegreesX100,
		/// fldMovementOffPitchAngleDegreesX100, fldDropAngleDegreesX100 and
		/// fldBounceAngleDegreesX100.
		/// </summary>
		public const short InvalidAngleDegreesX100      = -18000;
		public const short MinValidAngleDegreesX100     = -9000;
		public const short MaxValidAngleDegreesX100     = 9000;
		/// <summary>
		/// Default of fldHorizontalX, cast to int in the field list. fldHorizontalXCoded and
		/// fldReleaseX start at a literal (short) 0 of the same value but do not refer to this
		/// constant, so changing it moves only fldHorizontalX.
		/// </summary>
		public const short InvalidHorizontalX           = 0;
		/// <summary>
		/// Default Y for horizontal positions: fldHorizontalY, fldHorizontalYCoded, fldReleaseY and
		/// fldHorizontalYAtBatter start at it.
		/// </summary>
		public const short InvalidHorizontalY           = -20000;

		/// <summary>
		/// Passed to RecordInvariantMetadata as this record's table. The foreign keys below name
		/// their target tables with string literals instead.
		/// </summary>
		public const string TableName = "tblTrxCricket";

		/// <summary>
		/// Slot i holds the id field of fielder i + 1. Slot 0 is fldFielder, not a numbered field,
		/// matching the field list, where fldFielder heads the first fielder block. All six Fielder
		/// arrays are parallel: slot 1 gives fldFielder2, fldFielder2EventMask,
		/// fldFielder2EventGrade, fldFielder2EventInField, fldFielder2Position and
		/// fldFielder2RunsSaved.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FielderIdFieldIndexes =
		{
			TrxCricketFieldIndex.fldFielder,
			TrxCricketFieldIndex.fldFielder2,
			TrxCricketFieldIndex.fldFielder3,
			TrxCricketFieldIndex.fldFielder4,
			TrxCricketFieldIndex.fldFielder5,
		};
		/// <summary>
		/// Per-slot event mask fields. In the field list each defaults to an int 0 and sits
		/// directly after its fielder's id field.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FielderEventMaskFieldIndexes =
		{
			TrxCricketFieldIndex.fldFielder1EventMask,
			TrxCricketFieldIndex.fldFielder2EventMask,
			TrxCricketFieldIndex.fldFielder3EventMask,
			TrxCricketFieldIndex.fldFielder4EventMask,
			TrxCricketFieldIndex.fldFielder5EventMask,
		};
		/// <summary>
		/// Per-slot grade fields, each defaulting to a byte 0. GetHowOutSupportedGradeCount gives
		/// the number of grades a dismissal kind supports.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FielderEventGradeFieldIndexes =
		{
			TrxCricketFieldIndex.fldFielder1EventGrade,
			TrxCricketFieldIndex.fldFielder2EventGrade,
			TrxCricketFieldIndex.fldFielder3EventGrade,
			TrxCricketFieldIndex.fldFielder4EventGrade,
			TrxCricketFieldIndex.fldFielder5EventGrade,
		};
		/// <summary>
		/// Per-slot in-field fields, each defaulting to a byte 0.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FielderEventInFieldFieldIndexes =
		{
			TrxCricketFieldIndex.fldFielder1EventInField,
			TrxCricketFieldIndex.fldFielder2EventInField,
			TrxCricketFieldIndex.fldFielder3EventInField,
			TrxCricketFieldIndex.fldFielder4EventInField,
			TrxCricketFieldIndex.fldFielder5EventInField,
		};
		/// <summary>
		/// Per-slot position fields, each defaulting to a byte 0.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FielderPositionFieldIndexes =
		{
			TrxCricketFieldIndex.fldFielder1Position,
			TrxCricketFieldIndex.fldFielder2Position,
			TrxCricketFieldIndex.fldFielder3Position,
			TrxCricketFieldIndex.fldFielder4Position,
			TrxCricketFieldIndex.fldFielder5Position,
		};
		/// <summary>
		/// Per-slot runs-saved fields. Unlike the byte fields beside them, each defaults to a
		/// signed short 0, the last of the six entries in every fielder block.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FielderRunsSavedFieldIndexes =
		{
			TrxCricketFieldIndex.fldFielder1RunsSaved,
			TrxCricketFieldIndex.fldFielder2RunsSaved,
			TrxCricketFieldIndex.fldFielder3RunsSaved,
			TrxCricketFieldIndex.fldFielder4RunsSaved,
			TrxCricketFieldIndex.fldFielder5RunsSaved,
		};

		/// <summary>
		/// The four Location arrays are parallel over 11 slots: slot 0 is location 1. In the field
		/// list each location takes four consecutive entries in the order FielderId, Angle, Length,
		/// Id, from position 154 up to 197. For example, location 3 starts at 154 + 2 × 4 = 162.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] LocationFielderIdFieldIndexes =
		{
			TrxCricketFieldIndex.fldLocation1FielderId,
			TrxCricketFieldIndex.fldLocation2FielderId,
			TrxCricketFieldIndex.fldLocation3FielderId,
			TrxCricketFieldIndex.fldLocation4FielderId,
			TrxCricketFieldIndex.fldLocation5FielderId,
			TrxCricketFieldIndex.fldLocation6FielderId,
			TrxCricketFieldIndex.fldLocation7FielderId,
			TrxCricketFieldIndex.fldLocation8FielderId,
			TrxCricketFieldIndex.fldLocation9FielderId,
			TrxCricketFieldIndex.fldLocation10FielderId,
			TrxCricketFieldIndex.fldLocation11FielderId,
		};
		/// <summary>
		/// Per-slot angle fields, each defaulting to a short 0. That default is not
		/// InvalidAngleDegreesX100, which the field list uses only for the DegreesX100 fields.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] LocationAngleFieldIndexes =
		{
			TrxCricketFieldIndex.fldLocation1Angle,
			TrxCricketFieldIndex.fldLocation2Angle,
			TrxCricketFieldIndex.fldLocation3Angle,
			TrxCricketFieldIndex.fldLocation4Angle,
			TrxCricketFieldIndex.fldLocation5Angle,
			TrxCricketFieldIndex.fldLocation6Angle,
			TrxCricketFieldIndex.fldLocation7Angle,
			TrxCricketFieldIndex.fldLocation8Angle,
			TrxCricketFieldIndex.fldLocation9Angle,
			TrxCricketFieldIndex.fldLocation10Angle,
			TrxCricketFieldIndex.fldLocation11Angle,
		};
		/// <summary>
		/// Per-slot length fields, each defaulting to a byte 0.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] LocationLengthFieldIndexes =
		{
			TrxCricketFieldIndex.fldLocation1Length,
			TrxCricketFieldIndex.fldLocation2Length,
			TrxCricketFieldIndex.fldLocation3Length,
			TrxCricketFieldIndex.fldLocation4Length,
			TrxCricketFieldIndex.fldLocation5Length,
			TrxCricketFieldIndex.fldLocation6Length,
			TrxCricketFieldIndex.fldLocation7Length,
			TrxCricketFieldIndex.fldLocation8Length,
			TrxCricketFieldIndex.fldLocation9Length,
			TrxCricketFieldIndex.fldLocation10Length,
			TrxCricketFieldIndex.fldLocation11Length,
		};
		/// <summary>
		/// Per-slot location id fields, each defaulting to a byte 0; the last one, at position 197,
		/// directly precedes fldUpdateFlags.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] LocationIdFieldIndexes =
		{
			TrxCricketFieldIndex.fldLocation1Id,
			TrxCricketFieldIndex.fldLocation2Id,
			TrxCricketFieldIndex.fldLocation3Id,
			TrxCricketFieldIndex.fldLocation4Id,
			TrxCricketFieldIndex.fldLocation5Id,
			TrxCricketFieldIndex.fldLocation6Id,
			TrxCricketFieldIndex.fldLocation7Id,
			TrxCricketFieldIndex.fldLocation8Id,
			TrxCricketFieldIndex.fldLocation9Id,
			TrxCricketFieldIndex.fldLocation10Id,
			TrxCricketFieldIndex.fldLocation11Id,
		};

		/// <summary>
		/// Holds a single field, fldUpdateFlags, which sits at position 198 in the field list and
		/// defaults to an int 0.
		/// </summary>
		public static readonly TrxCricketFieldIndex[] FieldIndexesExcludedFromReceiverCompare =
		{
			TrxCricketFieldIndex.fldUpdateFlags,
		};

		/// <summary>
		/// Caught and RunOut both return 3. Every other value, including any value not named in the
		/// enum, falls to the default branch and returns 0. For example, Caught gives 3, while a
		/// value such as 0 that matches no case gives 0.
		/// </summary>
		public static int GetHowOutSupportedGradeCount(TrxCricketHowOutId howOutId)
		{
			switch (howOutId)
			{
				case TrxCricketHowOutId.Caught:
				case TrxCricketHowOutId.RunOut:
					return 3;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Selects the same two cases as GetHowOutSupportedGradeCount, so the result is true
		/// exactly when that method returns a nonzero count. Adding a case to one switch but not
		/// the other breaks that pairing.
		/// </summary>
		public static bool HowOutRequiresInField(TrxCricketHowOutId howOutId)
		{
			switch (howOutId)
			{
				case (TrxCricketHowOutId.Caught):
				case (TrxCricketHowOutId.RunOut):
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the object built once by GetInvariantMetadata during type initialization, so
		/// every call yields the same instance. If that build throws, the runtime reports a
		/// TypeInitializationException on any use of the class.
		/// </summary>
		public static RecordInvariantMetadata Invariant             { get { return _invariantInstance; } }
		/// <summary>
		/// Returns the RecordMetadata built from _invariantInstance and Specific.Instance; like
		/// Invariant, it is the same object on every call.
		/// </summary>
		public static RecordMetadata          Instance              { get { return _instance; } }

		/// <summary>
		/// Runs once, from the _invariantInstance initializer. It passes the table name, fields,
		/// primary key, foreign keys and indexes in that argument order, which differs from the
		/// order the builder methods appear in this class.
		/// </summary>
		static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
				TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}

		/// <summary>
		/// Builds the field list that every TrxCricketFieldIndex cast to int in this class points
		/// into.
		/// </summary>
		static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// Each entry's position is significant: inserting, removing or reordering an entry
			// shifts every later position, and the numbered comments record each entry's position.
			// The second argument is the value a field starts at. A bare 0 is an int, so the byte,
			// short and double casts are what give each entry a value of another type. The same
			// constant can arrive with different types: fldHorizontalY gets InvalidHorizontalY
			// cast to int, while fldHorizontalYCoded, fldReleaseY and fldHorizontalYAtBatter get
			// it as short. fldEventType is the only entry with a string value and a third
			// argument.
			return
				new FieldInvariantMetadata[]
				{
					//0	 fldMatch
					new FieldInvariantMetadata("fldMatch"  , 0),

					//1	 fldTeamBatting
					new FieldInvariantMetadata("fldTeamBatting"  , 0),

					//2	 fldInning
					new FieldInvariantMetadata("fldInning" , 0),

					//3	 fldId
					new FieldInvariantMetadata("fldId"     , 0),

					//4	 fldTrxTypeId
					new FieldInvariantMetadata("fldTrxTypeId"          , (byte)  0),

					//5	 fldDateTimeStart
					new FieldInvariantMetadata("fldDateTimeStart"      , new DateTime(2000, 1, 1)),

					//6	 fldDayId
					new FieldInvariantMetadata("fldDayId"              , (byte)  0),

					//7	 fldSessionNo
					new FieldInvariantMetadata("fldSessionNo"          , (byte)  0),

					//8	 fldOver
					new FieldInvariantMetadata("fldOver"               , 0),

					//9	 fldBallInOver
					new FieldInvariantMetadata("fldBallInOver"         , (byte)  0),

					//10 fldFairBallInOver
					new FieldInvariantMetadata("fldFairBallInOver"     , (byte)  0),

					//11 fldEndId
					new FieldInvariantMetadata("fldEndId"              , (byte)  0),

					//12 fldBowler
					new FieldInvariantMetadata("fldBowler"             , 0),

					//13 fldBowlerHandId
					new FieldInvariantMetadata("fldBowlerHandId"       , (byte)  FP.UnknownId),

					//14 fldBowlerStyleId
					new FieldInvariantMetadata("fldBowlerStyleId"      , (byte)  FP.UnknownId),

					//15 fldOverRoundId
					new FieldInvariantMetadata("fldOverRoundId"        , (byte)  0),

					//16 fldSpellId
					new FieldInvariantMetadata("fldSpellId"            , (byte)  0),

					//17 fldStriker
					new FieldInvariantMetadata("fldStriker"            , 0),

					//18 fldStrikerHandId
					new FieldInvariantMetadata("fldStrikerHandId"      , (byte)  FP.UnknownId),

					//19 fldNonStriker
					new FieldInvariantMetadata("fldNonStriker"         , 0),

					//20 fldNonStrikerHandId
					new FieldInvariantMetadata("fldNonStrikerHandId"   , (byte)  FP.UnknownId),

					//21 fldWicketKeeper
					new FieldInvariantMetadata("fldWicketKeeper"       , 0),

					//22 fldBatterOut
					new FieldInvariantMetadata("fldBatterOut"      , 0),

					//23 fldBatterMissed
					new FieldInvariantMetadata("fldBatterMissed"       , 0),

					//24 fldHowOutId
					new FieldInvariantMetadata("fldHowOutId"           , (byte)  0),

					//25 fldHitToAngle
					new FieldInvariantMetadata("fldHitToAngle"         , 0),

					//26 fldHitToLength
					new FieldInvariantMetadata("fldHitToLength"        , (byte)  0),

					//27 fldHitToAngle2
					new FieldInvariantMetadata("fldHitToAngle2"        , (short) 0),

					//28 fldHitToLength2
					new FieldInvariantMetadata("fldHitToLength2"       , (byte)  0),

					//29 fldBatRunCount
					new FieldInvariantMetadata("fldBatRunCount"        , (byte)  0),

					//30 fldOverthrowRunCount
					new FieldInvariantMetadata("fldOverthrowRunCount"  , (byte)  0),

					//31 fldNoBallRunCount
					new FieldInvariantMetadata("fldNoBallRunCount"     , (byte)  0),

					//32 fldWideRunCount
					new FieldInvariantMetadata("fldWideRunCount"       , (byte)  0),

					//33 fldByeRunCount
					new FieldInvariantMetadata("fldByeRunCount"        , (byte)  0),

					//34 fldLegByeRunCount
					new FieldInvariantMetadata("fldLegByeRunCount"     , (byte)  0),

					//35 fldPenaltyRunCount
					new FieldInvariantMetadata("fldPenaltyRunCount"    , (byte)  0),

					//36 fldBoundaryTypeId
					new FieldInvariantMetadata("fldBoundaryTypeId"     , (byte)  0),

					//37 fldTakenByWK
					new FieldInvariantMetadata("fldTakenByWK"          , false),

					//38 fldFielder
					new FieldInvariantMetadata("fldFielder"            , 0),

					//39 fldFielder1EventMask
					new FieldInvariantMetadata("fldFielder1EventMask"      , 0),

					//40 fldFielder1EventGrade
					new FieldInvariantMetadata("fldFielder1EventGrade"      , (byte)  0),

					//41 fldFielder1EventInField
					new FieldInvariantMetadata("fldFielder1EventInField"    , (byte)  0),

					//42 fldFielder1Position
					new FieldInvariantMetadata("fldFielder1Position"       , (byte)  0),

					//43 fldFielder1RunsSaved
					new FieldInvariantMetadata("fldFielder1RunsSaved"       , (short)  0),

					//44 fldFielder2
					new FieldInvariantMetadata("fldFielder2"            , 0),

					//45 fldFielder2EventMask
					new FieldInvariantMetadata("fldFielder2EventMask"   , 0),

					//46 fldFielder2EventGrade
					new FieldInvariantMetadata("fldFielder2EventGrade"   , (byte)  0),

					//47 fldFielder2EventInField
					new FieldInvariantMetadata("fldFielder2EventInField" , (byte)  0),

					//48 fldFielder2Position
					new FieldInvariantMetadata("fldFielder2Position"    , (byte)  0),

					//49 fldFielder2RunsSaved
					new FieldInvariantMetadata("fldFielder2RunsSaved"    , (short) 0),

					//50 fldFielder3
					new FieldInvariantMetadata("fldFielder3"            , 0),

					//51 fldFielder3EventMask
					new FieldInvariantMetadata("fldFielder3EventMask"   , 0),

					//52 fldFielder3EventGrade
					new FieldInvariantMetadata("fldFielder3EventGrade"   , (byte)  0),

					//53 fldFielder3EventInField
					new FieldInvariantMetadata("fldFielder3EventInField" , (byte)  0),

					//54 fldFielder3Position
					new FieldInvariantMetadata("fldFielder3Position"    , (byte)  0),

					//55 fldFielder3RunsSaved
					new FieldInvariantMetadata("fldFielder3RunsSaved"    , (short) 0),

					//56 fldFielder4
					new FieldInvariantMetadata("fldFielder4"            , 0),

					//57 fldFielder4EventMask
					new FieldInvariantMetadata("fldFielder4EventMask"   , 0),

					//58 fldFielder4EventGrade
					new FieldInvariantMetadata("fldFielder4EventGrade"   , (byte)  0),

					//59 fldFielder4EventInField
					new FieldInvariantMetadata("fldFielder4EventInField" , (byte)  0),

					//60 fldFielder4Position
					new FieldInvariantMetadata("fldFielder4Position"    , (byte)  0),

					//61 fldFielder4RunsSaved
					new FieldInvariantMetadata("fldFielder4RunsSaved"    , (short) 0),

					//62 fldFielder5
					new FieldInvariantMetadata("fldFielder5"            , 0),

					//63 fldFielder5EventMask
					new FieldInvariantMetadata("fldFielder5EventMask"   , 0),

					//64 fldFielder5EventGrade
					new FieldInvariantMetadata("fldFielder5EventGrade"   , (byte)  0),

					//65 fldFielder5EventInField
					new FieldInvariantMetadata("fldFielder5EventInField" , (byte)  0),

					//66 fldFielder5Position
					new FieldInvariantMetadata("fldFielder5Position"    , (byte)  0),

					//67 fldFielder5RunsSaved
					new FieldInvariantMetadata("fldFielder5RunsSaved"    , (short) 0),

					//68 fldSwapEnds
					new FieldInvariantMetadata("fldSwapEnds"           , false),

					//69 fldStrikerAtTop
					new FieldInvariantMetadata("fldStrikerAtTop"       , true),

					//70 fldFielderRequired
					new FieldInvariantMetadata("fldFielderRequired"    , true),

					//71 fldAdjustmentTypeId
					new FieldInvariantMetadata("fldAdjustmentTypeId"   , (byte)  0),

					//72 fldAdjustmentValue1
					new FieldInvariantMetadata("fldAdjustmentValue1"   , 0),

					//73 fldAdjustmentValue2
					new FieldInvariantMetadata("fldAdjustmentValue2"   , 0),

					//74 fldTargetRuns
					new FieldInvariantMetadata("fldTargetRuns"         , 0),

					//75 fldMaxOvers
					new FieldInvariantMetadata("fldMaxOvers"           , 0),

					//76 fldOverWhenTodayMayEnd
					new FieldInvariantMetadata("fldOverWhenTodayMayEnd",0),

					//77 fldOverWhenNewBallAvailable
					new FieldInvariantMetadata("fldOverWhenNewBallAvailable",0),

					//78 fldNoteId
					new FieldInvariantMetadata("fldNoteId"               , 0),

					//79 fldEventType
					new FieldInvariantMetadata("fldEventType"            , " ", 1),

					//80 fldEvent
					new FieldInvariantMetadata("fldEvent"              , 0),

					//81 fldVideoExists
					new FieldInvariantMetadata("fldVideoExists"        , true),

					//82 fldMatchDate
					new FieldInvariantMetadata("fldMatchDate"         , new DateTime(2000, 1, 1)),

					//83 fldPitchCondition
					new FieldInvariantMetadata("fldPitchCondition"     , 0),

					//84 fldOutfieldCondition
					new FieldInvariantMetadata("fldOutfieldCondition"  , 0),

					//85 fldTeamBowling
					new FieldInvariantMetadata("fldTeamBowling"      , 0),

					//86 fldOverIsComplete
					new FieldInvariantMetadata("fldOverIsComplete"     , false),

					//87 fldPreAdjustmentValue1
					new FieldInvariantMetadata("fldPreAdjustmentValue1",0),

					//88 fldPreAdjustmentValue2
					new FieldInvariantMetadata("fldPreAdjustmentValue2",0),

					//89 fldKeeperUp
					new FieldInvariantMetadata("fldKeeperUp",false),

					//90 fldOfficial
					new FieldInvariantMetadata("fldOfficial",0),

					//91 fldForcedId
					new FieldInvariantMetadata("fldForcedId",(byte)    0),

					//92 fldSpecial
					new FieldInvariantMetadata("fldSpecial",0),

					//93 fldStrokeId
					new FieldInvariantMetadata("fldStrokeId",(byte)    0),

					//94 fldFootworkId
					new FieldInvariantMetadata("fldFootworkId",(byte)  0),

					//95 fldShotQualityId
					new FieldInvariantMetadata("fldShotQualityId",(byte)  0),

					//96 fldPowerPlayId
					new FieldInvariantMetadata("fldPowerPlayId",(byte)  0),

					//97 fldPowerPlayOutfieldMaxFielderCount
					new FieldInvariantMetadata("fldPowerPlayOutfieldMaxFielderCount",(byte)  0),

					//98 fldEventInFieldId
					new FieldInvariantMetadata("fldEventInFieldId",(byte)   0),


					//99 fldEventGradeId
					new FieldInvariantMetadata("fldEventGradeId",EventGradeUnknown),

					//100 fldEventPosition
					new FieldInvariantMetadata("fldEventPosition",(byte)   0),

					//101	fldBallSpeed
					new FieldInvariantMetadata("fldBallSpeed"      , (double)  0),

					//102	fldBallMovementId
					new FieldInvariantMetadata("fldBallMovementId" , (short) 0),

					//103	fldVideoSeqNo
					new FieldInvariantMetadata("fldVideoSeqNo"     , -1),

					//104	fldVideoMarkIn
					new FieldInvariantMetadata("fldVideoMarkIn"    , 0),

					//105	fldHorizontalX
					new FieldInvariantMetadata("fldHorizontalX"    , (int) InvalidHorizontalX),

					//106	fldHorizontalY
					new FieldInvariantMetadata("fldHorizontalY"    , (int) InvalidHorizontalY),

					//107	fldVerticalX
					new FieldInvariantMetadata("fldVerticalX"    , 0),

					//108	fldVerticalY
					new FieldInvariantMetadata("fldVerticalY"    , -1),

					//109	fldVerticalXAtStumps
					new FieldInvariantMetadata("fldVerticalXAtStumps"          , (short) 0),

					//110	fldVerticalYAtStumps
					new FieldInvariantMetadata("fldVerticalYAtStumps"          , (short) -1),

					//111 fldStrikerMovementId
					new FieldInvariantMetadata("fldStrikerMovementId"    , (byte)   0),

					//112 fldEventMask1
					new FieldInvariantMetadata("fldEventMask1"      , 0),

					//113 fldStrikerEventMask1
					new FieldInvariantMetadata("fldStrikerEventMask1"      , 0),

					//114 fldStrikerEventMask2
					new FieldInvariantMetadata("fldStrikerEventMask2"      , 0),

					//115 fldBowlerEventMask1
					new FieldInvariantMetadata("fldBowlerEventMask1"      , 0),

					//116 fldBowlerEventMask2
					new FieldInvariantMetadata("fldBowlerEventMask2"      , 0),

					//117 fldMatchEventMask1
					new FieldInvariantMetadata("fldMatchEventMask1"      , 0),

					//118 fldMatchEventMask2
					new FieldInvariantMetadata("fldMatchEventMask2"      , 0),

					//119 fldInjuryEventMask
					new FieldInvariantMetadata("fldInjuryEventMask"      , 0),

					//120 fldVideoClipCount
					new FieldInvariantMetadata("fldVideoClipCount"      , VideoClipCountUnknown),

					//121 fldVideoAngleCount
					new FieldInvariantMetadata("fldVideoAngleCount"     , VideoAngleCountUnknown),

					//122 fldVideoExistsMask
					new FieldInvariantMetadata("fldVideoExistsMask"     , 0),

					//123 fldBallRevolutions
					new FieldInvariantMetadata("fldBallRevolutions"     , 0),

					//124 fldHorizontalXCoded
					new FieldInvariantMetadata("fldHorizontalXCoded"    , (short) 0),

					//125 fldHorizontalYCoded
					new FieldInvariantMetadata("fldHorizontalYCoded"    , InvalidHorizontalY),

					//126 fldVerticalXAtBatterCoded
					new FieldInvariantMetadata("fldVerticalXAtBatterCoded"      , (short) 0),

					//127 fldVerticalYAtBatterCoded
					new FieldInvariantMetadata("fldVerticalYAtBatterCoded"      , (short) -1),

					//128 fldTemperatureId
					new FieldInvariantMetadata("fldTemperatureId"        , (byte)  FP.UnknownId),

					//129 fldHumidityId
					new FieldInvariantMetadata("fldHumidityId"           , (byte)  FP.UnknownId),

					//130 fldWindConditionId
					new FieldInvariantMetadata("fldWindConditionId"      , (byte)  FP.UnknownId),

					//131 fldCloudCoverId
					new FieldInvariantMetadata("fldCloudCoverId"         , (byte)  FP.UnknownId),

					//132 fldCloudColorId
					new FieldInvariantMetadata("fldCloudColorId"         , (byte)  FP.UnknownId),

					//133 fldExternalDateTimeLocal0
					new FieldInvariantMetadata("fldExternalDateTimeLocal0" , FP.UnknownDate),

					//134 fldVideoDateTimeStartUtc
					new FieldInvariantMetadata("fldVideoDateTimeStartUtc" , FP.UnknownDate),

					//135 fldVideoDateTimeOffsetMinutes
					new FieldInvariantMetadata("fldVideoDateTimeOffsetMinutes" , DateTimeOffsetMinutesUnknown),

					//136 fldVideoDurationMilliseconds
					new FieldInvariantMetadata("fldVideoDurationMilliseconds" , 0),

					//137 fldDeliveryLineId
					new FieldInvariantMetadata("fldDeliveryLineId"     , (byte)  0),

					//138 fldDeliveryLengthId
					new FieldInvariantMetadata("fldDeliveryLengthId"   , (byte)  0),

					//139 fldReleaseX
					new FieldInvariantMetadata("fldReleaseX"         , (short) 0),

					//140 fldReleaseY
					new FieldInvariantMetadata("fldReleaseY"         , InvalidHorizontalY),

					//141 fldReleaseZ
					new FieldInvariantMetadata("fldReleaseZ"         , (short) -1),

					//142 fldReleaseSpeedKmhX100
					new FieldInvariantMetadata("fldReleaseSpeedKmhX100"           , (short) 0),

					//143 fldReleaseAngleDegreesX100
					new FieldInvariantMetadata("fldReleaseAngleDegreesX100"       , InvalidAngleDegreesX100),

					//144 fldMovementInAirAngleDegreesX100
					new FieldInvariantMetadata("fldMovementInAirAngleDegreesX100" , InvalidAngleDegreesX100),

					//145 fldMovementOffPitchAngleDegreesX100
					new FieldInvariantMetadata("fldMovementOffPitchAngleDegreesX100" , InvalidAngleDegreesX100),

					//146 fldDropAngleDegreesX100
					new FieldInvariantMetadata("fldDropAngleDegreesX100" , InvalidAngleDegreesX100),

					//147 fldDropSpeedKmhX100
					new FieldInvariantMetadata("fldDropSpeedKmhX100" , (short) 0),

					//148 fldBounceSpeedKmhX100
					new FieldInvariantMetadata("fldBounceSpeedKmhX100" , (short) 0),

					//149 fldBounceAngleDegreesX100
					new FieldInvariantMetadata("fldBounceAngleDegreesX100" , InvalidAngleDegreesX100),

					//150 fldHitToX
					new FieldInvariantMetadata("fldHitToX"          , (short) 0),

					//151 fldHitToY
					new FieldInvariantMetadata("fldHitToY"          , (short) 0),

					//152 fldStumpSpeedKmhX100
					new FieldInvariantMetadata("fldStumpSpeedKmhX100" , (short) 0),

					//153 fldStrokeIntent
					new FieldInvariantMetadata("fldStrokeIntent"      , (byte)  0),

					//154 fldLocation1FielderId
					new FieldInvariantMetadata("fldLocation1FielderId"  , 0),


					//155 fldLocation1Angle
					new FieldInvariantMetadata("fldLocation1Angle"      , (short) 0),

					//156 fldLocation1Length
					new FieldInvariantMetadata("fldLocation1Length"     , (byte)  0),

					//157 fldLocation1Id
					new FieldInvariantMetadata("fldLocation1Id"         , (byte)  0),

					//158 fldLocation2FielderId
					new FieldInvariantMetadata("fldLocation2FielderId"  , 0),

					//159 fldLocation2Angle
					new FieldInvariantMetadata("fldLocation2Angle"      , (short) 0),

					//160 fldLocation2Length
					new FieldInvariantMetadata("fldLocation2Length"     , (byte)  0),

					//161 fldLocation2Id
					new FieldInvariantMetadata("fldLocation2Id"         , (byte)  0),

					//162 fldLocation3FielderId
					new FieldInvariantMetadata("fldLocation3FielderId"  , 0),

					//163 fldLocation3Angle
					new FieldInvariantMetadata("fldLocation3Angle"      , (short) 0),

					//164 fldLocation3Length
					new FieldInvariantMetadata("fldLocation3Length"     , (byte)  0),

					//165 fldLocation3Id
					new FieldInvariantMetadata("fldLocation3Id"         , (byte)  0),

					//166 fldLocation4FielderId
					new FieldInvariantMetadata("fldLocation4FielderId"  , 0),

					//167 fldLocation4Angle
					new FieldInvariantMetadata("fldLocation4Angle"      , (short) 0),

					//168 fldLocation4Length
					new FieldInvariantMetadata("fldLocation4Length"     , (byte)  0),

					//169 fldLocation4Id
					new FieldInvariantMetadata("fldLocation4Id"         , (byte)  0),

					//170 fldLocation5FielderId
					new FieldInvariantMetadata("fldLocation5FielderId"  , 0),

					//171 fldLocation5Angle
					new FieldInvariantMetadata("fldLocation5Angle"      , (short) 0),

					//172 fldLocation5Length
					new FieldInvariantMetadata("fldLocation5Length"     , (byte)  0),

					//173 fldLocation5Id
					new FieldInvariantMetadata("fldLocation5Id"         , (byte)  0),

					//174 fldLocation6FielderId
					new FieldInvariantMetadata("fldLocation6FielderId"  , 0),

					//175 fldLocation6Angle
					new FieldInvariantMetadata("fldLocation6Angle"      , (short) 0),

					//176 fldLocation6Length
					new FieldInvariantMetadata("fldLocation6Length"     , (byte)  0),

					//177 fldLocation6Id
					new FieldInvariantMetadata("fldLocation6Id"         , (byte)  0),

					//178 fldLocation7FielderId
					new FieldInvariantMetadata("fldLocation7FielderId"  , 0),

					//179 fldLocation7Angle
					new FieldInvariantMetadata("fldLocation7Angle"      , (short) 0),

					//180 fldLocation7Length
					new FieldInvariantMetadata("fldLocation7Length"     , (byte)  0),

					//181 fldLocation7Id
					new FieldInvariantMetadata("fldLocation7Id"         , (byte)  0),

					//182 fldLocation8FielderId
					new FieldInvariantMetadata("fldLocation8FielderId"  , 0),

					//183 fldLocation8Angle
					new FieldInvariantMetadata("fldLocation8Angle"      , (short) 0),

					//184 fldLocation8Length
					new FieldInvariantMetadata("fldLocation8Length"     , (byte)  0),

					//185 fldLocation8Id
					new FieldInvariantMetadata("fldLocation8Id"         , (byte)  0),

					//186 fldLocation9FielderId
					new FieldInvariantMetadata("fldLocation9FielderId"  , 0),

					//187 fldLocation9Angle
					new FieldInvariantMetadata("fldLocation9Angle"      , (short) 0),

					//188 fldLocation9Length
					new FieldInvariantMetadata("fldLocation9Length"     , (byte)  0),

					//189 fldLocation9Id
					new FieldInvariantMetadata("fldLocation9Id"         , (byte)  0),

					//190 fldLocation10FielderId
					new FieldInvariantMetadata("fldLocation10FielderId"  , 0),

					//191 fldLocation10Angle
					new FieldInvariantMetadata("fldLocation10Angle"      , (short) 0),

					//192 fldLocation10Length
					new FieldInvariantMetadata("fldLocation10Length"     , (byte)  0),

					//193 fldLocation10Id
					new FieldInvariantMetadata("fldLocation10Id"         , (byte)  0),

					//194 fldLocation11FielderId
					new FieldInvariantMetadata("fldLocation11FielderId"  , 0),

					//195 fldLocation11Angle
					new FieldInvariantMetadata("fldLocation11Angle"      , (short) 0),

					//196 fldLocation11Length
					new FieldInvariantMetadata("fldLocation11Length"     , (byte)  0),

					//197 fldLocation11Id
					new FieldInvariantMetadata("fldLocation11Id"         , (byte)  0),


					//198 fldUpdateFlags
					new FieldInvariantMetadata("fldUpdateFlags"        , 0),

					//199 fldStrikerHandIdImported
					new FieldInvariantMetadata("fldStrikerHandIdImported" ,(byte)  FP.UnknownId),

					//200 fldBowlerHandIdImported
					new FieldInvariantMetadata("fldBowlerHandIdImported"  ,(byte)  FP.UnknownId),

					//201 fldOverRoundIdImported
					new FieldInvariantMetadata("fldOverRoundIdImported"   ,(byte)  0),

					//202 fldKeeperUpIdImported
					new FieldInvariantMetadata("fldKeeperUpIdImported"    ,(byte)  0),

					//203 fldBehindBowlersArmImported
					new FieldInvariantMetadata("fldBehindBowlersArmImported"   ,(byte)  0),

					//204 fldHorizontalYAtBatter
					new FieldInvariantMetadata("fldHorizontalYAtBatter"        , InvalidHorizontalY),
				};
		}

		/// <summary>
		/// Creates a new RecordPrimaryKey from the integer 4. Being private, it is reached only
		/// through GetInvariantMetadata, which runs once.
		/// </summary>
		static RecordPrimaryKey GetPrimaryKey()
		{
			return
				new RecordPrimaryKey
				(
					4
				);
		}

		/// <summary>
		/// Builds eleven indexes, each over one field. The fields are exactly the eleven player
		/// references that GetForeignKeys links to tblPlayer, listed in the same order.
		/// </summary>
		static RecordIndex[] GetIndexes()
		{
			return
				new RecordIndex[]
				{
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldStriker }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldNonStriker }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldBowler }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldBatterOut }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldBatterMissed }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldFielder }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldFielder2 }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldFielder3 }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldFielder4 }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldFielder5 }),
					new RecordIndex(new[] { (int) TrxCricketFieldIndex.fldWicketKeeper }),
				};
		}

		/// <summary>
		/// Builds fourteen foreign keys, each pairing a field of this record with a column name and
		/// a target table. fldMatch goes to tblMatch, and both team fields go to fldClub in
		/// tblClub, without an ignore-values array. The remaining eleven player fields go to
		/// fldPlayer in tblPlayer and carry ignoreValues.
		/// </summary>
		static RecordForeignKey[] GetForeignKeys()
		{
            // An int array starts zeroed, so this holds one element, 0. The same array instance is
            // shared by all eleven player foreign keys, so a change to its contents would reach
            // every one of them.
            int[] ignoreValues = new int[1];
            return
                new RecordForeignKey[]
                {
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldMatch, "fldMatch"), "tblMatch"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldTeamBatting, "fldClub"), "tblClub"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldTeamBowling, "fldClub"), "tblClub"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldStriker, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldNonStriker, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldBowler, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldBatterOut, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldBatterMissed, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldFielder, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldFielder2, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldFielder3, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldFielder4, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldFielder5, "fldPlayer", ignoreValues), "tblPlayer"),
                    new RecordForeignKey(new RecordForeignKeyField((int) TrxCricketFieldIndex.fldWicketKeeper, "fldPlayer", ignoreValues), "tblPlayer"),
               };
		}
		
		/// <summary>
		/// Supplies the game-analysis behaviour that is paired with the invariant metadata in
		/// _instance. The private constructor and the static _instance make it a single shared
		/// object.
		/// </summary>
		sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance { get { return _instance; } }

			private Specific()
			{
			}

			/// <summary>
			/// Returns true for every instance, because the getter has no condition.
			/// </summary>
			public bool ImportableAcrossCallTypes
			{
				get { return true; }
			}

			/// <summary>
			/// Builds the SQL condition used when this table is exported. Only two export types are
			/// handled; any other type throws.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
					case RecordExportTypeGameAnalysis.ImportExport:
					case RecordExportTypeGameAnalysis.Standalone:
						// Both handled types share one path. The context is cast to
						// ExportContext_Match, so a context of another type throws
						// InvalidCastException, and a null context passes the cast but throws
						// NullReferenceException when MatchCalls is read. The match calls are
						// filtered on fldMatch.
						return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match) context).MatchCalls, TrxCricketFieldIndex.fldMatch, null);
					default:
						// Any other value, including one not named in the enum, throws
						// NotSupportedException with the export type in the message.
						throw new NotSupportedException("Unsupported export type = " + exportType);
				}
			}

			/// <summary>
			/// Created during Specific's type initialization, before the first use of
			/// Specific.Instance, which happens in the outer class's _instance initializer.
			/// </summary>
			private static readonly Specific _instance = new Specific();
		}

		/// <summary>
		/// Must stay above _instance. Static initializers run in textual order, so if the two were
		/// swapped, _instance would be built while this field was still null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Combines the invariant metadata built just above with the Specific singleton. Instance
		/// returns this object on every call.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, TrxCricketMetadata.Specific.Instance);
	}
}
