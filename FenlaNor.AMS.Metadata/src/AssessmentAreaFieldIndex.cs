/*
 * Numbers the five assessment area fields 0 to 4; Count is 5.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentAreaFieldIndex
	{
		fldArea = 0,
		fldName = 1,
		fldSortOrder = 2,
		fldIsActive = 3,
		fldSuperArea = 4,
		Count = 5
	}
}
