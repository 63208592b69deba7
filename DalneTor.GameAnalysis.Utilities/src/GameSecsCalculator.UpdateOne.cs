namespace DalneTor.GameAnalysis.Utilities
{
	public sealed partial class GameSecsCalculator
	{
		// Adds the time from oldMillisecs to newMillisecs to the subtotal of the given period and zone
		private void UpdateOne(int periodId, int zoneId, int oldMillisecs, int newMillisecs)
		{
			if (periodId < 1 || periodId > _totalMillisecs.GetLength(0)
				|| zoneId < 1 || zoneId > _totalMillisecs.GetLength(1)
				|| newMillisecs <= oldMillisecs)
			{
				return;
			}
			_totalMillisecs[periodId - 1, zoneId - 1] += newMillisecs - oldMillisecs;
		}
	}
}
