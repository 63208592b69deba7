/*
 * Numbers the 27 alert template fields from 0 to 26, with Count at 27. It has no person, role
 * membership, template id, high importance or auto-assigned fields, so members named as in
 * AlertFieldIndex carry different numbers here and the two enums do not interchange.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AlertTemplateFieldIndex
	{
		fldAlertTemplate = 0,
		fldDescription = 1,
		fldUseEmail1 = 2,
		fldUseEmail2 = 3,
		fldLayout = 4,
		fldEncodedExpression = 5,
		fldExpressionFieldList = 6,
		fldFieldWatchList = 7,
		fldGroupShortList = 8,
		fldSendOnAdd = 9,
		fldSendOnUpdate = 10,
		fldReportLayout = 11,
		fldCreatedBy = 12,
		fldDateCreatedUtc = 13,
		fldUpdatedBy = 14,
		fldDateUpdatedUtc = 15,
		fldMeOnly = 16,
		fldEnabled = 17,
		fldIncludeReportInEmailBody = 18,
		fldIncludeReportAsAttachment = 19,
		fldIncludeOtherData = 20,
		fldReportGroupIds = 21,
		fldIncludeOtherRows = 22,
		fldSendOnlyIfReportHasResults = 23,
		fldSubject = 24,
		fldUsePushNotifications = 25,
		fldPushNotificationBody = 26,
		Count = 27
	}
}
