/*
 * Maps the 48 columns of a stat type record, 0 to 47. Requirement columns come first, then
 * qualifiers, timing, display colours, and the columns that share names with the StatType enums.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatTypeFieldIndex {
		fldStatType = 0,
		fldDescription = 1,
		fldRequiresPlayer = 2,
		fldAllowsUnknownPlayer = 3,
		fldRequiresTeam = 4,
		fldRequiresOfficial = 5,
		fldRequiresOpposition = 6,
		fldRequiresOppositionPlayer = 7,
		/// <summary>
		/// Qualifiers start at suffix 2: fldQualifier2 to 9 sit at 8 to 15, so suffix n is at 6 +
		/// n.
		/// </summary>
		fldQualifier2 = 8,
		fldQualifier3 = 9,
		fldQualifier4 = 10,
		fldQualifier5 = 11,
		fldQualifier6 = 12,
		fldQualifier7 = 13,
		fldQualifier8 = 14,
		fldQualifier9 = 15,
		fldPoints = 16,
		fldRequiresDistance = 17,
		fldRequiresFreeReason = 18,
		fldRequiresTackle = 19,
		fldRequiresPositionCode = 20,
		fldRequiresZone = 21,
		fldRequiresElapsedMillisecs = 22,
		fldContinuityStartMask = 23,
		fldContinuityEndMask = 24,
		/// <summary>
		/// Lead-in and lead-out form a pair at 25 and 26, with their millisecond versions at 27 and
		/// 28.
		/// </summary>
		fldLeadIn = 25,
		fldLeadOut = 26,
		fldLeadInMillisecs = 27,
		fldLeadOutMillisecs = 28,
		fldVisible = 29,
		fldActiveFlag = 30,
		fldSortOrder = 31,
		fldSummaryLevel = 32,
		fldIsAntiStat = 33,
		fldRankingValue = 34,
		fldExternalId0 = 35,
		fldExternalId1 = 36,
		fldCallLevel = 37,
		fldCallNumber = 38,
		/// <summary>
		/// There are four colour columns, 39 to 42: playlist fore and back, then timeline fore and
		/// back.
		/// </summary>
		fldPlaylistForeColorArgb = 39,
		fldPlaylistBackColorArgb = 40,
		fldTimelineForeColorArgb = 41,
		fldTimelineBackColorArgb = 42,
		/// <summary>
		/// The columns at 43, 44, 46 and 47 share names with StatTypePossessionAction,
		/// StatTypeElapsedTimeAction, StatTypeAntiTypeId and StatTypeAcquisitionTypeId.
		/// </summary>
		fldPossessionAction = 43,
		fldElapsedTimeAction = 44,
		fldRestrictToLicenceeNames = 45,
		fldAntiStatType = 46,
		fldAcquisitionType = 47,
		Count = 48
	}
}
