/*
 * Value order does not group the breaks, since BreakForLightDelay (11) comes after Complete (10);
 * Unknown is 28, and no member is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchStatus {
		Waiting = 1,
		InProgress = 2,
		BreakForDrinks = 3,
		BreakForMeal1 = 4,
		BreakForMeal2 = 5,
		BreakForEndOfDay = 6,
		BreakForRainDelay = 7,
		BreakForOtherDelay = 8,
		BetweenPeriods = 9,
		Complete = 10,
		BreakForLightDelay = 11,
		Postponed = 12,
		Unknown = 28
	}
}
