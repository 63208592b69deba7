/*
 * Names the rugby union product and sets its literals, calling interchanges substitutes and
 * tackles phases, with official indexes up to 2 and up to 1 during capture.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete class holding product params for Rugby.
    /// Defines the concrete Rugby products.
    /// </summary>
    public sealed class ProductParams_Rugby : ProductParamsBase
    {
        public override void InitProductParams(ProductParams @params)
        {
            // The base runs first, so the names and literals below override its defaults.
            base.InitProductParams(@params);

            @params.DisplayName = "The Rugby Analyst";
            @params.DisplayShortName = "Rugby";
            @params.ShortName = "Rugby";
            @params.InterchangeLiteralUL = "Substitute";
            @params.InterchangePluralLiteralUL = "Substitutes";
            @params.MaxOfficialIndex = 2;
            @params.MaxOfficialIndexInCapture = 1;
            @params.OfficialPositionNames =
            [
                "Referee",
                "Referee",
                "Referee",
                "Referee",
                "Referee",
            ];
            @params.TackleLiteralUL = "Phase";
            @params.TackleLiteralPluralUL = "Phases";
        }
    }
}
