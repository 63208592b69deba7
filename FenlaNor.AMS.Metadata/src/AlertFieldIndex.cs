/*
 * Numbers every field of an alert record from 0 to 31 with no gaps, so each member's value is its
 * position. Count, 32, is not a field but the number of fields; it has to stay one past
 * fldIsAutoAssigned, and adding a field means appending it before Count and raising Count.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AlertFieldIndex
	{
		fldAlert = 0,
		fldDescription = 1,
		fldPerson = 2,
		fldUseEmail1 = 3,
		fldUseEmail2 = 4,
		fldLayout = 5,
		fldEncodedExpression = 6,
		fldExpressionFieldList = 7,
		fldFieldWatchList = 8,
		fldGroupShortList = 9,
		fldSendOnAdd = 10,
		fldSendOnUpdate = 11,
		fldReportLayout = 12,
		fldCreatedBy = 13,
		fldDateCreatedUtc = 14,
		fldUpdatedBy = 15,
		fldDateUpdatedUtc = 16,
		fldRoleMembership = 17,
		fldMeOnly = 18,
		fldEnabled = 19,
		fldIncludeReportInEmailBody = 20,
		fldIncludeReportAsAttachment = 21,
		fldIncludeOtherData = 22,
		fldAlertTemplateId = 23,
		fldReportGroupIds = 24,
		fldIncludeOtherRows = 25,
		fldHighImportance = 26,
		fldSendOnlyIfReportHasResults = 27,
		fldSubject = 28,
		fldUsePushNotifications = 29,
		fldPushNotificationBody = 30,
		fldIsAutoAssigned = 31,
		Count = 32
	}
}
