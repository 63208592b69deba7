
/*
 * Shared cricket call-type settings for subclasses such as CLTD. The override applies the
 * CallTypeParamsBase defaults first and then replaces them, so a subclass that calls base before
 * setting its own values wins over these. It turns off distance, tackle, possession, zone and
 * ball-trace features and sets MaxPeriodId 4 and 5 zones. It also enables gender fields, downloads
 * of reference lists and the three person roles.
 */
namespace DalneTor.GameAnalysis
{
	#region CallTypeParams_Cricket

	public abstract class CallTypeParams_Cricket : CallTypeParamsBase
	{
		#region CallTypeParams_Cricket Overrides

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);

			@params.UsesDistances = false;
			@params.MaxPeriodId = 4;

			@params.MaxTrxMinuteIntervalPtr = 3;

			@params.ZoneCount = 5;
			@params.SupportsLegacyDatabaseTypes = true;

			@params.SupportsBallTrace = false;
			@params.UsesTackles = false;
			@params.UsesPossessions = false;

			@params.UsesZones = false;
			@params.SupportsCoachBiographicalDetails = false;
			@params.SupportsClubGender = true;
			@params.SupportsPlayerGender = true;
			@params.SupportsPlayerPosition = false;
			@params.SupportsPlayerPosition2 = false;
			@params.SupportsPossessionTime = false;
			@params.SupportsSeriesGender = true;

			@params.SupportsDownloadCoaches = true;
			@params.SupportsDownloadCompetitions = true;
			@params.SupportsDownloadCountries = true;
			@params.SupportsDownloadClubs = true;
			@params.SupportsDownloadOfficials = true;
			@params.SupportsDownloadPlayers = true;
			@params.SupportsDownloadVenues = true;

			@params.SupportsGAPersonAnalystRole= true;
			@params.SupportsGAPersonReviewerRole = true;
			@params.SupportsGAPersonCuratorRole = true;
		}
        #endregion

	}

	#endregion

}
