/*
 * Configures the FPRL call type on top of its RLeague parent. After the parent's
 * InitCallTypeParams runs, it switches on the game clock, pools, media, history, GPS and other
 * feature flags. It also adds one match extra field, sets the continuity masks and installs a
 * single external link definition, whose index comes from the first enum.
 */
using System;

namespace DalneTor.GameAnalysis
{
	public class CallTypeParams_FPRL : CallTypeParams_RLeague
	{
		public enum KnownExternalIdIndex_FPRL
		{
			StatsLlcId = 0,
			VideoFileNameTemplate = 1
		}

		public enum KnownGaPersonId_FPRL
		{
			StatsPerform = 4352094,
			WelmenixStats = 4352095
		}

		/// <summary>
		/// These constants hold the same values assigned to the mask properties in
		/// InitCallTypeParams below; the property assignments are what a CallTypeParams instance
		/// holds.
		/// </summary>
		public const int MaskContinuityUsesEarliestStart = 0;
		public const int MaskContinuityUsesEarliestEnd = 1;
		public const int MaskContinuityMustBeInitiated = 1;
		public const int MaskContinuityMustBeTerminated = 1;

		public override void InitCallTypeParams(CallTypeParams @params)
		{
			// Runs first so that every assignment below overrides whatever the parent set.
			base.InitCallTypeParams(@params);
			@params.UseGameClock = true;
			@params.UsesPools = true;
			@params.TraceCallerDelaySecs = 1;
			@params.SupportsDumpLevels = true;
			@params.ReportsMatchCountsAsIntegers = true;
			@params.SupportsStatsHistSpecific = true;
			@params.SupportsMedia = true;
			@params.SupportsLegacyDatabaseTypes = true;
			@params.ShowMatchAttendance = true;
			@params.ShowMatchCoverage = true;
			@params.ShowMatchMultiHeaderCount = true;
			@params.SupportsHistory = true;
			@params.SupportsDCHistory = true;
			@params.UsesMatchTOD = true;
			@params.AtLeastOneModeBroadcasts = true;
			@params.SupportsDistanceOut = false;
			@params.SupportsMatchView = true;
			@params.SupportsGps = true;
			@params.SupportsSideline = true;
			@params.SupportsRefCode = true;
			@params.SupportsRepHistory = true;
			@params.MatchExtraLiterals = new[] { "Hash Tag" };
			@params.MatchExtraTypes = new[] { "String" };
			@params.MaskContinuityUsesEarliestStart = 0;
			@params.MaskContinuityUsesEarliestEnd = 1;
			@params.MaskContinuityMustBeInitiated = 1;
			@params.MaskContinuityMustBeTerminated = 1;
			@params.SupportsGAPersonAnalystRole = true;
			// One Int64 link at index 0 covering nine scopes; index 1, or any scope outside this
			// list, makes TryGetExternalLinkDef return false.
			@params.ExternalLinkDefs = new[]
			{
				new ExternalLinkDef(ExternalLinkDataType.Int64, new[] { ExternalLinkScope.Season, ExternalLinkScope.Series, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, (int)KnownExternalIdIndex_FPRL.StatsLlcId, "Stats LLC Id")
			};
		}
	}
}
