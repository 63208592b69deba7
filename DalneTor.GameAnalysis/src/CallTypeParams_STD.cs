/*
 * Fills the settings for the STD cricket coding type. The shared cricket defaults go in first, and
 * then a fixed list of twelve external link definitions is attached. The method changes the
 * CallTypeParams it is given in place and returns nothing. STD changes nothing else from the
 * cricket defaults, so zones, periods, download flags and person roles stay as
 * CallTypeParams_Cricket sets them.
 */
using System;

namespace DalneTor.GameAnalysis
{
	#region CallTypeParams_STD

	/// <summary>
	/// Cricket coding type with the most external data links on top of the shared cricket defaults.
	/// </summary>
	public class CallTypeParams_STD : CallTypeParams_Cricket
	{

        /// <summary>
        /// Assigning a new array replaces any ExternalLinkDefs value set earlier in the chain
        /// instead of adding to it. A subclass that wants extra links must therefore build the
        /// whole list again after calling this method. The entries keep the order written here. The
        /// two Sportradar end entries apply only to the VenueNEnd and VenueSEnd scopes.
        /// </summary>
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            // This call must come first. It applies the cricket defaults, such as ZoneCount 5 and
            // MaxPeriodId 4, so any setting made below it takes precedence over them.
            base.InitCallTypeParams(@params);

			// Each entry gives the value type, the scopes it may be attached to, a source number
			// and a label. Source numbers repeat: 7 is used three times and 10 twice.
			@params.ExternalLinkDefs = new[] {
				new ExternalLinkDef(ExternalLinkDataType.Int32, new[] { ExternalLinkScope.Season, ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 3, "Opta Legacy Id"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.Season, ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 2, "Opta UUID"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.Season, ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 6, "Cricinfo Id"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.Season, ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 7, "Sportradar Uuid"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.VenueNEnd, ExternalLinkScope.VenueSEnd }, 7, "Sportradar N End"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.VenueNEnd, ExternalLinkScope.VenueSEnd }, 7, "Sportradar S End"),
				new ExternalLinkDef(ExternalLinkDataType.Int32, new[] { ExternalLinkScope.Season, ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 0, "Cricket21 Id"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.Season, ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 8, "Wisden Id"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Venue, ExternalLinkScope.Match }, 5, "Hawkeye Id"),
				new ExternalLinkDef(ExternalLinkDataType.Int32, new[] { ExternalLinkScope.Competition, ExternalLinkScope.Series, ExternalLinkScope.SeasonSeries, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue, ExternalLinkScope.Match, ExternalLinkScope.Country }, 10, "CricViz Id"),
				new ExternalLinkDef(ExternalLinkDataType.String,  new ExternalLinkScope[1], 10, "CricViz Id"),
				new ExternalLinkDef(ExternalLinkDataType.String, new[] { ExternalLinkScope.Player }, 11, "PlayHQ Id")
			};
        }
	}

	#endregion

}
