/*
 * Numbers six assessment field history fields, each value typed as string, integer or float; Count
 * 6.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentFieldHistoryFieldIndex
	{
		fldAssessmentFieldHistoryId = 0,
		fldAssessmentId = 1,
		fldAssessmentFieldId = 2,
		fldStringValue = 3,
		fldIntegerValue = 4,
		fldFloatValue = 5,
		Count = 6
	}
}
