/*
 * Sets the rugby league family defaults that derived products such as CallTypeParams_OPRL build
 * on: 84 zones, up to six periods of 40 minutes, 13 run-on players, a tackle pointer limit of 6,
 * gender fields and every download kind.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Base class defining call type params for RLeague products.
    /// </summary>
    public abstract class CallTypeParams_RLeague : CallTypeParamsBase
    {
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
            @params.ZoneCount = 84;
            @params.MaxTrxMinuteIntervalPtr = 8;
            // The hard and normal minute limits are both 40 here, whereas the rugby family allows
            // a hard cap of 60 above its normal 40.
            @params.HardMaxMinsPerPeriod = 40;
            @params.MaxMinsPerPeriod = 40;
            @params.HardMaxPeriodId = 6;
            @params.SupportsSeriesGender = true;
            @params.SupportsPlayerGender = true;
            @params.SupportsClubGender = true;
            @params.TimeStampExportFileNameDefault = false;
            @params.ClampPlayingSecsInPeriod = true;
            @params.MaxRunOnPlayersInTeam = 13;
            @params.MaxTacklePtr = 6;
            @params.UsesDistances = true;
            @params.SupportsTraceShowByPossession = true;
            @params.SupportsTraceShowByTackle = true;
            @params.SupportsDownloadCompetitions = true;
            @params.SupportsDownloadCountries = true;
            @params.SupportsDownloadClubs = true;
            @params.SupportsDownloadOfficials = true;
            @params.SupportsDownloadPlayers = true;
            @params.SupportsDownloadVenues = true;
        }
    }
}
