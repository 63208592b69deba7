/*
 * Event categories from Match (0) to Injury (7); Count_ is 8, None is -1.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum EventCricketType
	{
		None			= -1,
		Match			=	0,
		Bowler			=	1,
		Striker			=	2,
		Fielder			=	3,
		Out				=	4,
		Keeper			=	5,
		Throw			=	6,
		Injury			=	7,
		Count_ 
	}
}
