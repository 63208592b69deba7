/*
 * Hockey settings for the subclasses: forty zones, trx interval pointer capped at 9, 45-minute
 * periods under a hard 60-minute cap, clamped playing seconds, and no tackles, possessions or
 * interchange menu.
 */
namespace DalneTor.GameAnalysis
{
	public abstract class CallTypeParams_Hockey : CallTypeParamsBase
	{
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.ZoneCount = 40;
			@params.MaxTrxMinuteIntervalPtr = 9;
			@params.HardMaxMinsPerPeriod = 60;
			@params.MaxMinsPerPeriod = 45;
			@params.ClampPlayingSecsInPeriod = true;
			@params.ShowInterchangeMenuInCapture = false;
			@params.UsesTackles = false;
			@params.UsesPossessions = false;
			@params.SupportsGAPersonAnalystRole = true;
		}
	}
}
