
/*
 * Concrete football call type built on CallTypeParams_Football. After the football defaults, it
 * turns on the game clock, club codes, possession and activity-cycle start/end, media, history,
 * match display counts, pools and legacy database types, and stops timestamping export file names
 * by default.
 */
namespace DalneTor.GameAnalysis
{
	#region CallTypeParams_SDSF

	public class CallTypeParams_SDSF : CallTypeParams_Football
	{

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);

			@params.UseGameClock = true;
			@params.UsesClubCode = true;
			@params.SupportsPossessionStartEnd = true;
			@params.SupportsActivityCycleStartEnd = true;
			@params.TimeStampExportFileNameDefault = false;
			@params.SupportsMedia = true;

			@params.SupportsLegacyDatabaseTypes = true;

			@params.ShowMatchAttendance = true;
			@params.ShowMatchCoverage = true;
			@params.ShowMatchMultiHeaderCount = true;
			@params.SupportsHistory = true;

			@params.AtLeastOneModeBroadcasts = true;
			@params.AtLeastOneModeExports = true;
            @params.UsesPools = true;
        }
	}

	#endregion

}
