/*
 * Maps the 60 columns of a player record, 0 to 59; Count 60 must rise with each added column, as
 * must every later explicit value.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PlayerFieldIndex {
		fldPlayer = 0,
		fldInitials = 1,
		fldSurname = 2,
		fldOtherNames = 3,
		fldNameFormat = 4,
		fldNameConfirmed = 5,
		fldClub = 6,
		fldClub2 = 7,
		fldClub3 = 8,
		fldActiveFlag = 9,
		fldJumperText = 10,
		/// <summary>
		/// Position code and key each have a second column, interleaved as code, code2, key, key2
		/// at 11 to 14.
		/// </summary>
		fldPositionCode = 11,
		fldPositionCode2 = 12,
		fldPositionKey = 13,
		fldPositionKey2 = 14,
		fldNaturalFoot = 15,
		fldNaturalHand = 16,
		fldCaptain = 17,
		fldViceCaptain = 18,
		fldJuniorClub = 19,
		fldDOB = 20,
		fldGender = 21,
		fldHeightCms = 22,
		fldWeightKgs = 23,
		fldMaxHeartRateBpm = 24,
		fldMaxSprintSpeedCps = 25,
		fldBirthCity = 26,
		fldBirthCountry = 27,
		fldNationality = 28,
		fldNickName = 29,
		/// <summary>
		/// Batter hand, bowler hand and bowler style are each followed one index later by a
		/// matching confirmed column, at 31, 33 and 35.
		/// </summary>
		fldBatterHand = 30,
		fldBatterHandConfirmed = 31,
		fldBowlerHand = 32,
		fldBowlerHandConfirmed = 33,
		fldBowlerStyle = 34,
		fldBowlerStyleConfirmed = 35,
		fldBowlerStyleDateStart = 36,
		fldBowlerStyle2 = 37,
		fldKeeperFlag = 38,
		fldIsBatter = 39,
		fldIsBowler = 40,
		fldManagerName = 41,
		fldManagerContact = 42,
		fldContractValue = 43,
		fldContractExpiryDate = 44,
		fldSponsorName = 45,
		/// <summary>
		/// There are twelve external id slots, 46 to 57, so suffix n sits at 46 + n.
		/// </summary>
		fldExternalIds0 = 46,
		fldExternalIds1 = 47,
		fldExternalIds2 = 48,
		fldExternalIds3 = 49,
		fldExternalIds4 = 50,
		fldExternalIds5 = 51,
		fldExternalIds6 = 52,
		fldExternalIds7 = 53,
		fldExternalIds8 = 54,
		fldExternalIds9 = 55,
		fldExternalIds10 = 56,
		fldExternalIds11 = 57,
		fldUpdateDateTimeUtc = 58,
		fldUpdateLicenceNumber = 59,
		Count = 60
	}
}
