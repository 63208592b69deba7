/*
 * Maps the 26 columns of an official record, 0 to 25, with the update stamp and licence number
 * last at 24 and 25.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum OfficialFieldIndex {
		fldOfficial = 0,
		fldInitials = 1,
		fldSurname = 2,
		fldOtherNames = 3,
		fldNameFormat = 4,
		fldMaxHeartRateBpm = 5,
		fldMaxSprintSpeedCps = 6,
		fldActiveFlag = 7,
		fldOfficialNumber = 8,
		fldCountry = 9,
		/// <summary>
		/// The two level-mask columns sit at 10 and 11; OfficialLevel gives the single-bit values
		/// 1, 2, 4 and 8.
		/// </summary>
		fldIsOfficialByLevelMask = 10,
		fldIsActiveByLevelMask = 11,
		/// <summary>
		/// There are twelve external id slots, 12 to 23, so suffix n sits at 12 + n.
		/// </summary>
		fldExternalIds0 = 12,
		fldExternalIds1 = 13,
		fldExternalIds2 = 14,
		fldExternalIds3 = 15,
		fldExternalIds4 = 16,
		fldExternalIds5 = 17,
		fldExternalIds6 = 18,
		fldExternalIds7 = 19,
		fldExternalIds8 = 20,
		fldExternalIds9 = 21,
		fldExternalIds10 = 22,
		fldExternalIds11 = 23,
		fldUpdateDateTimeUtc = 24,
		fldUpdateLicenceNumber = 25,
		Count = 26
	}
}
