
/*
 * Cricket product settings: names; cricket wording for jumpers, traces and officials; no
 * interchanges or venue ends; and video and playlist options. They are set after the base
 * defaults, so they replace them.
 */
namespace DalneTor.GameAnalysis
{
	#region ProductParams_Cricket

	public sealed class ProductParams_Cricket : ProductParamsBase
	{
		#region ProductParams_Cricket Overrides
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);

			@params.DisplayName = "The Cricket Analyst";
			@params.DisplayShortName = "Cricket";
			@params.ShortName = "Cricket";

			@params.JumperLiteralUL = "Number";

			@params.ShowUnknownPlayerInCapture = false;
			@params.AllowZeroJumperNumber = true;

 			@params.UseInterchanges = false;
			@params.VenueUseEnds = false;

			@params.TraceLiteralUL = "Impact Analysis";
			@params.OfficialLiteralUL = "Umpire";
			@params.OfficialLiteralPluralUL = "Umpires";

			// MaxOfficialIndex 5 matches the six OfficialPositionNames entries, indices 0 to 5,
			// with index 2 labelled "Unused"; change the two together.
			@params.MaxOfficialIndex = 5;
			@params.OfficialPositionNames = new [] { "Umpire", "Umpire", "Unused", "4th Umpire", "TV Umpire", "Match Referee" };

			@params.DefaultPartNOffset = 0;
			@params.SupportsPeriodOffsets = false;
			@params.SupportsPlaylistCollapse = false;
			@params.VideoFileNameCameraAngleCharBase = '2';
			@params.VideoFileNameCameraAngleMaxCount = 8;
			@params.VideoFileNameAddOnMaxCount = 26;

			@params.SupportsPlaylistWagonImpact = true;
			@params.SupportsPlaylistSpeedGraph = true;
		}
        #endregion
	}

	#endregion

}
