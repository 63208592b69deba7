namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete class holding product params for concrete SportsAnalyst products.
    /// Defines the concrete SportsAnalyst products.
    /// </summary>
    public sealed class ProductParams_SportsAnalyst : ProductParamsBase
    {
        /// <summary>
        /// General product naming. Interchanges are turned off.
        /// </summary>
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);

            @params.DisplayName = "The Sports Analyst";
            @params.DisplayShortName = "Analyst";
            @params.ShortName = "SportsAnalyst";
            @params.UseInterchanges = false;
        }
    }
}
