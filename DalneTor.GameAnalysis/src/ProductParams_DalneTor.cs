
/*
 * DalneTor product settings: after the base defaults, only the three names are set, with ShortName
 * "DalneTor" used for case-insensitive lookup; every other value keeps its default.
 */
namespace DalneTor.GameAnalysis
{
	#region ProductParams_DalneTor

	public sealed class ProductParams_DalneTor : ProductParamsBase
	{
        
		#region ProductParams_DalneTor Overrides
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);
            
			@params.DisplayName = "The Sports Analyst";
			@params.DisplayShortName = "DalneTor";
			@params.ShortName = "DalneTor";

        }
        #endregion
	}

	#endregion

}
