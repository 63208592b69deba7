/*
 * Bit flags where HighlightMatchPlayers is the bit value 32 and None clears every flag.
 */
namespace FenlaNor.AMS.Metadata
{
	using System;


	[Flags]
	public enum GameAnalysisMatchEntityIdFlags
	{
		None = 0,
		HighlightMatchPlayers = 32
	}
}
