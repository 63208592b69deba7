/*
 * Whether an event starts or ends something: None 0, Start 1, End 2.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum EventCricketEffect
	{
		None	=	0,
		Start,
		End
	}
}
