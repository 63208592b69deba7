/*
 * Numbers fourteen assessment history fields: a history id first, then the assessment's ten
 * fields, then last-updated time, last-updated-by and auto-save flag, so Count is 14.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AssessmentHistoryFieldIndex
	{
		fldAssessmentHistoryId = 0,
		fldAssessmentId = 1,
		fldAssessmentLayoutId = 2,
		fldAthleteId = 3,
		fldBatchId = 4,
		fldTestDate = 5,
		fldCreatorId = 6,
		fldModifiedById = 7,
		fldDateCreated = 8,
		fldIsDraft = 9,
		fldDateModifiedUtc = 10,
		fldDateLastUpdatedUtc = 11,
		fldLastUpdatedById = 12,
		fldIsAutoSave = 13,
		Count = 14
	}
}
