/*
 * Zero-based positions of an injury code's fields, running from fldInjuryCode at 0 to fldSortOrder
 * at 12, so Count is 13.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum InjuryCodeFieldIndex
	{
		fldInjuryCode,
		fldName,
		fldAbbreviation,
		fldCategory1,
		fldCategory2,
		fldCategory3,
		fldIsMusculoSkeletal,
		fldIsMedicalPhysio,
		fldIsPsychological,
		fldMedicalAlertlevel,
		fldIsFavourite,
		fldIsActive,
		fldSortOrder,
		Count
	}
}
