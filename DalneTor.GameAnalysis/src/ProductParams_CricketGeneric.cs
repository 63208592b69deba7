
/*
 * CricketGeneric product settings: the same DisplayName and wording as Cricket, but its own
 * ShortName and DisplayShortName, which ProductShortName2ProductNumber relies on to tell the two
 * apart. No official positions, video or playlist values are set, so those keep the base defaults.
 */
namespace DalneTor.GameAnalysis
{
	#region ProductParams_CricketGeneric

	public sealed class ProductParams_CricketGeneric : ProductParamsBase
	{
		#region ProductParams_CricketGeneric Overrides

        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);

			@params.DisplayName = "The Cricket Analyst";
			@params.DisplayShortName = "CricketGeneric";
			@params.ShortName = "CricketGeneric";

			@params.JumperLiteralUL = "Number";

			@params.ShowUnknownPlayerInCapture = false;
			@params.AllowZeroJumperNumber = true;

 			@params.UseInterchanges = false;
			@params.VenueUseEnds = false;

			@params.TraceLiteralUL = "Impact Analysis";
			@params.OfficialLiteralUL = "Umpire";
			@params.OfficialLiteralPluralUL = "Umpires";
		}
        #endregion
	}

	#endregion

}
