/*
 * Renames the generic product for netball: quarters instead of halves (period char Q, short form
 * Qtr), umpires instead of referees with nine official positions, a court instead of a ground, and
 * number zero allowed. Everything else, including the Team and Player terms, keeps its
 * ProductParams default.
 */
namespace DalneTor.GameAnalysis
{
	public sealed class ProductParams_Netball : ProductParamsBase
	{
		public override void InitProductParams(ProductParams @params)
		{
			base.InitProductParams(@params);
			@params.DisplayName = "The Netball Analyst";
			@params.DisplayShortName = "Netball";
			@params.ShortName = "Netball";
			@params.PeriodChar = 'Q';
			@params.OfficialLiteralUL = "Umpire";
			@params.OfficialLiteralPluralUL = "Umpires";
			// One position name for each index 0 to MaxOfficialIndex (8).
			@params.MaxOfficialIndex = 8;
			@params.OfficialPositionNames = new [] { "Umpire", "Umpire", "Umpire", "Umpire", "Umpire", "Umpire", "Umpire", "Umpire", "Umpire" };
			@params.PeriodStringUL = "Quarter";
			@params.PeriodStringPluralUL = "Quarters";
			@params.PeriodStringShortUL = "Qtr";
			@params.AllPeriodsStringUL = "All Quarters";
			@params.GroundLiteralUL = "Court";
			@params.AllowZeroJumperNumber = true;
		}
	}
}
