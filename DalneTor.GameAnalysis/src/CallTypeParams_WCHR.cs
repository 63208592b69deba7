/*
 * Sets the WCHR call-type parameters by first applying the shared Wheelchair Rugby defaults and
 * then overriding some of them.
 */
namespace DalneTor.GameAnalysis
{
    public class CallTypeParams_WCHR : CallTypeParams_WheelchairRugby
    {
        public override void InitCallTypeParams( CallTypeParams @params )
        {
            // The base call must come first. It sets MaxTrxMinuteIntervalPtr 9,
            // HardMaxMinsPerPeriod 60 and MaxMinsPerPeriod 40, which are replaced below with 6, 30
            // and 30; reversing the order would leave the base values in place.
            base.InitCallTypeParams( @params );
            
            @params.MaskContinuityUsesEarliestStart     = 6;
            @params.MaskContinuityUsesEarliestEnd       = 7;
            @params.MaskContinuityMustBeInitiated       = 7;
            @params.MaskContinuityMustBeTerminated      = 1;
            @params.UsesDistances                       = false;
            @params.SupportsActivityCycleStartEnd       = true;
            @params.SupportsPossessionStartEnd          = true;
            @params.HardMaxPeriodId                     = 6;
            @params.MaxPeriodId                         = 6;
            @params.NormalMaxPeriodId                   = 4;
            @params.MaxTrxMinuteIntervalPtr             = 6;
            @params.HardMaxMinsPerPeriod                = 30;
            @params.MaxMinsPerPeriod                    = 30;
            @params.TraceIndependentOfCoding            = false;
            @params.AtLeastOneModeBroadcasts            = false;
            @params.MaxTacklePtr                        = 19;
        }
   }
}
