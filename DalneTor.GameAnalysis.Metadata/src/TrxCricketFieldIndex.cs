/*
 * Gives every field of a cricket transaction record a position, counting up from fldMatch at 0,
 * with Invalid_ at -1 for no field. Only fldMatch has an explicit value, so every later index is
 * its position in the list and Count ends at 205. The list contains repeated blocks, five fielders
 * of six fields each and eleven locations of four, whose indices follow a fixed stride. Adding a
 * field anywhere except just before Count renumbers every field after it.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketFieldIndex
    {
        Invalid_ = -1,

        /// <summary>
        /// Explicit 0 anchors the numbering; Invalid_ at -1 stays outside the range 0 to Count - 1.
        /// </summary>
        fldMatch = 0,
        fldTeamBatting,
        fldInning,
        fldId,
        fldTrxTypeId,
        fldDateTimeStart,
        fldDayId,
        fldSessionNo,
        fldOver,
        fldBallInOver,                  // 9 Includes extras delivered by the bowler
        fldFairBallInOver,              // 10 Includes extras delivered by the bowler
        fldEndId,
        fldBowler,
        fldBowlerHandId,
        fldBowlerStyleId,               // 14
        fldOverRoundId,
        fldSpellId,
        fldStriker,
        fldStrikerHandId,
        fldNonStriker,                  // 19
        fldNonStrikerHandId,
        fldWicketKeeper,
        fldBatterOut,
        fldBatterMissed,
        fldHowOutId,                    // 24
        fldHitToAngle,
        fldHitToLength,
        fldHitToAngle2,
        fldHitToLength2,
        fldBatRunCount,                 // 29
        fldOverthrowRunCount,           // 30
        fldNoBallRunCount,              // 31
        fldWideRunCount,                // 32
        fldByeRunCount,                 // 33
        fldLegByeRunCount,              // 34
        fldPenaltyRunCount,             // 35
        fldBoundaryTypeId,              // 36
        fldTakenByWK,                   // 37
        /// <summary>
        /// Fielder blocks are six fields each: id, mask, grade, in-field, position, runs saved. The
        /// first block's id is fldFielder, not fldFielder1. Blocks start at 38 + 6 × (n - 1), so
        /// fielder 4 begins at 56 and fielder 5 ends at 67.
        /// </summary>
        fldFielder,

        fldFielder1EventMask,
        fldFielder1EventGrade,
        fldFielder1EventInField,
        fldFielder1Position,
        fldFielder1RunsSaved,           // 43

        fldFielder2,

        fldFielder2EventMask,
        fldFielder2EventGrade,
        fldFielder2EventInField,
        fldFielder2Position,
        fldFielder2RunsSaved,

        fldFielder3,
        fldFielder3EventMask,
        fldFielder3EventGrade,
        fldFielder3EventInField,
        fldFielder3Position,
        fldFielder3RunsSaved,

        fldFielder4,
        fldFielder4EventMask,
        fldFielder4EventGrade,
        fldFielder4EventInField,
        fldFielder4Position,
        fldFielder4RunsSaved,

        fldFielder5,
        fldFielder5EventMask,
        fldFielder5EventGrade,
        fldFielder5EventInField,
        fldFielder5Position,
        fldFielder5RunsSaved,
        /// <summary>
        /// These three follow the fifth fielder block at 68, 69 and 70.
        /// </summary>
        fldSwapEnds,
        fldStrikerAtTop,
        fldFielderRequired,                                 // 70
        /// <summary>
        /// The adjustment fields take 71 to 73; their pre-adjustment counterparts are at 87 and 88.
        /// </summary>
        fldAdjustmentTypeId,            
        fldAdjustmentValue1,
        fldAdjustmentValue2,
        fldTargetRuns,
        fldMaxOvers,
        fldOverWhenTodayMayEnd,
        fldOverWhenNewBallAvailable,
        fldNoteId,
        fldEventType,
        fldEvent,                       // 80 
        fldVideoExists,
        fldMatchDate,
        fldPitchCondition,
        fldOutfieldCondition,
        fldTeamBowling,
        fldOverIsComplete,
        fldPreAdjustmentValue1,
        fldPreAdjustmentValue2,
        fldKeeperUp,
        fldOfficial,                    // 90
        fldForcedId,
        fldSpecial,
        fldStrokeId,
        fldFootworkId,
        fldShotQualityId,
        fldPowerPlayId,
        fldPowerPlayOutfieldMaxFielderCount,
        fldEventInFieldId,
        fldEventGradeId,
        fldEventPosition,               // 100
        fldBallSpeed,
        fldBallMovementId,
        fldVideoSeqNo,
        fldVideoMarkIn,
        fldHorizontalX,
        fldHorizontalY,
        fldVerticalX,
        fldVerticalY,
        fldVerticalXAtStumps,
        fldVerticalYAtStumps,           // 110 
        fldStrikerMovementId,

        /// <summary>
        /// The mask fields take 112 to 119, and their names pair with the flag enums
        /// TrxCricketEventMask1Values, the striker, bowler and match Mask1/Mask2 values, and
        /// TrxCricketInjuryEventMaskValues.
        /// </summary>
        fldEventMask1,
        fldStrikerEventMask1,
        fldStrikerEventMask2,
        fldBowlerEventMask1,
        fldBowlerEventMask2,
        fldMatchEventMask1,
        fldMatchEventMask2,
        fldInjuryEventMask,
        fldVideoClipCount,              // 120
        fldVideoAngleCount,
        fldVideoExistsMask,
        fldBallRevolutions,

        fldHorizontalXCoded,
        fldHorizontalYCoded,
        fldVerticalXAtBatterCoded,
        fldVerticalYAtBatterCoded,
        /// <summary>
        /// The weather ids take 128 to 132. All three slots, including the ones flagged obsolete,
        /// must stay in place, because removing one would shift every later index.
        /// </summary>
        fldTemperatureId,
        fldHumidityId,
        fldWindConditionId,             // 130 - OBSOLETE - Use fldTeInfoSetPhysicalWindClassificationId
        fldCloudCoverId,                // OBSOLETE - Use fldCloudCoverClassificationId
        fldCloudColorId,                // OBSOLETE - Use fldColorId
        fldExternalDateTimeLocal0,
        fldVideoDateTimeStartUtc,
        fldVideoDateTimeOffsetMinutes,
        fldVideoDurationMilliseconds,

        fldDeliveryLineId,
        fldDeliveryLengthId,
        // CWC2019
        fldReleaseX,                    // 139
        fldReleaseY,
        fldReleaseZ,
        fldReleaseSpeedKmhX100,
        fldReleaseAngleDegreesX100,
        fldMovementInAirAngleDegreesX100,
        fldMovementOffPitchAngleDegreesX100,    // 145
        fldDropAngleDegreesX100,
        fldDropSpeedKmhX100,
        fldBounceSpeedKmhX100,
        fldBounceAngleDegreesX100,
        fldHitToX,
        fldHitToY,
        fldStumpSpeedKmhX100,
        /// <summary>
        /// fldStrokeIntent is 153 and closes the run that begins with fldReleaseX at 139.
        /// </summary>
        fldStrokeIntent,
        // 20 Byte structure
        fldLocation1FielderId,          // 154
        /// <summary>
        /// Each of the eleven location groups has four fields in the order fielder id, angle,
        /// length, location id. Group n therefore starts at 154 + 4 × (n - 1): group 5 starts at
        /// 170, and fldLocation11Id is 197.
        /// </summary>
        fldLocation1Angle,
        fldLocation1Length,
        fldLocation1Id,
        fldLocation2FielderId,
        fldLocation2Angle,
        fldLocation2Length,
        fldLocation2Id,
        fldLocation3FielderId,
        fldLocation3Angle,
        fldLocation3Length,
        fldLocation3Id,
        fldLocation4FielderId,
        fldLocation4Angle,
        fldLocation4Length,
        fldLocation4Id,
        fldLocation5FielderId,
        fldLocation5Angle,
        fldLocation5Length,
        fldLocation5Id,
        fldLocation6FielderId,
        fldLocation6Angle,
        fldLocation6Length,
        fldLocation6Id,
        fldLocation7FielderId,
        fldLocation7Angle,
        fldLocation7Length,
        fldLocation7Id,
        fldLocation8FielderId,
        fldLocation8Angle,
        fldLocation8Length,
        fldLocation8Id,
        fldLocation9FielderId,
        fldLocation9Angle,
        fldLocation9Length,
        fldLocation9Id,
        fldLocation10FielderId,
        fldLocation10Angle,
        fldLocation10Length,
        fldLocation10Id,
        fldLocation11FielderId,
        fldLocation11Angle,
        fldLocation11Length,
        fldLocation11Id,
        // Enhanced Editing
        fldUpdateFlags,
        /// <summary>
        /// fldUpdateFlags above is 198; the five Imported fields take 199 to 203.
        /// </summary>
        fldStrikerHandIdImported,
        fldBowlerHandIdImported,
        fldOverRoundIdImported,
        fldKeeperUpIdImported,
        fldBehindBowlersArmImported,
        // Added 23 September 2019
        fldHorizontalYAtBatter,

        /// <summary>
        /// Count is 205, one past fldHorizontalYAtBatter at 204, and equals the number of fields
        /// from fldMatch on.
        /// </summary>
        Count
    }
}
