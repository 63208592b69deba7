/*
 * Numbers the ten assessment fields 0 to 9, with Count at 10, one past fldDateModifiedUTC.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentFieldIndex
	{
		fldTest = 0,
		fldTestTemplate = 1,
		fldAthlete = 2,
		fldBatch = 3,
		fldTestDate = 4,
		fldCreator = 5,
		fldModifiedBy = 6,
		fldDateCreated = 7,
		fldIsDraft = 8,
		fldDateModifiedUTC = 9,
		Count = 10
	}
}
