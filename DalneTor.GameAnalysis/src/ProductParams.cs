/*
 * Builds a product's settings object. InitProductParams picks a ProductParamsBase subclass from
 * the product number and creates a ProductParams that holds the defaults written on its
 * properties. The subclass then overwrites terminology, period naming, official names and feature
 * flags. The defaults describe a generic two-half team game with a referee. Setters are internal,
 * so outside callers cannot change the values once InitProductParams returns.
 */
using System;

namespace DalneTor.GameAnalysis
{
	public sealed class ProductParams
	{
		/// <summary>
		/// Only ProductNumber is set here; InitProductParams pairs this constructor with the
		/// subclass overrides that fill in the rest.
		/// </summary>
		public ProductParams(ProductNumber productNumber)
		{
			ProductNumber = productNumber;
		}

		public ProductNumber ProductNumber { get; }
		public string DisplayName { get; internal set; } = "The Generic Analyst";
		public string DisplayShortName { get; internal set; } = "Generic";
		public string ShortName { get; internal set; } = "Generic";
		public string TackleLiteralUL { get; internal set; } = "Tackle";
		public string TackleLiteralPluralUL { get; internal set; } = "Tackles";
		public string PossessionLiteralUL { get; internal set; } = "Possession";
		public string PossessionLiteralPluralUL { get; internal set; } = "Possessions";
		/// <summary>
		/// Single-character period marker; Netball changes it to Q alongside its Quarter strings.
		/// </summary>
		public char PeriodChar { get; internal set; } = 'H';
		public string PeriodStringUL { get; internal set; } = "Half";
		public string PeriodStringPluralUL { get; internal set; } = "Halves";
		public string PeriodStringShortUL { get; internal set; } = "Half";
		public string AllPeriodsStringUL { get; internal set; } = "Both Halves";
		public string GroundLiteralUL { get; internal set; } = "Ground";
		public string OfficialLiteralUL { get; internal set; } = "Referee";
		public string OfficialLiteralPluralUL { get; internal set; } = "Referees";
		public string PlayerLiteralUL { get; internal set; } = "Player";
		public string PlayerLiteralPluralUL { get; internal set; } = "Players";
		public string ClubLiteralUL { get; internal set; } = "Team";
		public string ClubLiteralPluralUL { get; internal set; } = "Teams";
		public string AllClubsLiteralUL { get; internal set; } = "All Teams";
		public string CompetitionLiteralUL { get; internal set; } = "Competition";
		public string CompetitionLiteralPluralUL { get; internal set; } = "Competitions";
		public string SeriesLiteralUL { get; internal set; } = "Series";
		public string SeriesLiteralPluralUL { get; internal set; } = "Series";
		public string RoundLiteralUL { get; internal set; } = "Round";
		public string RoundLiteralPluralUL { get; internal set; } = "Rounds";
		public string RoundAbbrevLiteralUL { get; internal set; } = "Rd";
		public string RoundAbbrevLiteralPluralUL { get; internal set; } = "Rds";
		public string MatchLiteralUL { get; internal set; } = "Match";
		public string MatchLiteralPluralUL { get; internal set; } = "Matches";
		public string JumperLiteralUL { get; internal set; } = "Jumper";
		public bool ShowUnknownPlayerInCapture { get; internal set; } = true;
		/// <summary>
		/// Properties without an initializer, like this one, start false or 0 and only change where
		/// a product subclass sets them.
		/// </summary>
		public bool UsesPlayersAsClubs { get; internal set; }
		public bool UseInterchanges { get; internal set; } = true;
		public bool VenueUseEnds { get; internal set; } = true;
		public bool AllowZeroJumperNumber { get; internal set; }
		public string TraceLiteralUL { get; internal set; } = "Trace";
		public bool StatsHistSpecificTotalsMustAddUp { get; internal set; } = true;
		public string InterchangeLiteralUL { get; internal set; } = "Interchange";
		public string InterchangePluralLiteralUL { get; internal set; } = "Interchanges";
		public double DefaultPartNOffset { get; internal set; } = 10;
		public bool SupportsPeriodOffsets { get; internal set; } = true;
		public bool SupportsPlaylistCollapse { get; internal set; } = true;
		public char VideoFileNameCameraAngleCharBase { get; internal set; } = 'A';
		public int VideoFileNameCameraAngleMaxCount { get; internal set; } = 26; // A-Z
		public int VideoFileNameAddOnMaxCount { get; internal set; }
		public bool SupportsPlaylistWagonImpact { get; internal set; }
		public bool SupportsPlaylistSpeedGraph { get; internal set; }
		public string PeriodOffsetStringUL { get; internal set; } = "Whistle";

