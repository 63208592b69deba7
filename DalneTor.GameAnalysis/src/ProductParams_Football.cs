
/*
 * Football product settings: names plus football wording, with "Shirt" for jumpers, "Substitute"
 * and "Substitutes" for interchanges and "Pitch" for the ground, and zero shirt numbers allowed.
 * Other values keep the base defaults.
 */
namespace DalneTor.GameAnalysis
{
	#region ProductParams_Football

	public sealed class ProductParams_Football : ProductParamsBase
	{        
		#region ProductParams_Football Overrides
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);

			@params.DisplayName = "The Football Analyst";
			@params.DisplayShortName = "Football";
			@params.ShortName = "Football";
			@params.JumperLiteralUL = "Shirt";
            @params.AllowZeroJumperNumber = true;

			@params.InterchangeLiteralUL = "Substitute";
			@params.InterchangePluralLiteralUL = "Substitutes";
			@params.GroundLiteralUL = "Pitch";
        }
        #endregion
	}

	#endregion

}
