namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for FPR. Some current or predecessor compatibility intentional.
	/// </summary>
	public class CallTypeParams_FPR : CallTypeParams_Rules
	{
		#region methods declared virtual, to test the Analyst product configurability
		/// <summary>
		/// FPR settings: rules defaults with a custom score-part selection and full media and
		/// history.
		/// </summary>
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			// Six flags, one per score part, in the same order as the tennis list. Keep the length
			// at six.
			@params.UsesScoreParts = [false, true, false, true, true, true]; // for FPR only respective defence scores, ignore attack=defence shown for KRC phases without ball
			@params.MaskContinuityUsesEarliestStart = 6;
			@params.MaskContinuityUsesEarliestEnd = 7;
			@params.MaskContinuityMustBeInitiated = 7;
			@params.MaskContinuityMustBeTerminated = 1;
			@params.SupportsCompressedPlaylist = true;
			@params.UseGameClock = true;
			@params.UsesDistances = true;
			@params.SupportsPossessionStartEnd = true;
			@params.SupportsActivityCycleStartEnd = true;
			@params.SupportsMedia = true;
			@params.ShowMatchAttendance = true;
			@params.ShowMatchCoverage = true;
			@params.ShowMatchMultiHeaderCount = true;
			@params.SupportsHistory = true;
			@params.AtLeastOneModeBroadcasts = true;
			@params.AtLeastOneModeExports = true;
		}
		#endregion
	}
}
