/*
 * Configures the FULL call type on top of its RLeague parent. It turns on clock, pools, media,
 * history, export and distance-out flags, defines five match extra fields with a type for each,
 * and sets the continuity masks.
 */
using System;

namespace DalneTor.GameAnalysis
{
	public class CallTypeParams_FULL : CallTypeParams_RLeague
	{
		public const int MaskContinuityUsesEarliestStart = 0;
		public const int MaskContinuityUsesEarliestEnd = 1;
		public const int MaskContinuityMustBeInitiated = 1;
		public const int MaskContinuityMustBeTerminated = 1;

		public override void InitCallTypeParams(CallTypeParams @params)
		{
			// Called first so each assignment below wins over the parent's value.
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
			@params.AtLeastOneModeExports = true;
			@params.SupportsDistanceOut = true;
			@params.SupportsMatchView = true;
			// Five literals paired by index with the five types below: the two team-start entries
			// are Double, and the two coder entries and the tracer entry are String.
			@params.MatchExtraLiterals = new[]
			{
				"Home Team Start",
				"Away Team Start",
				"Coder H1",
				"Coder H2",
				"Tracer"
			};
			@params.MatchExtraTypes = new[]
			{
				"Double",
				"Double",
				"String",
				"String",
				"String"
			};
			@params.MaskContinuityUsesEarliestStart = 0;
			@params.MaskContinuityUsesEarliestEnd = 1;
			@params.MaskContinuityMustBeInitiated = 1;
			@params.MaskContinuityMustBeTerminated = 1;
		}
	}
}
