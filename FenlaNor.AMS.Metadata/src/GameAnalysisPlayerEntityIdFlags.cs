/*
 * Bit flags that combine with |, so 32 and 64 together make 96; None is 0.
 */
namespace FenlaNor.AMS.Metadata
{
	using System;


	[Flags]
	public enum GameAnalysisPlayerEntityIdFlags
	{
		None = 0,
		HighlightMatchPlayers = 32,
		RemoveNonMatchPlayers = 64
	}
}
