namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete class holding product params for concrete Spp products.
    /// Defines the concrete Spp products.
    /// </summary>
    public sealed class ProductParams_Spp : ProductParamsBase
    {
        /// <summary>
        /// Sets only the names. Everything else comes from the base.
        /// </summary>
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);

            @params.DisplayName = "The Sports Performance Platform";
            @params.DisplayShortName = "SPP";
            @params.ShortName = "SPP";
        }
    }
}
