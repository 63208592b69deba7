/*
 * Sets the rugby family defaults that IPA, IREF, SDF, SELVATEC7 and other rugby products build on:
 * 84 zones, 40-minute periods with a hard cap of 60, 15 run-on players, gender fields, every
 * download kind and the analyst role.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Base class defining call type params for Rugby products.
    /// </summary>
    public abstract class CallTypeParams_Rugby : CallTypeParamsBase
    {
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            // Derived products call this before their own assignments, so values set here are only
            // defaults; SELVATEC7, for example, lowers the 15 run-on players to 7.
            base.InitCallTypeParams(@params);
            @params.ZoneCount = 84;
            @params.MaxTrxMinuteIntervalPtr = 9;
            @params.HardMaxMinsPerPeriod = 60;
            @params.MaxMinsPerPeriod = 40;
            @params.ClampPlayingSecsInPeriod = true;
            @params.MaxRunOnPlayersInTeam = 15;
            @params.SupportsSeriesGender = true;
            @params.SupportsPlayerGender = true;
            @params.SupportsClubGender = true;
            @params.SupportsDownloadCompetitions = true;
            @params.SupportsDownloadCountries = true;
            @params.SupportsDownloadClubs = true;
            @params.SupportsDownloadOfficials = true;
            @params.SupportsDownloadPlayers = true;
            @params.SupportsDownloadVenues = true;

            @params.SupportsGAPersonAnalystRole = true;
        }
    }
}
