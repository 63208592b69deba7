
/*
 * Generator product settings, names only. AppParams_Generator uses the same "Generator" short
 * name, but product and app lookups search separate lists, so the two never collide.
 */
namespace DalneTor.GameAnalysis
{
	#region ProductParams_Generator

	public sealed class ProductParams_Generator : ProductParamsBase
	{
        
		#region ProductParams_Generator Overrides
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);
            
			@params.DisplayName = "The Generator";
			@params.DisplayShortName = "Generator";
			@params.ShortName = "Generator";


        }
        #endregion
	}

	#endregion

}
