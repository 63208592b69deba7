/*
 * Numbers five fields holding a value as string, integer or float; Count 5.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentFieldFieldIndex
	{
		fldTest = 0,
		fldId = 1,
		fldStringValue = 2,
		fldIntegerValue = 3,
		fldFloatValue = 4,
		Count = 5
	}
}
