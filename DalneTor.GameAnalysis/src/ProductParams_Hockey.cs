/*
 * Renames the generic product for hockey: display names, Shirt instead of Jumper, Substitute
 * instead of Interchange, and shirt number zero allowed; every other setting keeps its
 * ProductParams default.
 */
namespace DalneTor.GameAnalysis
{
	public sealed class ProductParams_Hockey : ProductParamsBase
	{
		public override void InitProductParams(ProductParams @params)
		{
			base.InitProductParams(@params);
			@params.DisplayName = "The Hockey Analyst";
			@params.DisplayShortName = "Hockey";
			@params.ShortName = "Hockey";
			@params.JumperLiteralUL = "Shirt";
			@params.AllowZeroJumperNumber = true;
			@params.InterchangeLiteralUL = "Substitute";
			@params.InterchangePluralLiteralUL = "Substitutes";
		}
	}
}
