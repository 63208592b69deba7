/*
 * Numbers three fields linking an assessment to a person; Count is 3.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentFieldPersonFieldIndex
	{
		fldAssessment = 0,
		fldId = 1,
		fldPerson = 2,
		Count = 3
	}
}
