namespace DalneTor.GameAnalysis.Utilities
{
	public sealed partial class PossessionSecsCalculator
	{
		// Credits the time from oldMillisecs to newMillisecs to the team, period and zone, split over
		// the trx minute interval brackets it spans; time past the last bracket goes to the last one
		private void UpdateOne(int teamIndex, int periodId, int zoneId, int oldMillisecs, int newMillisecs)
		{
			if (teamIndex < 0 || teamIndex >= _totalMillisecs.GetLength(0)
				|| periodId < 1 || periodId > _totalMillisecs.GetLength(1)
				|| zoneId < 1 || zoneId > _totalMillisecs.GetLength(3)
				|| newMillisecs <= oldMillisecs)
			{
				return;
			}

			int maxIntervalPtr = _totalMillisecs.GetLength(2) - 1;
			int millisecsInInterval = _secsInTrxMinuteInterval * 1000;
			int fromMillisecs = oldMillisecs;
			while (fromMillisecs < newMillisecs)
			{
				int intervalPtr = millisecsInInterval > 0 ? System.Math.Max(0, fromMillisecs / millisecsInInterval) : 0;
				int toMillisecs = newMillisecs;
				if (millisecsInInterval > 0 && intervalPtr < maxIntervalPtr)
				{
					toMillisecs = System.Math.Min(newMillisecs, (intervalPtr + 1) * millisecsInInterval);
				}
				else
				{
					intervalPtr = System.Math.Min(intervalPtr, maxIntervalPtr);
				}
				_totalMillisecs[teamIndex, periodId - 1, intervalPtr, zoneId - 1] += toMillisecs - fromMillisecs;
				fromMillisecs = toMillisecs;
			}
		}
	}
}
