using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCTypeEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCTypeFieldIndex
	{
		/// <summary>
		/// Every index depends on position from zero, so insert new fields only directly before
		/// Count.
		/// </summary>
		fldTypeId,
		fldName,
		fldSortOrder,
		fldColorPastel,
		fldColorVivid,
		fldColorForecolorPastel,
		fldColorForecolorVivid,
		fldGroupBackgroundColor,
		fldGroupForegroundColor,
		fldGroupBackgroundColorPastelized,
		fldGroupForegroundColorPastelized,
		fldAddDefaultSuperSetsColumn,
		fldAddDefaultExerciseColumn,
		fldAddDefaultSetsColumn,
		fldAddDefaultRepsColumn,
		fldAddDefaultWeightColumn,
		fldAddDefaultDistanceColumn,
		fldAddDefaultTimeColumn,
		fldAddDefaultCustomColumnColumn,
        fldAddDefaultTempoColumn,
        fldAddDefaultRecoveryTimeColumn,
        fldAddDefaultUrlColumn,
		/// <summary>
		/// The ten tag slots take ten consecutive indexes, fldTagId0 to fldTagId9, so slot n can be
		/// reached as fldTagId0 plus n.
		/// </summary>
		fldTagId0, 
		fldTagId1, 
		fldTagId2, 
		fldTagId3, 
		fldTagId4,
		fldTagId5, 
		fldTagId6,
		fldTagId7,
		fldTagId8, 
		fldTagId9,
		fldImage,
		fldHideExercises,
		fldHideLoad,
		fldMasterType,
		fldAutoTitle,
		fldAutoTitleEnabled,
		fldIncludeInLoadOverlays,
		fldIncludeTextInLoadOverlays,
		fldHasBallLoad,
		fldRegion,
		fldHasLocationEntity, 
		fldHasLocationText,
		fldPriority,
		fldHasSurface,
		fldDefaultLocationEntity,
		fldDefaultActualAsPlanned, // also cloned into person/group program weeks/sessions
		/// <summary>The field which specifies whether attributes are relevent for this type - editable on Session/PersonSession and related ValidationDto</summary>
		fldHasActualRPE2, // editable on Session/PersonSession and related ValidationDto
		/// <summary>
		/// The inline notes state which of these flags are editable; the shown enum does not
		/// enforce that.
		/// </summary>
		fldHasIsNotComplete, // not editable on Session/PersonSession and related ValidationDto - driven off HasIsComplete field
		fldHasIsComplete, // editable on Session/PersonSession and related ValidationDto
		fldDefaultIsComplete, // also cloned into person session/group weeks/sessions

		/// <summary>
		/// Fields appended after the flag block keep every earlier index unchanged.
		/// </summary>
		fldAddDefaultDescriptionColumn,

		fldIsCompleteRequiredIfExerciseIsComplete,
		fldActualRPERequiredIfExerciseIsComplete,
		fldActualTimeMinutesRequiredIfExerciseIsComplete,
		fldIsPredictedRPERequired,
		
		fldPromptForPredictedRPEOnSCSessionAssignment,
		
		/// <summary>
		/// Count follows fldPromptForPredictedRPEOnSCSessionAssignment and equals the number of
		/// fields listed.
		/// </summary>
		Count
	};
}
