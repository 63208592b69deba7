namespace DalneTor.GameAnalysis.Utilities
{
	/// <summary>
	/// Possession state tracked by PossessionSecsCalculator.
	/// </summary>
	public enum PossessionState
	{
		/// <summary>No team holds the ball; no time is credited.</summary>
		NotPossessed = 0,
		/// <summary>A team holds the ball after a start event.</summary>
		Possession = 1,
		/// <summary>A start by the other team arrived while one team held the ball.</summary>
		PossessionFastChangeTo = 2,
		/// <summary>An end event arrived; the loss is confirmed by the next ordinary event.</summary>
		PossessionPendingLoss = 3
	}
}
