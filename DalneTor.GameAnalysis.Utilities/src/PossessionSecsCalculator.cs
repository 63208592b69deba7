/*
 * Tracks which match club holds possession across an ordered stream of transactions and
 * accumulates possession milliseconds per team, period, interval bucket and zone.
 * UpdatePossessionMillisecs is called once per transaction. It filters by zone and type, lets
 * suspend and resume types stop or restart accumulation, and then drives a state machine through
 * the start and end types. Each elapsed span between the stored clock reading and the new one is
 * passed to UpdateOne for the team in possession and its current zone. GetTotalMillisecs sums the
 * four-dimensional grid. The read-only properties expose the state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace DalneTor.GameAnalysis.Utilities
{
	public sealed partial class PossessionSecsCalculator
	{
		/// <summary>
		/// Team index means position in this array, so index 0 is the first club id passed in.
		/// </summary>
		private readonly int[] _matchClubIds;
		private readonly string _startTrxType;
		private readonly string _endTrxType;
		private readonly string _endPeriodTrxType;
		private readonly int _secsInTrxMinuteInterval;
		private readonly string[] _trxTypesNotAffectingPossession;

		private PossessionState _possessionState;
		private int _possessionTeamIndex;
		private int _currentMillisecs;
		private int _currentZoneId;
		private int _prevZoneId;
		private bool _possessionMillisecsHasChanged;
		private bool _possessionCalculationActive;
		/// <summary>
		/// Indexed by team index, period id minus one, interval index, and zone id minus one.
		/// </summary>
		private readonly int[,,,] _totalMillisecs;

		private readonly HashSet<string> _suspendPossessionCalculationStatTypes;
		private readonly HashSet<string> _resumePossessionCalculationStatTypes;
		private readonly HashSet<string> _excludedFromPossessionStatTypes;



		public PossessionSecsCalculator(
			string callType,
			int[] matchClubIds,
			int hardMaxPeriodId,
			int secsInTrxMinuteInterval,
			int MaxTrxMinuteIntervalPtr,
			int zoneCount,
			string[] trxTypesNotAffectingPossession,
			string[] trxTypesSuspendingPossession,
			string[] trxTypesUnsuspendingPossession,
			string interchangeOnStatType,
			string interchangeOffStatType,
			string startTrxType,
			string endTrxType,
			string endPeriodTrxType
			)
		{
			if (callType == "IPA" || callType == "SELVATEC7")
			{
				// IPA and SELVATEC7 files have extra possession change trx types.
				// If these are used for possession info then possession calcs will be
				// wrong. So we drop those out.
				trxTypesSuspendingPossession = new List<string>(trxTypesSuspendingPossession.Where(t => !t.StartsWith("DT")))
					.ToArray();
				trxTypesUnsuspendingPossession = new List<string>(trxTypesUnsuspendingPossession.Where(t => !t.StartsWith("DT")))
					.ToArray();
			}

			if (matchClubIds == null)
			{
				throw new ArgumentNullException("matchClubIds");
			}
			// At least two clubs are required, because possession can move between teams.
			if (matchClubIds.Length < 2)
			{
				throw new ArgumentException($"Invalid {nameof(matchClubIds)} length = {matchClubIds.Length}", "matchClubIds");
			}

			_secsInTrxMinuteInterval = secsInTrxMinuteInterval;

			_suspendPossessionCalculationStatTypes = new HashSet<string>(trxTypesSuspendingPossession);
			_resumePossessionCalculationStatTypes = new HashSet<string>(trxTypesUnsuspendingPossession);
			// The two interchange types, the fixed codes and every suspend and resume type (added
			// below) return before the start, end and state logic runs.
			_excludedFromPossessionStatTypes = new HashSet<string>
			{
				interchangeOnStatType,
				interchangeOffStatType,
				"PINJ",
				"STCY",
				"ENCY",
				"STOF",
				"STON"
			};
			_excludedFromPossessionStatTypes.UnionWith(_suspendPossessionCalculationStatTypes);
			_excludedFromPossessionStatTypes.UnionWith(_resumePossessionCalculationStatTypes);

			_matchClubIds = new int[matchClubIds.Length];
			// Copied so that later changes to the caller's array do not shift team indexes.
			Array.Copy(matchClubIds, _matchClubIds, matchClubIds.Length);
			_startTrxType = startTrxType;
			_endTrxType = endTrxType;
			_endPeriodTrxType = endPeriodTrxType;

			_trxTypesNotAffectingPossession = trxTypesNotAffectingPossession;

			// The +1 makes interval indexes 0 to MaxTrxMinuteIntervalPtr inclusive valid.
			_totalMillisecs = new int[_matchClubIds.Length, hardMaxPeriodId, MaxTrxMinuteIntervalPtr + 1, zoneCount];

			// Starts with no team (-1), no zone (-1) and accumulation active, so the first start
			// transaction sets possession without a flush.
			_possessionState = PossessionState.NotPossessed;
			_possessionTeamIndex = -1;
			_currentMillisecs = 0;
			_currentZoneId = -1;
			_prevZoneId = -1;

			_possessionMillisecsHasChanged = true;
			_possessionCalculationActive = true;
		}


		public int PrevZone
		{
			get { return _prevZoneId; }
		}

		public int CurrentZone
		{
			get { return _currentZoneId; }
		}

		public PossessionState State
		{
			get { return _possessionState; }
		}

		public int PossessionTeamIndex
		{
			get { return _possessionTeamIndex; }
		}

		public bool PossessionMillisecsHasChanged
		{
			get { return _possessionMillisecsHasChanged; }
		}


		

		/// <summary>
		/// teamIndex and fiveMinsIndex are 0-based, and a negative value sums all of them; periodId
		/// and zoneId are 1-based. For example, (-1, 2, -1, 3) sums both teams, period row 1, all
		/// intervals and zone column 2.
		/// </summary>
		public int GetTotalMillisecs(int teamIndex, int periodId, int fiveMinsIndex, int zoneId)
		{
			int t1, t2;

			if (teamIndex < 0)
			{
				t1 = 0;
				t2 = _matchClubIds.Length - 1;
			}
			else
			{
				if (teamIndex >= _totalMillisecs.GetLength(0))
				{
					throw new ArgumentOutOfRangeException("teamIndex", $"Invalid {nameof(teamIndex)} = {teamIndex}");
				}
				t1 = teamIndex;
				t2 = teamIndex;
			}

			int p1, p2;
			if (periodId <= 0)
			{
				p1 = 0;
				p2 = _totalMillisecs.GetLength(1) - 1;
			}
			else
			{
				if (periodId > _totalMillisecs.GetLength(1))
				{
					throw new ArgumentOutOfRangeException("periodId", $"Invalid {nameof(periodId)} = {periodId}");
				}
				p1 = periodId - 1;
				p2 = periodId - 1;
			}

			int m1, m2;
			if (fiveMinsIndex < 0)
			{
				m1 = 0;
				m2 = _totalMillisecs.GetLength(2) - 1;
			}
			else
			{
				if (fiveMinsIndex >= _totalMillisecs.GetLength(2))
				{
					throw new ArgumentOutOfRangeException("fiveMinsIndex", $"Invalid {nameof(fiveMinsIndex)} = {fiveMinsIndex}");
				}
				m1 = fiveMinsIndex;
				m2 = fiveMinsIndex;
			}

			int zidPtr1, zidPtr2;

			if (zoneId < 0)
			{
				zidPtr1 = 0;
				zidPtr2 = _totalMillisecs.GetLength(3) - 1;
			}
			else
			{
				// Unlike periodId 0, zoneId 0 does not widen to all zones; it yields 0.
				if (zoneId == 0)
				{
					return 0;
				}
				if (zoneId > _totalMillisecs.GetLength(3))
				{
					throw new ArgumentOutOfRangeException("zoneId", $"Invalid {nameof(zoneId)} = {zoneId}");
				}
				zidPtr1 = zoneId - 1;
				zidPtr2 = zoneId - 1;
			}

			int totalMilliseconds = 0;

			for (int tidPtr = t1; tidPtr <= t2; tidPtr++)
			{
				for (int pidPtr = p1; pidPtr <= p2; pidPtr++)
				{
					for (int mf = m1; mf <= m2; mf++)
					{
						for (int zidPtr = zidPtr1; zidPtr <= zidPtr2; zidPtr++)
						{
							totalMilliseconds += _totalMillisecs[tidPtr, pidPtr, mf, zidPtr];
						}
					}
				}
			}

			return totalMilliseconds;
		}


		
		// ReSharper disable once FunctionComplexityOverflow
		// ReSharper disable once CyclomaticComplexity
		public void UpdatePossessionMillisecs(int id, int periodId, int millisecs, int zoneId, string trxType, int clubId)
		{
			// Negative zones are ignored completely, leaving state and the clock reading
			// unchanged.
			if (zoneId < 0)
			{
				return;
			}

			if (_trxTypesNotAffectingPossession != null && 
				Array.IndexOf(_trxTypesNotAffectingPossession, trxType) >= 0 )
			{
				return;
			}
			

			// The start set and the end set (end and end-of-period types) are rebuilt on each
			// call.
			var twoPartStartPossessionTrxTypes = new HashSet<string> { _startTrxType };
			var twoPartEndPossessionTrxTypes = new HashSet<string> { _endTrxType, _endPeriodTrxType };

			// Suspending only has an effect while a team has possession. It credits the span up to
			// now, then turns accumulation off. Outside possession, accumulation stays active.
			if ( _suspendPossessionCalculationStatTypes.Contains(trxType))
			{
				if (_possessionState == PossessionState.Possession ||
				    _possessionState == PossessionState.PossessionFastChangeTo)
				{
					if (_possessionCalculationActive && millisecs != _currentMillisecs && _possessionCalculationActive)
					{
						UpdateOne(_possessionTeamIndex, periodId, _currentZoneId, _currentMillisecs, millisecs);
					}

					_currentMillisecs = millisecs;
					_possessionMillisecsHasChanged = true;
					_prevZoneId = _currentZoneId;
					_currentZoneId = zoneId;
					_possessionCalculationActive = false;
				}
			}


			// After a suspend, accumulation is already off, so no flush happens here. Because the
			// reading is then reset, the suspended interval is never credited to anyone.
			if (_resumePossessionCalculationStatTypes.Contains(trxType))
			{
				if (_possessionCalculationActive && millisecs != _currentMillisecs && _possessionTeamIndex >= 0)
				{
					if (_possessionState == PossessionState.Possession ||
						_possessionState == PossessionState.PossessionFastChangeTo)
					{
						UpdateOne(_possessionTeamIndex, periodId, _currentZoneId, _currentMillisecs, millisecs);
					}
				}

				_currentMillisecs = millisecs;
				_possessionMillisecsHasChanged = true;

				_possessionCalculationActive = true;
			}


			if (_excludedFromPossessionStatTypes.Contains(trxType))
			{
				// We want to exclude this trx type from possession calculations.
				return;
			}

			// An unknown clubId yields index -1 and the start transaction is ignored.
			if (twoPartStartPossessionTrxTypes.Contains(trxType))
			{
				int teamIndex = Array.IndexOf(_matchClubIds, clubId);

				if (teamIndex >= 0)
				{
					if (_possessionState == PossessionState.Possession ||
						_possessionState == PossessionState.PossessionFastChangeTo
						)
					{
						// The span up to this transaction is credited to the team that held
						// possession before it, not to the team now starting.
						if (millisecs != _currentMillisecs && _possessionCalculationActive)
						{
							UpdateOne(_possessionTeamIndex, periodId, _currentZoneId, _currentMillisecs, millisecs);
						}
						// A start by the same team keeps Possession; a start by the other team
						// marks PossessionFastChangeTo, which is accumulated exactly like
						// Possession.
						if (_possessionTeamIndex == teamIndex)
						{
							_possessionState = PossessionState.Possession;
						}
						else
						{
							_possessionState = PossessionState.PossessionFastChangeTo;
						}
					}
					else
					{
						_possessionState = PossessionState.Possession;
					}

					_possessionTeamIndex = teamIndex;
					_currentMillisecs = millisecs;
					_possessionMillisecsHasChanged = true;
					_prevZoneId = _currentZoneId;
					_currentZoneId = zoneId;
				}
			}
			else if (twoPartEndPossessionTrxTypes.Contains(trxType))
			{
				// From either possession state, time is flushed and the state moves to
				// PossessionPendingLoss. From PendingLoss or NotPossessed, an end transaction
				// leaves no possession.
				switch (_possessionState)
				{
					case PossessionState.Possession:
					case PossessionState.PossessionFastChangeTo:
						if (millisecs != _currentMillisecs && _possessionCalculationActive)
						{
							UpdateOne(_possessionTeamIndex, periodId, _currentZoneId, _currentMillisecs, millisecs);
						}
						_currentMillisecs = millisecs;
						_possessionMillisecsHasChanged = true;
						_prevZoneId = _currentZoneId;
						_currentZoneId = zoneId;
						_possessionState = PossessionState.PossessionPendingLoss;
						break;
					default:
						_possessionState = PossessionState.NotPossessed;
						break;
				}
			}
			else
			{
				// No time is credited in PossessionPendingLoss. For example, with team 0 in
				// Possession in zone 2 at 10000 ms, an ordinary transaction at 13500 ms passes (0,
				// period, 2, 10000, 13500) to UpdateOne.
				if (_possessionCalculationActive)
				{
					switch (_possessionState)
					{
						case PossessionState.Possession:
						case PossessionState.PossessionFastChangeTo:
							if (millisecs != _currentMillisecs)
							{
								UpdateOne(_possessionTeamIndex, periodId, _currentZoneId, _currentMillisecs, millisecs);
							}
							// Only transactions by the club in possession move its zone, so an
							// opponent's transaction does not relocate possession.
							if (clubId == _matchClubIds[_possessionTeamIndex])
							{
								_prevZoneId = _currentZoneId;
								_currentZoneId = zoneId;
							}
							break;
						// The next ordinary transaction after an end confirms the loss.
						case PossessionState.PossessionPendingLoss:
							_possessionState = PossessionState.NotPossessed;
							break;
						case PossessionState.NotPossessed:
							break;
					}

					// Set true only when the clock reading actually moved.
					_possessionMillisecsHasChanged = !(_currentMillisecs == millisecs);
				}
				// The reading advances even while accumulation is suspended, so suspended time is
				// skipped rather than credited later.
				_currentMillisecs = millisecs;
			}
		}
	}
}
