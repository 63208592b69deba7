/*
 * Bit flags that combine with |, so both set gives 96; None is 0.
 */
namespace FenlaNor.AMS.Metadata
{
	using System;


	[Flags]
	public enum GameAnalysisClubEntityIdFlags
	{
		None = 0,
		HighlightMatchClubs = 32,
		RemoveNonMatchClubs = 64
	}
}
