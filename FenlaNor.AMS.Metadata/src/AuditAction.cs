/*
 * Audit action codes with gaps between ranges, such as 8, 9 and 11 to 19, so code must not treat
 * them as consecutive or as array positions. AllCombined, at -1, sits below every real action, and
 * Unknown stays at 28.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum AuditAction
	{
		AllCombined = -1,
		Add = 1,
		Edit = 2,
		View = 3,
		AddFromOfflineSilverlight = 4,
		Merge = 5,
		Delete = 6,
		Import = 7,
		Search = 10,
		Open = 20,
		Accept = 21,
		Decline = 22,
		Unknown = 28,
		UploadStarted = 30,
		UploadCompleted = 31,
		UploadCompletedPartialSuccess = 32,
		LocationChanged = 33,
		DownloadFile = 40,
		EncodingStarted = 50,
		EncodingCompleted = 51,
		EncodingFailed = 52,
		UploadMatch = 60,
		ImportMatch = 61,
		Run = 70,
		FirstTime = 100,
		LongTimeSincePrevious = 101,
		Email = 110,
		AddFromOfflineIOS = 111,
		RedirectToAMSWebsite = 112,
		EditFromOfflineIOS = 113,
		AddFromOfflineAndroid = 114,
		EditFromOfflineAndroid = 115,
		AddFromOfflineWindows = 116,
		EditFromOfflineWindows = 117,
		Select = 118

	}
}
