/*
 * Names the rugby league product and sets its vocabulary, calling possessions sets and tackles
 * tackles, with official indexes up to 4 and up to 1 during capture, all labelled referee.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete class holding product params for RLeague.
    /// Defines each concrete RLeague product.
    /// </summary>
    public sealed class ProductParams_RLeague : ProductParamsBase
    {
        public override void InitProductParams(ProductParams @params)
        {
            base.InitProductParams(@params);

            @params.DisplayName = "The League Analyst";
            @params.DisplayShortName = "League";
            @params.ShortName = "RLeague";
            @params.StatsHistSpecificTotalsMustAddUp = false;
            @params.MaxOfficialIndex = 4;
            @params.MaxOfficialIndexInCapture = 1;
            // Five entries cover indexes 0 to 4, matching MaxOfficialIndex.
            @params.OfficialPositionNames =
            [
                "Referee",
                "Referee",
                "Referee",
                "Referee",
                "Referee",
            ];
            @params.TackleLiteralUL = "Tackle";
            @params.TackleLiteralPluralUL = "Tackles";
            @params.PossessionLiteralUL = "Set";
            @params.PossessionLiteralPluralUL = "Sets";
        }
    }
}
