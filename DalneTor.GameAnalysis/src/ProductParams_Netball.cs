namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Netball wording uses quarters, umpires and a court.
	/// </summary>
	public sealed class ProductParams_Netball : ProductParamsBase
	{
		public override void InitProductParams(ProductParams @params)
		{
			base.InitProductParams(@params);
			@params.DisplayName = "The Netball Analyst";
			@params.DisplayShortName = "Netball";
			@params.ShortName = "Netball";
			// Matches the quarter wording set below.
			@params.PeriodChar = 'Q';
			@params.OfficialLiteralUL = "Umpire";
			@params.OfficialLiteralPluralUL = "Umpires";
			// Only three default position names exist, so indexes above 2 have no name unless
			// OfficialPositionNames is extended.
			@params.MaxOfficialIndex = 8;
			@params.PeriodStringUL = "Quarter";
			@params.PeriodStringPluralUL = "Quarters";
			@params.PeriodStringShortUL = "Qtr";
			@params.AllPeriodsStringUL = "All Quarters";
			@params.GroundLiteralUL = "Court";
			@params.AllowZeroJumperNumber = true;
		}
	}
}
