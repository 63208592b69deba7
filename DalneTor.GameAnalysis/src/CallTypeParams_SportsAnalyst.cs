/*
 * Sets defaults for the SportsAnalyst family used by CallTypeParams_SHRD: three zones, four
 * periods with equal normal, maximum and hard limits, 45-minute periods, and no reference match
 * editing, coach biography or ball trace.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Base class defining call type params for SportsAnalyst products.
    /// </summary>
    public abstract class CallTypeParams_SportsAnalyst : CallTypeParamsBase
    {
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
            @params.ZoneCount = 3;
            @params.MaxPeriodId = 4;
            @params.NormalMaxPeriodId = 4;
            @params.HardMaxPeriodId = 4;
            @params.MaxTrxMinuteIntervalPtr = 9;
            @params.HardMaxMinsPerPeriod = 45;
            @params.MaxMinsPerPeriod = 45;
            @params.SupportsReferenceMatchEditing = false;
            @params.SupportsCoachBiographicalDetails = false;
            @params.SupportsBallTrace = false;
        }
    }
}
