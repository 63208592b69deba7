/*
 * Configures SDF on the Rugby defaults with game clock, distances, club codes, pools, media,
 * history and exports, plus eleven-bit continuity masks written as binary literals.
 */
namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for SDF
	/// </summary>
	public class CallTypeParams_SDF : CallTypeParams_Rugby
	{
		#region methods declared virtual, to test the Analyst product configurability
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.UseGameClock = true;

			// db ref masks
			@params.MaskContinuityUsesEarliestStart = 0b11111111110;
			@params.MaskContinuityUsesEarliestEnd = 0b11111111111;
			@params.MaskContinuityMustBeInitiated = 0b11111111111;
			@params.MaskContinuityMustBeTerminated = 0b10000000001;

			@params.UsesDistances = true;
			// Restates the Rugby default of 60.
			@params.HardMaxMinsPerPeriod = 60;
			@params.UsesClubCode = true;
			@params.UsesPools = true;
			@params.TimeStampExportFileNameDefault = false; // ignored by GVS, like IOC

			@params.ReportsMatchCountsAsIntegers = true;
			@params.TraceIndependentOfCoding = false;
			@params.SupportsMedia = true;
			@params.SupportsLegacyDatabaseTypes = true;
			@params.ShowMatchAttendance = true;
			@params.ShowMatchCoverage = true;
			@params.ShowMatchMultiHeaderCount = true;
			@params.SupportsHistory = true;
			@params.SupportsDCHistory = true;
			@params.AtLeastOneModeBroadcasts = true;
			@params.AtLeastOneModeExports = true;

			@params.MaxTacklePtr = 20;
		}
		#endregion
	}
}
