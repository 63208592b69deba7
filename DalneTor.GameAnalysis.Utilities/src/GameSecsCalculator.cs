/*
 * Accumulates elapsed milliseconds per period and zone from an ordered stream of transactions, and
 * sums the stored totals back out. UpdateGameMillisecs skips transaction types not in the
 * configured list, restarts the running clock reading at zero whenever the period changes, and
 * passes the previous and new readings to UpdateOne for that period and zone. GetTotalMillisecs
 * reads the grid with 1-based period and zone ids.
 */
using System;
using System.Linq;


namespace DalneTor.GameAnalysis.Utilities
{
	public sealed partial class GameSecsCalculator
	{
		private readonly string[] _trxTypesAffectingGameTime;
		private readonly int[,] _totalMillisecs;
		private int _currentMillisecs;
		private int _currentPeriodId = -1;


		public GameSecsCalculator(string[] trxTypesAffectingGameTime, int hardMaxPeriodId, int zoneCount)
		{
			_trxTypesAffectingGameTime = trxTypesAffectingGameTime;
			_totalMillisecs = new int[hardMaxPeriodId, zoneCount];
		}


		public int GetTotalMillisecs(int periodId, int zoneId)
		{
			int p1;
			int p2;

			// A periodId of zero or less sums all periods; otherwise period 3 reads row 2 only.
			if (periodId <= 0)
			{
				p1 = 0;
				p2 = _totalMillisecs.GetLength(0) - 1;
			}
			else
			{
				if (periodId > _totalMillisecs.GetLength(0))
				{
					throw new ArgumentOutOfRangeException("periodId", $"Invalid {nameof(periodId)} = {periodId}");
				}
				p1 = periodId - 1;
				p2 = periodId - 1;
			}

			int z1;
			int z2;

			// Zone ids follow the same rule: zero or less sums every zone column.
			if (zoneId <= 0)
			{
				z1 = 0;
				z2 = _totalMillisecs.GetLength(1) - 1;
			}
			else
			{
				if (zoneId > _totalMillisecs.GetLength(1))
				{
					throw new ArgumentOutOfRangeException("zoneId", $"Invalid {nameof(zoneId)} = {zoneId}");
				}
				z1 = zoneId - 1;
				z2 = zoneId - 1;
			}

			int totalMillisecs = 0;

			for (int pidPtr = p1; pidPtr <= p2; pidPtr++ )
			{
				for (int zidPtr = z1; zidPtr <= z2; zidPtr++)
				{
					totalMillisecs += _totalMillisecs[pidPtr, zidPtr];
				}
			}

			return totalMillisecs;
		}


		public void UpdateGameMillisecs(string trxType, int periodId, int newMillisecs, int newZoneId)
		{
			if (!_trxTypesAffectingGameTime.Contains(trxType))
			{
				return;
			}
			// A new period resets the reading, so its first timed transaction is measured from
			// zero.
			if (periodId != _currentPeriodId)
			{
				_currentPeriodId = periodId;
				_currentMillisecs = 0;
			}

			// Checked after the period reset, so a negative zone still records the period change
			// but leaves the clock reading untouched.
			if (newZoneId < 0)
			{
				return;
			}

			if (newMillisecs != _currentMillisecs)
			{
				UpdateOne(periodId, newZoneId, _currentMillisecs, newMillisecs);
			}
			_currentMillisecs = newMillisecs;
		}
	}
}
