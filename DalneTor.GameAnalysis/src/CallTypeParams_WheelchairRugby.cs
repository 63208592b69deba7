/*
 * Holds the parameter defaults shared by Wheelchair Rugby call-types. Being abstract, it is used
 * through subclasses that call this method and then override single values.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// An abstract subclass of CallTypeParamsBase holding the data common 
    /// to the Wheelchair Rugby call-types
    /// </summary>
    public abstract class CallTypeParams_WheelchairRugby : CallTypeParamsBase
    {
        public override void InitCallTypeParams( CallTypeParams @params )
        {
            // Runs the CallTypeParamsBase initialisation first, so the values set here take
            // precedence over the general defaults.
            base.InitCallTypeParams( @params );

            @params.ZoneCount                                       = 84;
            @params.MaxTrxMinuteIntervalPtr                         = 9;
            // The hard limit of 60 minutes sits above the working limit of 40, so the working
            // limit stays within it.
            @params.HardMaxMinsPerPeriod                            = 60;
            @params.MaxMinsPerPeriod                                = 40;
            @params.PeriodsPerSwapEnds                              = 2;
            @params.ClampPlayingSecsInPeriod                        = true;
            @params.MaxRunOnPlayersInTeam                           = 15;
            @params.SupportsPlayerPosition2                         = false;
            @params.SupportsPlayerPositionChangedDuringCoding       = true;
            @params.SupportsSeriesGender                            = true;
            @params.SupportsClubGender                              = true;
            @params.SupportsPlayerGender                            = true;
            // Period starts and ends are recorded under these two stat-type codes.
            @params.StartPeriodStatType                             = "SHLF";
            @params.EndPeriodStatType                               = "EHLF";
        }
    }
}
