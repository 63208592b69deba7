/*
 * Names the Rules product, switches its period vocabulary to quarters with the single character Q,
 * and calls officials umpires. Official indexes go up to 2, both overall and during capture.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete class holding product params for Rules.
    /// Defines the concrete Rules products.
    /// </summary>
    public sealed class ProductParams_Rules : ProductParamsBase
    {
        public override void InitProductParams(ProductParams @params)
        {
            // Called first so that the values below replace the base defaults.
            base.InitProductParams(@params);

            @params.DisplayName = "The Rules Analyst";
            @params.DisplayShortName = "Rules";
            @params.ShortName = "Rules";
            @params.MaxOfficialIndex = 2;
            @params.MaxOfficialIndexInCapture = 2;
            @params.PeriodChar = 'Q';
            @params.PeriodStringUL = "Quarter";
            @params.PeriodStringPluralUL = "Quarters";
            @params.PeriodStringShortUL = "Qtr";
            @params.AllPeriodsStringUL = "All Quarters";
            @params.OfficialLiteralUL = "Umpire";
            @params.OfficialLiteralPluralUL = "Umpires";
        }
    }
}
