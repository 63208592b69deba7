/*
 * Numbers three fields linking an assessment to a group; Count is 3.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentFieldGroupFieldIndex
	{
		fldAssessment = 0,
		fldId = 1,
		fldGroup = 2,
		Count = 3
	}
}
