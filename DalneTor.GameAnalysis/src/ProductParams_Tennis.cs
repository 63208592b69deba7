/*
 * Fills a ProductParams with Tennis display names and labels after the base defaults. It relabels
 * generic concepts: periods become sets, tackles become points, possessions become games, the
 * ground becomes a court, series become tournaments and officials become umpires.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Class of static user-readonly information about the Tennis Analyst, used for GaaP
    /// INTERNAL TO ANALYST LIBRARY.
    /// </summary>
    public sealed class ProductParams_Tennis : ProductParamsBase
    {
        public override void InitProductParams( ProductParams @params )
        {
            // Base defaults are applied first, so each assignment below overrides them.
            base.InitProductParams( @params );

            @params.DisplayName         = "The Tennis Analyst";
            @params.DisplayShortName    = "Tennis";
            @params.ShortName           = "Tennis";
            //
            @params.ShowUnknownPlayerInCapture  = false;
            // Zero is accepted as a jumper number for this product.
            @params.AllowZeroJumperNumber       = true;
            @params.UseInterchanges             = false;
            @params.VenueUseEnds                = false;                
            //
            @params.MaxOfficialIndex    = 1;
            //
            @params.TackleLiteralUL     = "Point";
            @params.TackleLiteralPluralUL = "Points";
            @params.PeriodChar          = 'S';
            @params.PeriodStringUL      = "Set";
            @params.PeriodStringPluralUL= "Sets";
            @params.PeriodStringShortUL = "Set";
            @params.AllPeriodsStringUL  = "All Sets";
            //
            @params.GroundLiteralUL     = "Court";
            @params.SeriesLiteralUL     = "Tournament";
            @params.SeriesLiteralPluralUL = "Tournaments";
            @params.OfficialLiteralUL   = "Umpire";
            @params.OfficialLiteralPluralUL = "Umpires";
            //
            @params.UsesPlayersAsClubs  = true;
            @params.ClubLiteralUL       = "Player";
            @params.ClubLiteralPluralUL = "Players";
            @params.AllClubsLiteralUL   = "All Players";
            @params.PossessionLiteralUL         = "Game";
            @params.PossessionLiteralPluralUL   = "Games";
        }
    }
}
