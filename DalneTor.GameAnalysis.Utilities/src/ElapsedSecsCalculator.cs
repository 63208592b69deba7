using System;
using System.Linq;

namespace DalneTor.GameAnalysis.Utilities
{
    // Calculates elapsed seconds for given zone and period, based on
    // accumulating increments taken from SecondsReminder transactions

    public sealed partial class ElapsedSecsCalculator
    {
        // Receives and stores SecondsReminder transaction types that indicate the
        // increments that will be used to determine ElapsedSecs
        private readonly string[] _trxTypesAffectingElapsedTime;

        /// <summary>
        /// Indexed [period - 1, zone - 1]; the 1-based IDs map onto 0-based array slots.
        /// </summary>
        private readonly int[,] _totalMillisecs;
        private int _currentZoneId;
        private int _currentMillisecs;
        /// <summary>
        /// Starting at -1 means the first update always counts as a period change and resets the
        /// running count.
        /// </summary>
        private int _currentPeriodId = -1; // Initialise to an impossible value

        public ElapsedSecsCalculator(
            string[] trxTypesAffectingElapsedTime,
            int hardMaxPeriodId,
            int zoneCount)
        {
            _trxTypesAffectingElapsedTime = trxTypesAffectingElapsedTime;
            // The array sizes fix the largest period and zone IDs that GetTotalMillisecs will
            // accept.
            _totalMillisecs = new int[hardMaxPeriodId, zoneCount];
            _currentZoneId = -1; // Initialise to an impossible value
        }

        /// <summary>
        /// A period or zone ID of 0 or less means all of them, for example (0, 2) adds zone 2
        /// across every period.
        /// </summary>
        public int GetTotalMillisecs(int periodId, int zoneId)
        {
            // Default begin, end period match requests
            // Either for given period ID, or default when periodID is 0 or less
            var beginPeriodId0 = 0; // 0 refers to first period as an index
            var endPeriodId0 = _totalMillisecs.GetLength(0) - 1;
            if (periodId > 0)
            {
                // Only IDs above the array size are rejected; zero and negative IDs select the
                // whole range.
                if (periodId > _totalMillisecs.GetLength(0))
                {
                    throw new ArgumentOutOfRangeException(
                        "periodId",
                        string.Format("Invalid {0} = {1}", "periodId", periodId));
                }
                beginPeriodId0 = periodId - 1;
                endPeriodId0 = periodId - 1;
            }
            // Default begin, end zone match requests
            // Either for given zone ID, or default when zoneID is 0 or less
            int beginZoneId0 = 0;
            int endZoneId0 = _totalMillisecs.GetLength(1) - 1;
            if (zoneId > 0)
            {
                if (zoneId > _totalMillisecs.GetLength(1))
                {
                    throw new ArgumentOutOfRangeException(
                        "zoneId",
                        string.Format("Invalid {0} = {1}", "zoneId", zoneId));
                }
                beginZoneId0 = zoneId - 1;
                endZoneId0 = zoneId - 1;
            }
            // Total up this._totalMillisecs
            // Individual subtotals are managed by UpdateElapsedMillisecs(), and are matched
            // by periodID and zoneID.
            // So need to now total up subtotals according to specified periodID and zoneID.
            var total = 0;
            // Total up across specified periods
            for (int i = beginPeriodId0; i <= endPeriodId0; i++)
            {
                // Total up across specified zones
                for (int j = beginZoneId0; j <= endZoneId0; j++)
                {
                    // Checked, so a total past int.MaxValue throws OverflowException instead of
                    // wrapping to a negative value.
                    total = checked(total + _totalMillisecs[i, j]);
                }
            }
            return total;
        }

        public void UpdateElapsedMillisecs(string trxType, int periodId, int newMillisecs, int newZoneId)
        {
            // Ignore messages with wrong trx type
            if (!this._trxTypesAffectingElapsedTime.Contains(trxType))
            {
                return;
            }

            // When period changes reset currMillisecs to 0
            if (periodId != this._currentPeriodId)
            {
                // Always reset on change of AppPeriod
                this._currentPeriodId = periodId;
                // A new period restarts the running count, so the first reading in a period is
                // measured from zero.
                this._currentMillisecs = 0;
            }

            // When zone invalid then exit immediately
            if (newZoneId < 0)
            {
                // The period change above has already been recorded, even though a negative zone
                // is otherwise ignored.
                return;
            }

            // First check the new data message doesn't simply repeat what was already current, ignoring this as invalid when so
            // (necessary as duplicate info might exist in transaction record)
            if (newMillisecs != this._currentMillisecs)
            {
                // Call to update accumulated totals from the currentMillisec (old) characteristics,
                // using the increment linked to the old characteristics
                UpdateOne(
                    trxType: trxType,
                    periodId: periodId,
                    oldZoneId: this._currentZoneId,
                    newZoneId: newZoneId,
                    oldMillisecs: this._currentMillisecs,
                    newMillisecs: newMillisecs);
            }

            // Capture newly current characteristics
            this._currentZoneId = newZoneId;
            // Recorded even when unchanged, so the next increment is measured from this reading
            // and this zone.
            this._currentMillisecs = newMillisecs;
        }
    }
}
