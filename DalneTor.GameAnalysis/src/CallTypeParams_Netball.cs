/*
 * Netball settings: five zones, four periods with both the normal and current maximum raised to 4,
 * 20-minute period limits, possessions but no tackles, and no player numbers, ball trace or
 * distances.
 */
namespace DalneTor.GameAnalysis
{
	public abstract class CallTypeParams_Netball : CallTypeParamsBase
	{
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.ZoneCount = 5;
			@params.SupportsPlayerNumber = false;
			@params.MaxPeriodId = 4;
			@params.NormalMaxPeriodId = 4;
			@params.MaxTrxMinuteIntervalPtr = 5;
			@params.HardMaxMinsPerPeriod = 20;
			@params.MaxMinsPerPeriod = 20;
			@params.SupportsMatchView = true;
			@params.SupportsBallTrace = false;
			@params.UsesTackles = false;
			@params.UsesPossessions = true;
			@params.UsesDistances = false;
			@params.SupportsGAPersonAnalystRole = true;
		}
	}
}
