/*
 * Numbers the seven fields of an alert template auto-assignment record; Count is 7.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AlertTemplateAutoAssignmentFieldIndex
	{
		fldAlertTemplate = 0,
		fldRegion = 1,
		fldRole = 2,
		fldCreatedBy = 3,
		fldDateCreatedUtc = 4,
		fldUpdatedBy = 5,
		fldDateUpdatedUtc = 6,
		Count = 7
	}
}
