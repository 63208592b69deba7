namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Base class defining call type params for Rules products.
    /// </summary>
    public abstract class CallTypeParams_Rules : CallTypeParamsBase
    {
        /// <summary>
        /// Rules football defaults: quarters, 3 zones, 45-minute periods, and tackles and
        /// possessions turned off.
        /// </summary>
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
            @params.ZoneCount = 3;
            // Normal play ends at period 4. Ids 5 and 6 are left for extra time.
            @params.MaxPeriodId = 6; // (the data agent limit) NOT call types limit; up to 3 periods of extra time to cope with multi-match tournaments when supporting self-service mode
            @params.NormalMaxPeriodId = 4;
            @params.HardMaxPeriodId = 6;
            @params.MaxTrxMinuteIntervalPtr = 9;
            @params.HardMaxMinsPerPeriod = 45;
            @params.MaxMinsPerPeriod = 45;
            @params.TimeStampExportFileNameDefault = false; // ignored by GVS, like IOC
            // Tackles and possessions are off, but MaxTacklePtr is still set below for code that
            // reads it.
            @params.UsesTackles = false; // reserved for future enhancement, as in Rugby
            @params.UsesPossessions = false; // reserved for future enhancement, as in Rugby
            @params.MaxTacklePtr = 19;
            @params.SupportsGAPersonAnalystRole = true;
        }
    }
}