		/// <summary>
		/// Must stay in step with OfficialPositionNames, which holds a name for each index up to
		/// and including this one.
		/// </summary>
		public int MaxOfficialIndex { get; internal set; } = 3;
		/// <summary>
		/// Defaults to 0, independently of MaxOfficialIndex; neither product subclass shown sets
		/// it.
		/// </summary>
		public int MaxOfficialIndexInCapture { get; internal set; }
		public string PositionAbbreviationLiteral { get; internal set; } = "pos";
		public string PositionAbbreviationLiteralUL { get; internal set; } = "Pos";
		public string PositionLiteral { get; internal set; } = "position";
		public string PositionLiteralUL { get; internal set; } = "Position";
		public string PositionLiteralPlural { get; internal set; } = "positions";
		public string PositionLiteralPluralUL { get; internal set; } = "Positions";
		/// <summary>
		/// Four names, one for each index 0 to 3 of the default MaxOfficialIndex; a subclass that
		/// raises that index supplies a longer array, as Netball does with nine.
		/// </summary>
		public string[] OfficialPositionNames { get; internal set; } = new[] { "Official 1", "Official 2", "Official 3", "Official 4" };
		public bool SupportsPlayerClassification { get; internal set; }

		/// <summary>
		/// The object is constructed first so its initializers supply the defaults, then the chosen
		/// subclass overwrites only what it sets; Hockey, for example, keeps PeriodStringUL "Half"
		/// but changes JumperLiteralUL to "Shirt".
		/// </summary>
		public static ProductParams InitProductParams(ProductNumber productNumber)
		{
			ProductParamsBase productParamsBase = CreateProductParamsBase(productNumber);
			ProductParams productParams = new ProductParams(productNumber);
			productParamsBase.InitProductParams(productParams);
			return productParams;
		}

		/// <summary>
		/// Maps each product number to its settings subclass; any value without a case, including
		/// an undefined enum value, throws InvalidOperationException naming the product, so a new
		/// ProductNumber needs a case here before InitProductParams works for it.
		/// </summary>
		private static ProductParamsBase CreateProductParamsBase(ProductNumber productNumber)
		{
			switch (productNumber)
			{
				case ProductNumber.CricketGeneric:
					return new ProductParams_CricketGeneric();
				case ProductNumber.Cricket:
					return new ProductParams_Cricket();
				case ProductNumber.DalneTor:
					return new ProductParams_SportsAnalyst();
				case ProductNumber.Football:
					return new ProductParams_Football();
				case ProductNumber.SportsAnalyst:
					return new ProductParams_SportsAnalyst();
				case ProductNumber.Generator:
					return new ProductParams_DalneTor();
				case ProductNumber.Hockey:
					return new ProductParams_Hockey();
				case ProductNumber.Netball:
					return new ProductParams_Netball();
				case ProductNumber.RLeague:
					return new ProductParams_RLeague();
				case ProductNumber.Rugby:
					return new ProductParams_Rugby();
				case ProductNumber.Rules:
					return new ProductParams_Rules();
				case ProductNumber.Tennis:
					return new ProductParams_Tennis();
				case ProductNumber.WheelchairRugby:
					return new ProductParams_WheelchairRugby();
				default:
					throw new InvalidOperationException("Unexpected product = " + productNumber + " (1029)");
			}
		}
	}

	public abstract class ProductParamsBase
	{
		/// <summary>
		/// Does nothing, so a subclass calling base first starts from the ProductParams defaults.
		/// </summary>
		public virtual void InitProductParams(ProductParams @params)
		{
		}
	}
}
