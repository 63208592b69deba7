/*
 * Holds one call type's settings as a flat set of flags, counts and stat-type codes, plus the hook
 * that fills them and a lookup over the external link definitions. A CallTypeParams starts with
 * the defaults written on its properties. InitCallTypeParams on a CallTypeParamsBase subclass then
 * overwrites some of them. The subclasses shown call their parent's version first, so each level's
 * assignments win over the level above. Most setters are internal, but MaxPeriodId and
 * DefaultCallLevelIdForViewing stay publicly settable. CallTypeParamsHelper.TryGetExternalLinkDef
 * searches whatever ExternalLinkDefs list a subclass installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneTor.GameAnalysis
{
	public sealed class CallTypeParams
	{
		/// <summary>
		/// Shared zero-length array used as the default for several string-array settings; with no
		/// elements there is nothing in it to overwrite, so one instance serves every
		/// CallTypeParams.
		/// </summary>
		private static readonly string[] _emptyStringArray = new string[0];

		/// <summary>
		/// Only CallType is set here; every other property keeps its initializer default until an
		/// InitCallTypeParams override assigns it.
		/// </summary>
		public CallTypeParams(string callType)
		{
			CallType = callType;
		}

		public string CallType { get; }
		public string EventOutcomeTackleStartCode { get; internal set; } = "";
		public string OutcomeParametersInheritedFromSourceEvents { get; internal set; } = "";
		public bool UsesPositions { get; internal set; } = true;
		public bool UsesCompetitionTables { get; internal set; } = true;
		public bool TimeStampExportFileNameDefault { get; internal set; } = true;
		public bool TraceIndependentOfCoding { get; internal set; } = true;
		public bool SupportsReferenceMatchEditing { get; internal set; } = true;
		public bool SupportsCoachBiographicalDetails { get; internal set; } = true;
		public bool SupportsBallTrace { get; internal set; } = true;
		public bool SupportsPlayerNumber { get; internal set; } = true;
		public bool SupportsPlayerPosition { get; internal set; } = true;
		public bool SupportsPlayerPosition2 { get; internal set; } = true;
		public bool SupportsPlayerPositionChangedDuringCoding { get; internal set; } = true;
		public bool SupportsPlayerCaptain { get; internal set; } = true;
		public bool ShowInterchangeMenuInCapture { get; internal set; } = true;
		public bool SupportsOfficialNumber { get; internal set; } = true;
		public bool SupportsFreeReason { get; internal set; } = true;
		/// <summary>
		/// The hex literal exceeds int.MaxValue, so unchecked reinterprets its 32 bits as a
		/// negative int instead of failing to compile; the bit pattern is what an ARGB value
		/// carries.
		/// </summary>
		public int BallColorArgb { get; internal set; } = unchecked((int)0xFFFF0000);
		public bool RequiresMergeTraceDigital { get; internal set; } = true;
		public int MaxRunOnPlayersInTeam { get; internal set; } = -1;
		public bool SupportsTraceShowDotsEverySecond { get; internal set; } = true;
		public bool SupportsTraceShowStraightLines { get; internal set; } = true;
		/// <summary>
		/// The subclasses shown fill MatchExtraLiterals and MatchExtraTypes as parallel arrays, one
		/// type string per literal at the same index, e.g. "Hash Tag" paired with "String".
		/// </summary>
		public string[] MatchExtraLiterals { get; internal set; } = _emptyStringArray;
		public string[] MatchExtraTypes { get; internal set; } = _emptyStringArray;
		public string TrxTypeStartingPossession { get; internal set; } = "STPO";
		public string TrxTypeStartingUsablePossession { get; internal set; } = "STUP";
		public string TrxTypeEndingPossession { get; internal set; } = "ENPO";
		public bool UsesTackles { get; internal set; } = true;
		public bool UsesPossessions { get; internal set; } = true;
		public bool SupportsPossessionTime { get; internal set; } = true;
		public bool UsesZones { get; internal set; } = true;
		public int MaxTacklePtr { get; internal set; } = 20;
		public int ZoneCount { get; internal set; } = 1;
		/// <summary>
		/// Unlike most settings here this has a public setter, so it can be changed after
		/// initialisation; NormalMaxPeriodId is a separate value and does not follow such changes.
		/// </summary>
		public int MaxPeriodId { get; set; } = 2;

		public int NormalMaxPeriodId { get; internal set; } = 2;
		public int HardMaxMinsPerPeriod { get; internal set; } = 60;
		public int MaxMinsPerPeriod { get; internal set; } = 60;
		public int HardMaxPeriodId { get; internal set; } = 4;
		public int PeriodsPerSwapEnds { get; internal set; } = 1;
		public int MaxTrxMinuteIntervalPtr { get; internal set; } = 12;
		public string TrxMinuteIntervalName { get; internal set; } = "Five";
		public int MinsInTrxMinuteInterval { get; internal set; } = 5;
		/// <summary>
		/// Stored separately rather than derived from MinsInTrxMinuteInterval: the defaults agree
		/// (5 minutes, 5 * 60 = 300 seconds), but assigning one does not update the other.
		/// </summary>
		public int SecsInTrxMinuteInterval { get; internal set; } = 5 * 60;
		/// <summary>
		/// Property initializers run per instance, so each CallTypeParams gets its own six-element
		/// array, all false until set.
		/// </summary>
		public bool[] UsesScoreParts { get; internal set; } = new bool[6];
		public string ThisTackleLiteral { get; internal set; } = "This Phase";
		/// <summary>
		/// Publicly settable like MaxPeriodId, starting at CallLevel.Full.
		/// </summary>
		public CallLevel DefaultCallLevelIdForViewing { get; set; } = CallLevel.Full;
		public string[] TrxTypesStartingAdvantage { get; internal set; } = _emptyStringArray;
		public string[] TrxTypesEndingAdvantage { get; internal set; } = _emptyStringArray;
		/// <summary>
		/// Defaults to an empty array exposed as IList; arrays are fixed-size, so Add on this
		/// default throws NotSupportedException, and subclasses replace the whole list, as FPRL
		/// does.
		/// </summary>
		public IList<ExternalLinkDef> ExternalLinkDefs { get; internal set; } = new ExternalLinkDef[0];
		public int KnownExternalLinkIndex_OptaLegacyId { get; internal set; } = -1;
		public int KnownExternalLinkIndex_OptaUuid { get; internal set; } = -1;
		public bool AllowImportToAutoCreateAll_Opta { get; internal set; } = true;
		public bool AllowImportToAutoCreatePlayers_Opta { get; internal set; } = true;
		public string InterchangeOnStatType { get; internal set; } = "INON";
		public string YellowCardOnStatType { get; internal set; } = "YCON";
		public string InterchangeOffStatType { get; internal set; } = "INOF";
		public string YellowCardOffStatType { get; internal set; } = "YCOF";
		public string RedCardOffStatType { get; internal set; } = "REDC";
		/// <summary>
		/// These arrays repeat the default codes of the single-code properties above as separate
		/// literals, so overriding, say, InterchangeOffStatType leaves OffFieldStatTypes unchanged
		/// unless the array is set too.
		/// </summary>
		public string[] OffFieldStatTypes { get; internal set; } = new[] { "INOF", "YCOF", "REDC" };
		public string[] OntoFieldStatTypes { get; internal set; } = new[] { "INON", "YCON" };
		public string EndGameStatType { get; internal set; } = "EGAM";
		public string StartGameStatType { get; internal set; } = "SGAM";
		public string StartPeriodStatType { get; internal set; } = "SPER";
		public string EndPeriodStatType { get; internal set; } = "EPER";
		public string StartActivityCycleStatType { get; internal set; } = "STCY";
		public string SuspendActivityCycleStatType { get; internal set; } = "SPCY";
		public string ResumeActivityCycleStatType { get; internal set; } = "RSCY";
		public string EndActivityCycleStatType { get; internal set; } = "ENCY";
		public string StartClockStatType { get; internal set; } = "CLKS";
		public string EndClockStatType { get; internal set; } = "CLKE";
		public string[] VideoFilenameSuffixes { get; internal set; } = new[] { "", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };
		public int InterchangeTypeLongNumber { get; internal set; } = 2;

		/// <summary>
		/// Settings from here down have no initializer, so they start false or 0 and only become
		/// true or non-zero where a subclass sets them.
		/// </summary>
		public bool SupportsEventOutcomes { get; internal set; }
		public bool UsesPools { get; internal set; }
		public int TraceCallerDelaySecs { get; internal set; }
		public bool SupportsDumpLevels { get; internal set; }
		public bool ReportsMatchCountsAsIntegers { get; internal set; }
		public bool SupportsStatsHistSpecific { get; internal set; }
		public bool ClampPlayingSecsInPeriod { get; internal set; }
		public bool UsesNaturalHand { get; internal set; }
		public bool SupportsMedia { get; internal set; }
		public bool SupportsMatchView { get; internal set; }
		public bool SupportsLegacyDatabaseTypes { get; internal set; }
		public bool SupportsJuniorClub { get; internal set; }
		public bool SupportsRepHistory { get; internal set; }
		public bool ShowMatchAttendance { get; internal set; }
		public bool ShowMatchCoverage { get; internal set; }
		public bool ShowMatchMultiHeaderCount { get; internal set; }
		public bool SupportsHistory { get; internal set; }
		public bool SupportsDCHistory { get; internal set; }
		public bool SupportsScoreOnTrx { get; internal set; }
		public bool UsesMatchTOD { get; internal set; }
		public bool SupportsTraceShowByPossession { get; internal set; }
		public bool SupportsTraceShowByTackle { get; internal set; }
		public bool SupportsTraceShowByShot { get; internal set; }
		public bool AtLeastOneModeBroadcasts { get; internal set; }
		public bool AtLeastOneModeExports { get; internal set; }
		public bool SupportsSeriesGender { get; internal set; }
		public bool SupportsClubGender { get; internal set; }
		public bool SupportsPlayerGender { get; internal set; }
		public bool SupportsDistanceOut { get; internal set; }
		public bool SupportsImportMatchFromCsv { get; internal set; }
		public bool UsesDistances { get; internal set; }
		public bool UsesClubCode { get; internal set; }
		public bool SupportsPossessionStartEnd { get; internal set; }
		public bool SupportsActivityCycleStartEnd { get; internal set; }
		/// <summary>
		/// The four continuity masks are plain ints defaulting to 0; the FPRL and FULL call types
		/// set them to 0, 1, 1 and 1.
		/// </summary>
		public int MaskContinuityUsesEarliestStart { get; internal set; }
		public int MaskContinuityUsesEarliestEnd { get; internal set; }
		public int MaskContinuityMustBeInitiated { get; internal set; }
		public int MaskContinuityMustBeTerminated { get; internal set; }
		public bool UseGameClock { get; internal set; }
		public bool SupportsCompressedPlaylist { get; internal set; }
		public bool SupportsThisTackle { get; internal set; }
		public bool SupportsGps { get; internal set; }
		public bool SupportsRefCode { get; internal set; }
		public bool SupportsSideline { get; internal set; }
		public bool UsesAdvantageMillisecs { get; internal set; }
		public bool SupportsDownloadCompetitions { get; internal set; }
		public bool SupportsDownloadClubs { get; internal set; }
		public bool SupportsDownloadCoaches { get; internal set; }
		public bool SupportsDownloadCountries { get; internal set; }
		public bool SupportsDownloadOfficials { get; internal set; }
		public bool SupportsDownloadPlayers { get; internal set; }
		public bool SupportsDownloadVenues { get; internal set; }

		public bool SupportsGAPersonAnalystRole { get; internal set; }
		public bool SupportsGAPersonReviewerRole { get; internal set; }
		public bool SupportsGAPersonCitingCommissionerRole { get; internal set; }
		public bool SupportsGAPersonCuratorRole { get; internal set; }
	}

	/// <summary>
	/// Root of the call-type initialiser chain; its InitCallTypeParams does nothing, so a subclass
	/// that calls base first still starts from the property defaults.
	/// </summary>
	public abstract class CallTypeParamsBase
	{
		public virtual void InitCallTypeParams(CallTypeParams @params)
		{
		}
	}

	public static class CallTypeParamsHelper
	{
		/// <summary>
		/// Returns the first definition, in ExternalLinkDefs order, whose Index and DataType both
		/// match and whose Scope list contains the requested scope; with no match the out value is
		/// null and the result false. With the FPRL list, index 0, Int64, Match finds its single
		/// definition, while index 1 or another data type finds nothing.
		/// </summary>
		public static bool TryGetExternalLinkDef(CallTypeParams callTypeParams, int index, ExternalLinkDataType dataType, ExternalLinkScope scope, out ExternalLinkDef externalLinkDef)
		{
			// Where is lazy, so filtering and the scope check run together in one pass that stops
			// at the first hit; a definition with the same index and type but other scopes is
			// skipped and the search goes on.
			foreach (ExternalLinkDef def in callTypeParams.ExternalLinkDefs.Where(d => d.Index == index && d.DataType == dataType))
			{
				if (def.Scope.Contains(scope))
				{
					externalLinkDef = def;
					return true;
				}
			}

			externalLinkDef = null;
			return false;
		}
	}
}
