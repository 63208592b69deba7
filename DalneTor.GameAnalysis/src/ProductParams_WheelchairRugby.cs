/*
 * Fills a ProductParams with Wheelchair Rugby names after the base defaults. Interchanges are
 * called substitutes, tackles are called phases, and the position labels are reused as
 * classification labels.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Class of static user-readonly information about the Wheelchair Rugby Analyst, used for GaaP
    /// INTERNAL TO ANALYST LIBRARY.
    /// </summary>
    public sealed class ProductParams_WheelchairRugby : ProductParamsBase
    {
        public override void InitProductParams( ProductParams @params )
        {
            // The base call must run first, or its defaults would overwrite these names.
            base.InitProductParams( @params );

            @params.DisplayName                 = "The Wheelchair Rugby Analyst";
            @params.ShortName                   = "WheelchairRugby";
            @params.InterchangeLiteralUL        = "Substitute";
            @params.InterchangePluralLiteralUL  = "Substitutes";
            //
            @params.TackleLiteralUL             = "Phase";
            @params.TackleLiteralPluralUL       = "Phases";
            //
            @params.SupportsPlayerClassification        = false;
            @params.PositionAbbreviationLiteral         = "cls";
            @params.PositionAbbreviationLiteralUL       = "Cls";
            @params.PositionLiteral                     = "classification";
            @params.PositionLiteralPlural               = "classifications";
            @params.PositionLiteralUL                   = "Classification";
            @params.PositionLiteralPluralUL             = "Classifications";
        }
    }
}
