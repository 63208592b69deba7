/*
 * Numbers a session element's fields from zero in declaration order, giving 131 members before
 * Count. Values for sets 1 to 5 are spread over several blocks, so look up a set's field by name
 * rather than by adding the set number to a base. Adding or moving a member shifts every later
 * value.
 */
using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCSessionElementEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCSessionElementFieldIndex
	{
		fldSessionElementId,
		fldSessionId,
		fldName,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		fldDescription,
		fldSets,
		fldTime,
		fldRecoveryTime,
		fldTempo,
		fldIntensity,
		/// <summary>
		/// fldReps1 to fldReps5 take 13 to 17, and their text forms come later at 21 to 25.
		/// </summary>
		fldReps1,
		fldReps2,
		fldReps3,
		fldReps4,
		fldReps5,
		fldLoad,
		fldDistance,
		fldSuperSetText,
		fldReps1Text,
		fldReps2Text,
		fldReps3Text,
		fldReps4Text,
		fldReps5Text,
		fldLoadText,
		fldTimeText,
		fldSortOrder,
		fldRecoveryTimeText,
		fldDistanceText,
		fldUrl,
        /// <summary>
        /// Set 1's load is fldLoad at 18 with fldLoadText at 26, while sets 2 to 5 take 32 to 35
        /// and their text forms 36 to 39.
        /// </summary>
        fldLoad2,
        fldLoad3,
        fldLoad4,
        fldLoad5,
        fldLoad2Text,
        fldLoad3Text,
        fldLoad4Text,
        fldLoad5Text,
		fldLoading1,
		fldLoading2,
		fldLoading3,
		fldLoading4,
		fldLoading5,
		fldExerciseLinkId,

        /// <summary>
        /// Set 1's time stays at fldTime, 9, with text at 27, while sets 2 to 5 start here at 46
        /// and their text at 50.
        /// </summary>
        fldTime2,
        fldTime3,
        fldTime4,
        fldTime5,

        fldTime2Text,
        fldTime3Text,
        fldTime4Text,
        fldTime5Text,

        /// <summary>
        /// In the same way, fldDistance is 19 and fldDistanceText is 30, while sets 2 to 5 take 54
        /// to 57 and their text forms 58 to 61.
        /// </summary>
        fldDistance2,
        fldDistance3,
        fldDistance4,
        fldDistance5,

        fldDistance2Text,
        fldDistance3Text,
        fldDistance4Text,
        fldDistance5Text,

        /// <summary>
        /// The session element kinds of SCExerciseFieldType (MaxRecurrenceCount ... InstalmentPlanTimeReps)
        /// follow in the order CommonSC.GetSessionElementFieldIndex maps them, then the 1RM loading
        /// template values of sets 1..5.
        /// </summary>
        fldMaxRecurrenceCount,
        /// <summary>
        /// After fldMaxRecurrenceCount at 62, this block runs from 63 to fldInstalmentPlanTimeReps
        /// at 115.
        /// </summary>
        fldSkiTourSession,
        fldClimbingRoutCategory,
        fldClimbingRoutDifficulty,
        fldClimbingWay,
        fldSportType,
        fldFactRBHSum,
        fldPlanRBHSum,
        fldFactLBHSum,
        fldPlanLBHSum,
        fldExerciseFieldIndex,
        fldCompleteExercise,
        fldCommonInfo,
        fldFactWorkTimePerRecurrence,
        fldFactWorkTimeOnWay,
        fldFactWaitingTimeOnWay,
        fldPlanWorkTimePerRecurrence,
        fldPlanWorkTimeOnWay,
        fldPlanWaitingTimeOnWay,
        /// <summary>
        /// Instalment members come in groups of five: a total, then X1, X2, X3 and Reps. Plan and
        /// fact groups are not in one fixed order, so check each name.
        /// </summary>
        fldInstalmentFactLoadTotalWork,
        fldInstalmentFactLoadX1,
        fldInstalmentFactLoadX2,
        fldInstalmentFactLoadX3,
        fldInstalmentFactLoadReps,
        fldInstalmentPlanLoadTotalWork,
        fldInstalmentPlanLoadX1,
        fldInstalmentPlanLoadX2,
        fldInstalmentPlanLoadX3,
        fldInstalmentPlanLoadReps,
        fldInstalmentPlanSpeedTotal,
        fldInstalmentPlanSpeedX1,
        fldInstalmentPlanSpeedX2,
        fldInstalmentPlanSpeedX3,
        fldInstalmentPlanSpeedReps,
        fldInstalmentFactSpeedTotal,
        fldInstalmentFactSpeedX1,
        fldInstalmentFactSpeedX2,
        fldInstalmentFactSpeedX3,
        fldInstalmentFactSpeedReps,
        fldInstalmentPlanDistanceTotal,
        fldInstalmentPlanDistanceX1,
        fldInstalmentPlanDistanceX2,
        fldInstalmentPlanDistanceX3,
        fldInstalmentPlanDistanceReps,
        fldInstalmentFactDistanceTotal,
        fldInstalmentFactDistanceX1,
        fldInstalmentFactDistanceX2,
        fldInstalmentFactDistanceX3,
        fldInstalmentFactDistanceReps,
        fldInstalmentPlanTimeTotal,
        fldInstalmentPlanTimeX1,
        fldInstalmentPlanTimeX2,
        fldInstalmentPlanTimeX3,
        fldInstalmentPlanTimeReps,
        /// <summary>
        /// The members from here on take 116 to 130, with five of each kind in set order 1 to 5.
        /// </summary>
        fldSet1555555,
        fldSet2555555,
        fldSet3555555,
        fldSet4555555,
        fldSet5555555,
        fldSet1LoadingWeight,
        fldSet2LoadingWeight,
        fldSet3LoadingWeight,
        fldSet4LoadingWeight,
        fldSet5LoadingWeight,
        fldSet1LoadingWeightLIAmount,
        fldSet2LoadingWeightLIAmount,
        fldSet3LoadingWeightLIAmount,
        fldSet4LoadingWeightLIAmount,
        fldSet5LoadingWeightLIAmount,

		/// <summary>The SessionElementEntity field.</summary>
		Count
	};
}
