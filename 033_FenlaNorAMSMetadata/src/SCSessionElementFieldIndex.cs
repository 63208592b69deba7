using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCSessionElementEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCSessionElementFieldIndex
	{
		/// <summary>
		/// Field indexes are positional from zero, so the numbered groups are not contiguous by
		/// number; fldLoad2 is not next to fldLoad, for example.
		/// </summary>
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
        /// The numbered load, time and distance groups were appended in blocks, so each block is
        /// contiguous on its own but not with its first member.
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
        /// fldTime2 to fldTime5 follow fldExerciseLinkId, well after fldTime, so fldTime and
        /// fldTime2 do not have consecutive indexes.
        /// </summary>
        fldTime2,
        fldTime3,
        fldTime4,
        fldTime5,

        fldTime2Text,
        fldTime3Text,
        fldTime4Text,
        fldTime5Text,

        fldDistance2,
        fldDistance3,
        fldDistance4,
        fldDistance5,

        fldDistance2Text,
        fldDistance3Text,
        fldDistance4Text,
        /// <summary>
        /// Count comes immediately after this line and so equals the total number of fields.
        /// </summary>
        fldDistance5Text,

		/// <summary>The SessionElementEntity field.</summary>
		Count
	};
}
