namespace DalneTor.GameAnalysis.Utilities
{
    public sealed partial class ElapsedSecsCalculator
    {
        // Adds the increment from oldMillisecs to newMillisecs to the subtotal of the given period and
        // the old zone, the zone that was current while that time elapsed
        private void UpdateOne(string trxType, int periodId, int oldZoneId, int newZoneId, int oldMillisecs, int newMillisecs)
        {
            if (periodId < 1 || periodId > _totalMillisecs.GetLength(0)
                || oldZoneId < 1 || oldZoneId > _totalMillisecs.GetLength(1)
                || newMillisecs <= oldMillisecs)
            {
                return;
            }
            _totalMillisecs[periodId - 1, oldZoneId - 1] = checked(_totalMillisecs[periodId - 1, oldZoneId - 1] + (newMillisecs - oldMillisecs));
        }
    }
}
