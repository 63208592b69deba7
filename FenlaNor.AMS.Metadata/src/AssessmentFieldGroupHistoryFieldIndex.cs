/*
 * The group link fields shifted up one behind a history id; Count 4.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentFieldGroupHistoryFieldIndex
	{
		fldAssessmentHistoryId = 0,
		fldAssessment = 1,
		fldId = 2,
		fldGroup = 3,
		Count = 4
	}
}
