/*
 * Configures the FPRC call type on the Rules family defaults, switching on game clock, distances,
 * compressed playlists and possession and activity-cycle boundaries, with continuity masks 6, 7, 7
 * and 1.
 */
namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for FPRC
	/// </summary>
	public class CallTypeParams_FPRC : CallTypeParams_Rules
	{
		#region methods declared virtual, to test the Analyst product configurability
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.MaskContinuityUsesEarliestStart = 6;
			@params.MaskContinuityUsesEarliestEnd = 7;
			@params.MaskContinuityMustBeInitiated = 7;
			@params.MaskContinuityMustBeTerminated = 1;
			@params.SupportsCompressedPlaylist = true;
			@params.UseGameClock = true; // USA have game clock
			@params.UsesDistances = true;
			@params.SupportsPossessionStartEnd = true;
			@params.SupportsActivityCycleStartEnd = true;
		}
		#endregion
	}

}
