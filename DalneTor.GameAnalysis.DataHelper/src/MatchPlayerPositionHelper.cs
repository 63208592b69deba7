/*
 * Maintains the match player position table and derives playing statistics from match
 * transactions. Raw SQL deletes remove rows by match, club, player or position, and the query
 * methods return player or position ids through MatchPlayerPositionOrm. UpdateMatchCounts replays
 * on, off and period transactions in order to build per-period stints for each player and
 * position, then writes playing seconds and a match share back to every position row. The cricket
 * methods replay deliveries and events to set batting and bowling order, fielded flags and match
 * counts on MatchPlayer rows. Only the cricket update saves its changes inside a transaction, and
 * only when something changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static partial class MatchPlayerPositionHelper
	{
#region constants
		
		/// <summary>
		/// Only the hand-built DELETE statements use this name; queries and updates go through
		/// MatchPlayerPositionOrm.
		/// </summary>
		private const string _tableName = "tblMatchPlayerPosition";
	
#endregion
		
#region Delete functions
		
		/// <summary>
		/// Deletes one player's rows for a club in a match. A position of -1 drops the position
		/// condition, so every position that player holds there is removed. The result is whatever
		/// db.Execute returns.
		/// </summary>
		public static int Delete(DBDatabase db, int matchId, int clubId, int playerId, int position)
		{
			SqlBuilder sb = db.CreateSqlBuilder();
			sb.Append("DELETE");
			sb.Append("  FROM ").AppendName(_tableName);
			sb.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			sb.Append("   AND ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldClub, clubId);
			sb.Append("   AND ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, playerId);
			if (position != -1) {
				sb.Append("  AND ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPosition, position);
			}
			return db.Execute(sb.ToString());
		}
		
		/// <summary>
		/// Removes every row of the match, whatever the club, player or position.
		/// </summary>
		public static int DeleteByMatch(DBDatabase db, int matchId)
		{
			SqlBuilder sb = db.CreateSqlBuilder();
			sb.Append("DELETE");
			sb.Append("  FROM ").AppendName(_tableName);
			sb.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			return db.Execute(sb.ToString());
		}
		
		/// <summary>
		/// Removes every row of one club in a match, across all players and positions.
		/// </summary>
		public static int DeleteTeam(DBDatabase db, int matchId, int clubId)
		{
			SqlBuilder sb = db.CreateSqlBuilder();
			sb.Append("DELETE");
			sb.Append("  FROM ").AppendName(_tableName);
			sb.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			sb.Append("   AND ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldClub, clubId);
			return db.Execute(sb.ToString());
		}
		
		public static int DeletePlayersOnNoTeam(DBDatabase db, int matchId, ICollection<int> clubIds)
		{
			// An empty collection returns 0 without touching the database, so a NOT IN clause with
			// no values is never built and no rows are deleted.
			if (clubIds.Count == 0) {
				return 0;
			}
			SqlBuilder sb = db.CreateSqlBuilder();
			sb.Append("DELETE");
			sb.Append("  FROM ").AppendName(_tableName);
			sb.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			sb.Append("   AND ").AppendNameNotIn(MatchPlayerPositionFieldIndex.fldClub, clubIds);
			return db.Execute(sb.ToString());
		}
		
		/// <summary>
		/// Removes a club's position rows for players who are not among that club's match players
		/// in the same match.
		/// </summary>
		public static void SyncWithMatchPlayer(DBDatabase db, int matchId, int clubId)
		{
			SqlBuilder sb = db.CreateSqlBuilder();
			
			// Get list of playerIds actually in the team
			sb.Length = 0;
			sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
			sb.AppendAndNameEqualsValue(MatchPlayerFieldIndex.fldClub, clubId);
			HashSet<int> playerIds = new HashSet<int>();
			// Only the player field is loaded, so the set holds just the ids of the club's match
			// players.
			playerIds = new HashSet<int>(Array.ConvertAll(MatchPlayerOrm.FindAll(db.Orm, new MatchPlayerFieldIndex[]{MatchPlayerFieldIndex.fldPlayer}, sb.ToString(), null, -1), matchPlayer => matchPlayer.PlayerId));
			
			// Get list of playerIds in the match-team-position list
			sb.Length = 0;
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			sb.AppendAndNameEqualsValue(MatchPlayerPositionFieldIndex.fldClub, clubId);
			MatchPlayerPosition [] matchPlayerPositions = MatchPlayerPositionOrm.FindAll(db.Orm, new MatchPlayerPositionFieldIndex[]{MatchPlayerPositionFieldIndex.fldMatch, MatchPlayerPositionFieldIndex.fldClub, MatchPlayerPositionFieldIndex.fldPlayer}, sb.ToString(), null, -1);
			
			// Delete any in the list of match-team-position entries, but not in the original team playerIds
			List<MatchPlayerPosition> list = new List<MatchPlayerPosition>();
			foreach (MatchPlayerPosition matchPlayerPosition in matchPlayerPositions) {
				// HashSet.Add returns true only when the player is not already in the set, meaning
				// the player is not on the team. Those rows are queued for deletion.
				if (playerIds.Add(matchPlayerPosition.PlayerId)) {
					list.Add(matchPlayerPosition);
				}
			}
			MatchPlayerPositionOrm.DeleteAll(db.Orm, list);
		}
		
#endregion

#region Query functions
		
		public static int [] GetPlayers(DBDatabase db, int matchId, int clubId, int positionId)
		{
			// Convenience overload that orders results by position.
			return GetPlayers(db, matchId, clubId, positionId, new MatchPlayerPositionFieldIndex[]{ MatchPlayerPositionFieldIndex.fldPosition });
		}
		
		public static int [] GetPlayers(DBDatabase db, int matchId, int clubId, int positionId, IEnumerable<MatchPlayerPositionFieldIndex> orderByFieldIndexes)
		{
			SqlBuilder sb = db.CreateSqlBuilder();
			
			// A -1 for match, club or position drops that condition. sep puts " AND " only between
			// conditions that are actually present.
			string sep = string.Empty;
			if (matchId != -1) {
				sb.Append(sep).AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
				sep = " AND ";
			}
			if (clubId != -1) {
				sb.Append(sep).AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldClub, clubId);
				sep = " AND ";
			}
			if (positionId != -1) {
				sb.Append(sep).AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPosition, positionId);
				sep = " AND ";
			}
			
			// Only the player field is loaded. The HashSet collapses a player listed under several
			// positions into a single entry.
			HashSet<int> hash = new HashSet<int>(
				Array.ConvertAll(
					MatchPlayerPositionOrm.FindAll(db.Orm, new MatchPlayerPositionFieldIndex[]{ MatchPlayerPositionFieldIndex.fldPlayer }, sb.ToString(), orderByFieldIndexes, -1),
					matchPlayerPosition => matchPlayerPosition.PlayerId
				)
			);
			int [] ret = new int[hash.Count];
			hash.CopyTo(ret);
			return ret;
		}
		
		/// <summary>
		/// Returns every position row a player has in the match, across all clubs. Duplicates are
		/// kept because no set is used.
		/// </summary>
		public static int [] GetPositions(DBDatabase db, int matchId, int playerId)
		{
			SqlBuilder sb = db.CreateSqlBuilder();
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			sb.AppendAnd();
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, playerId);
			return Array.ConvertAll(
					MatchPlayerPositionOrm.FindAll(db.Orm, new MatchPlayerPositionFieldIndex[]{ MatchPlayerPositionFieldIndex.fldPosition }, sb.ToString(), null, -1),
					matchPlayerPosition => matchPlayerPosition.PositionId
				);
		}
		
#endregion

#region UpdateMatchCounts function
		
		/// <summary>
		/// Period durations and stint times are both computed from the match's transactions before
		/// any row is written, so the written shares use one consistent snapshot.
		/// </summary>
		public static void UpdateMatchCounts(DBDatabase db, int matchId, int normalMaxPeriodId, int hardMaxPeriodPtr, int maxMinsPerPeriod, ICollection<string> onTrxTypes, ICollection<string> offTrxTypes, string startPeriodTrxType, string endPeriodTrxType, bool useGameClock, bool clampPlayingSecsInPeriod)
		{
			Dictionary<int, int> periodDurations = MatchPlayerHelper.GetPeriodDurations(db, matchId, maxMinsPerPeriod, endPeriodTrxType, useGameClock, clampPlayingSecsInPeriod);
			Dictionary<Tuple<int,int,int>, Stint> stints = GetStints(db, matchId, maxMinsPerPeriod, onTrxTypes, offTrxTypes, startPeriodTrxType, endPeriodTrxType, useGameClock, clampPlayingSecsInPeriod);
			
			UpdateMatchPlayerPositionPlayingTimes(db, matchId, hardMaxPeriodPtr, stints, periodDurations);
		}
		
		/// <summary>
		/// Accumulated on-field time for one player in one position during one period. IsOn with
		/// CameOnAtMillisecs describes an interval still open; MillisecsToDate holds time already
		/// closed.
		/// </summary>
		private sealed class Stint
		{
			public readonly int PlayerId;
			public readonly int PositionKey;
			public int PeriodId;
			public bool IsOn;
			public int CameOnAtMillisecs;
			public int MillisecsToDate;
			/// <summary>
			/// Builds the (player, position, period) tuple used as the dictionary key here and for
			/// lookups when the times are written.
			/// </summary>
			public Tuple<int,int,int> Key {
				get {
					return Tuple.Create(this.PlayerId, this.PositionKey, this.PeriodId);
				}
			}
			public Stint(int playerId, int positionKey, int periodId, bool isOn, int cameOnAtMillisecs, int millisecsToDate)
			{
				this.PlayerId = playerId;
				this.PositionKey = positionKey;
				this.PeriodId = periodId;
				this.IsOn = isOn;
				this.CameOnAtMillisecs = cameOnAtMillisecs;
				this.MillisecsToDate = millisecsToDate;
			}
		}
		
		/// <summary>
		/// Replays the match's period and on/off transactions in period and id order, opening and
		/// closing intervals on stints. The result is keyed by player, position and period.
		/// </summary>
		private static Dictionary<Tuple<int,int,int>, Stint> GetStints(DBDatabase db, int matchId, int maxMinsPerPeriod, ICollection<string> onTrxTypes, ICollection<string> offTrxTypes, string startPeriodTrxType, string endPeriodTrxType, bool useGameClock, bool clampPlayingSecsInPeriod)
		{
			Dictionary<Tuple<int,int,int>, Stint> stints = new Dictionary<Tuple<int, int, int>, Stint>();
			
			SqlBuilder sb = db.CreateSqlBuilder();

			// Add stints to list for existing position assignments
			sb.Length = 0;
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			foreach (MatchPlayerPosition matchPlayerPosition in MatchPlayerPositionOrm.FindAll(db.Orm, new MatchPlayerPositionFieldIndex[]{ MatchPlayerPositionFieldIndex.fldPlayer, MatchPlayerPositionFieldIndex.fldPosition }, sb.ToString(), null, -1)) {
				// Each existing position row seeds a period-1 stint that is already on at time 0,
				// so a starter accrues time without an on transaction. Repeated rows for the same
				// player and position are kept once.
				Stint stint = new Stint(matchPlayerPosition.PlayerId, matchPlayerPosition.PositionId, 1, true, 0, 0);
				if (!stints.ContainsKey(stint.Key)) {
					stints.Add(stint.Key, stint);
				}
			}
			
			// Add stint to list for on pitch
			{
				// A stint keyed by FP.UnknownId for both player and position is seeded the same
				// way.
				Stint stint = new Stint(FP.UnknownId, FP.UnknownId, 1, true, 0, 0);
				if (!stints.ContainsKey(stint.Key)) {
					stints.Add(stint.Key, stint);
				}
			}
			
			// Create list of transactions that we care about
			HashSet<string> filterTrxTypes = new HashSet<string>();
			filterTrxTypes.Add(startPeriodTrxType);
			filterTrxTypes.Add(endPeriodTrxType);
			filterTrxTypes.UnionWith(onTrxTypes);
			filterTrxTypes.UnionWith(offTrxTypes);
			sb.Length = 0;
			// Only transactions whose club field equals 1 are read. The ordering by period then id
			// gives the replay order that the on/off arithmetic depends on.
			sb.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
			sb.AppendAndNameEqualsValue(TrxFieldIndex.fldClub, 1);
			sb.AppendAndNameIn(TrxFieldIndex.fldTrxType, filterTrxTypes);
			
			foreach (Trx trx in TrxOrm.FindAll(db.Orm, null, sb.ToString(), new TrxFieldIndex[]{ TrxFieldIndex.fldPeriod, TrxFieldIndex.fldId }, -1)) {
				if (onTrxTypes.Contains(trx.TrxType)) {
					// Player came on, so modify their current stint or create a new one
					Tuple<int,int,int> key = Tuple.Create(trx.PlayerId, trx.PositionKey, trx.PeriodId);
					Stint stint;
					if (!stints.TryGetValue(key, out stint)) {
						stint = new Stint(trx.PlayerId, trx.PositionKey, trx.PeriodId, true, GetMillisecs(trx, useGameClock), 0);
						stints.Add(key, stint);
					}
					// An on transaction for a stint already on restarts its interval at the
					// transaction time. Time since the earlier on is not credited.
					stint.IsOn = true;
					stint.CameOnAtMillisecs = GetMillisecs(trx, useGameClock);
					stints[key] = stint;
				} else if (offTrxTypes.Contains(trx.TrxType)) {
					// Player went off, so update their stint
					Tuple<int,int,int> key = Tuple.Create(trx.PlayerId, trx.PositionKey, trx.PeriodId);
					Stint stint;
					if (!stints.TryGetValue(key, out stint)) {
						// A stint created by an off transaction starts off, so an off without a
						// prior on credits no time.
						stint = new Stint(trx.PlayerId, trx.PositionKey, trx.PeriodId, false, GetMillisecs(trx, useGameClock), 0);
						stints.Add(key, stint);
					}
					if (stint.IsOn) {
						// For example, on at 300000 and off at 1500000 adds 1200000 ms. checked
						// throws OverflowException instead of wrapping.
						stint.MillisecsToDate = checked(stint.MillisecsToDate + GetMillisecs(trx, useGameClock) - stint.CameOnAtMillisecs);
					}
					stint.IsOn = false;
					stint.CameOnAtMillisecs = GetMillisecs(trx, useGameClock);
					stints[key] = stint;
				} else if (trx.TrxType == startPeriodTrxType) {
					// Stints that are KeepOn, need to have a new stint created at the beginning of the next period
					if (trx.PeriodId > 1) {
						// Period 1 is skipped because seeding already covers it. New stints are
						// collected first, because adding to the dictionary while enumerating it
						// throws InvalidOperationException. Each new stint starts at 0, and an
						// existing stint for that key is not replaced.
						List<Stint> newStints = new List<Stint>();
						foreach (KeyValuePair<Tuple<int,int,int>, Stint> pair in stints) {
							Stint oldStint = pair.Value;
							if (oldStint.PeriodId == trx.PeriodId - 1 && oldStint.IsOn) {
								newStints.Add(new Stint(oldStint.PlayerId, oldStint.PositionKey, trx.PeriodId, true, 0, 0));
							}
						}
						foreach (Stint newStint in newStints) {
							if( !stints.ContainsKey(newStint.Key) ) {
								stints.Add(newStint.Key, newStint);
							}
						}
					}
				} else if (trx.TrxType == endPeriodTrxType) {
					// Stints that are KeepOn, need to have their MillisecsToDate updated at the end of the current period
					foreach (KeyValuePair<Tuple<int,int,int>, Stint> pair in stints) {
						// IsOn stays true after the end of the period, so the next start-period
						// transaction still finds these stints and carries them into the new
						// period. Changing fields of Stint, a class, does not modify the
						// dictionary being enumerated.
						Stint stint = pair.Value;
						if (stint.PeriodId == trx.PeriodId && stint.IsOn) {
							stint.MillisecsToDate = checked(stint.MillisecsToDate + GetMillisecs(trx, useGameClock) - stint.CameOnAtMillisecs);
						}
					}
				}
			}
			
			// Clamp playing times to match the length of the period
			if (clampPlayingSecsInPeriod) {
				// For example, 45 minutes caps each stint at 2,700,000 ms. The cap applies per
				// stint, that is per player, position and period, not per player.
				int maxMillisecs = checked(60000 * maxMinsPerPeriod);
				foreach (KeyValuePair<Tuple<int,int,int>, Stint> pair in stints) {
					Stint stint = pair.Value;
					stint.MillisecsToDate = Math.Min(stint.MillisecsToDate, maxMillisecs);
				}
			}
			
			return stints;
		}
		
		/// <summary>
		/// Writes each position row's playing seconds per period and its share of the match, from
		/// the stints for its player and position. Only periods with an end-of-period trx count
		/// towards the match total.
		/// </summary>
		private static void UpdateMatchPlayerPositionPlayingTimes(DBDatabase db, int matchId, int hardMaxPeriodPtr, Dictionary<Tuple<int,int,int>, Stint> stints, Dictionary<int, int> periodDurations)
		{
			// The sum of all period durations is the denominator for MatchCount.
			int totalMillisecs = 0;
			foreach (int duration in periodDurations.Values) {
				totalMillisecs += duration;
			}

			SqlBuilder sb = db.CreateSqlBuilder();
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			// Rows are fetched without a field list. Only MatchCount and the playing-seconds
			// fields are written back at the end.
			MatchPlayerPosition[] matchPlayerPositions = MatchPlayerPositionOrm.FindAll(db.Orm, null, sb.ToString(), null, -1);
			foreach (MatchPlayerPosition matchPlayerPosition in matchPlayerPositions) {
				int ourTotalMillisecs = 0;
				// Periods above hardMaxPeriodPtr are never written, even if stints exist for them.
				// A period with no stint gets 0, so earlier values are overwritten.
				for (int periodId = 1; periodId <= hardMaxPeriodPtr; periodId++) {
					Stint stint;
					if (stints.TryGetValue(Tuple.Create(matchPlayerPosition.PlayerId, matchPlayerPosition.PositionId, periodId), out stint)) {
						// Math.Round defaults to rounding half to even, so 1500 ms gives 2 s and
						// 2500 ms also gives 2 s.
						matchPlayerPosition.SetPlayingSecs(periodId, (int)Math.Round(stint.MillisecsToDate / 1000.0));
						// The total uses unrounded milliseconds, so per-period rounding does not
						// affect the share.
						ourTotalMillisecs += stint.MillisecsToDate;
					} else {
						matchPlayerPosition.SetPlayingSecs(periodId, 0);
					}
				}

				// A zero total avoids division by zero, and a player at or above the total is
				// capped at 1.0. Otherwise the share is rounded to two decimals: for example,
				// 1,000,000 of 5,400,000 gives 18.52, which rounds to 19 and becomes 0.19.
				if (totalMillisecs == 0) {
					matchPlayerPosition.MatchCount = 0.0;
				} else if (ourTotalMillisecs >= totalMillisecs) {
					matchPlayerPosition.MatchCount = 1.0;
				} else {
					matchPlayerPosition.MatchCount = Math.Round(100.0 * ourTotalMillisecs / totalMillisecs) / 100.0;
				}
			}

			List<MatchPlayerPositionFieldIndex> updateFields = new List<MatchPlayerPositionFieldIndex>();
			updateFields.Add(MatchPlayerPositionFieldIndex.fldMatchCount);
			updateFields.AddRange(MatchPlayerPosition.GetPlayingSecsFieldIndexes());
			MatchPlayerPositionOrm.UpdateAll(db.Orm, matchPlayerPositions, updateFields);
		}
		
		private static int GetMillisecs(Trx trx, bool useGameClock)
		{
			// Every interval within one call uses the same clock, because useGameClock is passed
			// unchanged through GetStints.
			if (!useGameClock) {
				return trx.Millisecs;
			}
			return trx.GameMillisecs;
		}
#endregion

#region Cricket
		
		/// <summary>
		/// Replays deliveries and events to number batters and bowlers per team and inning, and to
		/// record who fielded and who played. It then clears flags the replay does not confirm,
		/// orders non-batters and non-bowlers after those who did, infers fielding for players
		/// whose team bowled, sets MatchCount, and saves changed rows.
		/// </summary>
		public static void UpdateMatchPlayerPositions_Cricket(DBDatabase db, Match match, MatchLength_Cricket matchLength, MatchPlayer [] matchPlayers, TrxCricket [] trxs)
		{
			// matchPlayers does not necessarily have disinct players in it, so build up a dictionary that is mapped to players
			HashSet<int> nonPitchClubIds = new HashSet<int>();
			// Unknown player ids are skipped. When a player appears twice, a home or away entry
			// (GetTeamIndex >= 0) replaces a stored entry only if the stored one is on neither
			// team.
			Dictionary<int,MatchPlayer> dictMatchPlayers = new Dictionary<int, MatchPlayer>(matchPlayers.Length);
			foreach (MatchPlayer mp in matchPlayers) {
				if (mp.PlayerId != FP.UnknownId) {
					MatchPlayer existingMatchPlayer;
					if( dictMatchPlayers.TryGetValue(mp.PlayerId, out existingMatchPlayer) ) {
						// Prefer any match player on the home or away team over a match player on the pitch team
						if (match.GetTeamIndex(mp.ClubId, false) >= 0 && match.GetTeamIndex(existingMatchPlayer.ClubId, false) < 0) {
							dictMatchPlayers[mp.PlayerId] = mp;
						}
					} else {
						// The club is added only for the first entry seen for a player, and it
						// stays in the set even if that entry is later replaced.
						nonPitchClubIds.Add(mp.ClubId);
						dictMatchPlayers.Add(mp.PlayerId, mp);
					}
				}
			}

			Dictionary<int,MatchPlayer> updated = new Dictionary<int, MatchPlayer>();
			HashSet<Tuple<int,int>> updatedBatsmen = new HashSet<Tuple<int, int>>();
			HashSet<Tuple<int,int>> updatedBowlers = new HashSet<Tuple<int, int>>();
			HashSet<Tuple<int,int>> updatedFielders = new HashSet<Tuple<int, int>>();
			HashSet<int> playersWhoWerePlaying = new HashSet<int>(); // Not all MatchPlayers were playing - some may have no trx regarding them whatsoever

			// Batting and bowling positions restart for each batting team and inning
			int currentTeamBattingId = -1;
			int currentInningId = -1;
			int battingPos = 1;
			int bowlingPos = 1;
			// Only deliveries and events are replayed, sorted by batting team, inning, over and
			// ball, so positions follow order of first appearance. Both counters restart at 1
			// whenever the batting team or inning changes.
			foreach (TrxCricket trx in trxs.Where(t => t.TrxTypeId == TrxCricketTypeId.Delivery || t.TrxTypeId == TrxCricketTypeId.Event).OrderBy(t => t.TeamBattingId).ThenBy(t => t.InningId).ThenBy(t => t.Over).ThenBy(t => t.BallInOver)) {
				if (currentTeamBattingId != trx.TeamBattingId || currentInningId != trx.InningId) {
					currentTeamBattingId = trx.TeamBattingId;
					currentInningId = trx.InningId;
					battingPos = 1;
					bowlingPos = 1;
				}
				if (trx.TrxTypeId == TrxCricketTypeId.Delivery) {
					// The striker is handled before the non-striker. On the first delivery the
					// striker gets 1 and the non-striker 2, and the next new batter gets 3.
					// updatedBatsmen.Add lets each player be numbered once per inning.
					foreach (int batterId in new int[]{trx.StrikerId, trx.NonStrikerId}) {
						Tuple<int,int> indexBA = Tuple.Create(batterId, trx.InningId);
						MatchPlayer batterMatchPlayer;
						if (dictMatchPlayers.TryGetValue(batterId, out batterMatchPlayer) && updatedBatsmen.Add(indexBA)) {
							// A player is added to updated only when the stored position or flag
							// differs, so unchanged rows are not saved because of this step.
							if (batterMatchPlayer.GetSPos_Cricket(trx.InningId) != battingPos || batterMatchPlayer.GetHasBatted_Cricket(trx.InningId) == false) {
								batterMatchPlayer.SetSPos_Cricket(trx.InningId, battingPos);
								batterMatchPlayer.SetHasBatted_Cricket(trx.InningId, true);
								updated[batterId] = batterMatchPlayer;
							}
							playersWhoWerePlaying.Add(batterId);
							++battingPos;
						}
					}

					int bowlerId = trx.BowlerId;
					Tuple<int,int> indexBW = Tuple.Create(bowlerId, trx.InningId);
					MatchPlayer bowlerMatchPlayer;
					// Bowlers are numbered by the first delivery each one bowls in the inning,
					// once per player and inning through updatedBowlers.
					if (dictMatchPlayers.TryGetValue(bowlerId, out bowlerMatchPlayer) && updatedBowlers.Add(indexBW)) {
						if (bowlerMatchPlayer.GetBPos_Cricket(trx.InningId) != bowlingPos || bowlerMatchPlayer.GetHasBowled_Cricket(trx.InningId) == false) {
							bowlerMatchPlayer.SetBPos_Cricket(trx.InningId, bowlingPos);
							bowlerMatchPlayer.SetHasBowled_Cricket(trx.InningId, true);
							updated[bowlerId] = bowlerMatchPlayer;
						}
						playersWhoWerePlaying.Add(bowlerId);
						++bowlingPos;
					}

					// Fielded flags are recorded only for innings up to
					// NumberOfInningsForFieldingStatistics. Bowler, keeper and fielder slots are
					// each marked once per inning through updatedFielders.
					if (trx.InningId <= matchLength.NumberOfInningsForFieldingStatistics) {
						// For bowler and wicket keeper
						foreach (int fielderId in new int[]{trx.BowlerId, trx.WicketKeeperId}) {
							Tuple<int,int> index = Tuple.Create(fielderId, trx.InningId);
							MatchPlayer matchPlayer;
							if (dictMatchPlayers.TryGetValue(fielderId, out matchPlayer) && updatedFielders.Add(index)) {
								if (matchPlayer.GetHasFielded_Cricket(trx.InningId) == false) {
									matchPlayer.SetHasFielded_Cricket(trx.InningId, true);
									updated[fielderId] = matchPlayer;
								}
								playersWhoWerePlaying.Add(fielderId);
							}
						}
						
						// For other fielders
						for (int i = 0; i < 5; ++i) {
							// Ids not found in dictMatchPlayers fail TryGetValue and are ignored.
							int fielderId = trx.GetFielderIdByIndex(i);
							Tuple<int,int> index = Tuple.Create(fielderId, trx.InningId);
							MatchPlayer matchPlayer;
							if (dictMatchPlayers.TryGetValue(fielderId, out matchPlayer) && updatedFielders.Add(index)) {
								if (matchPlayer.GetHasFielded_Cricket(trx.InningId) == false) {
									matchPlayer.SetHasFielded_Cricket(trx.InningId, true);
									updated[fielderId] = matchPlayer;
								}
								playersWhoWerePlaying.Add(fielderId);
							}
						}
					}
				} else if (trx.TrxTypeId == TrxCricketTypeId.Event) {
					// Who actually faced the ball
					if (trx.EventType == EventCricketType.Fielder && (trx.EventMask1 & (TrxCricketEventMask1Values.BallDeadDead | TrxCricketEventMask1Values.StrikerHitIt | TrxCricketEventMask1Values.StrikerMissedIt)) != 0) {
						MatchPlayer matchPlayer;
						// The striker counts as having played but gets no batting position from an
						// event.
						if (dictMatchPlayers.TryGetValue(trx.StrikerId, out matchPlayer)) {
							playersWhoWerePlaying.Add(trx.StrikerId);
						}
					}
				}
			}
			
			// Decide for each team and inning the batting and bowling order of the players who did not bat or bowl
			foreach (int teamId in nonPitchClubIds) {
				// Innings 1 and 2 are fixed here, matching the two sets of position and flag
				// fields saved at the end.
				for (int inningId = 1; inningId <= 2; ++inningId) {
					// Clear batted, bowled and fielded flags that are not confirmed by the transactions
					foreach (var pair_batsman in dictMatchPlayers.Where(mp => mp.Value.ClubId == teamId).OrderBy(mp => mp.Value.GetSPos_Cricket(inningId))) {
						int matchPlayerId = pair_batsman.Key;
						MatchPlayer matchPlayer = pair_batsman.Value;
						bool updatedThisPlayer = false;
						// A flag set on the row survives only if the replay recorded this player
						// for that inning; otherwise it is cleared, so stale values from earlier
						// loads are removed.
						if (matchPlayer.GetHasBatted_Cricket(inningId) && !updatedBatsmen.Contains(Tuple.Create(matchPlayer.PlayerId, inningId))) {
							matchPlayer.SetHasBatted_Cricket(inningId, false);
							updatedThisPlayer = true;
						}
						if (matchPlayer.GetHasBowled_Cricket(inningId) && !updatedBowlers.Contains(Tuple.Create(matchPlayer.PlayerId, inningId))) {
							matchPlayer.SetHasBowled_Cricket(inningId, false);
							updatedThisPlayer = true;
						}
						if (matchPlayer.GetHasFielded_Cricket(inningId) && !updatedFielders.Contains(Tuple.Create(matchPlayer.PlayerId, inningId))) {
							matchPlayer.SetHasFielded_Cricket(inningId, false);
							updatedThisPlayer = true;
						}
						if (updatedThisPlayer) {
							updated[matchPlayerId] = matchPlayer;
						}
					}

					// Set the batting order for players who did not bat, after the players who batted
					int spos = 0;
					// The next free batting position is one above the highest SPos among the
					// team's batters. For example, batters at 1 to 4 give 5; non-batters whose old
					// SPos values are 2, 7 and 9 become 5, 6 and 7.
					foreach (MatchPlayer matchPlayer in dictMatchPlayers.Values.Where(mp => mp.ClubId == teamId && mp.GetHasBatted_Cricket(inningId))) {
						spos = Math.Max(matchPlayer.GetSPos_Cricket(inningId), spos);
					}
					spos = ( spos + 1 );
					// Ordering by the old SPos keeps non-batters in the same relative order when
					// they are renumbered.
					foreach (var pair_notBatted in dictMatchPlayers.Where(mp => mp.Value.ClubId == teamId).OrderBy(mp => mp.Value.GetSPos_Cricket(inningId))) {
						int matchPlayerId = pair_notBatted.Key;
						MatchPlayer matchPlayer = pair_notBatted.Value;
						if (!matchPlayer.GetHasBatted_Cricket(inningId)) {
							if (matchPlayer.GetSPos_Cricket(inningId) != spos) {
								matchPlayer.SetSPos_Cricket(inningId, spos);
								updated[matchPlayerId] = matchPlayer;
							}
							++spos;
						}
					}

					// Set the bowling order for players who did not bowl, after the players who bowled
					// All bowlers must have at least recorded a bowling action. Wicket keepers or fielders do not qualify.
					int bpos = 0;
					// Only HasBowled counts here, and the replay sets it just for players who
					// bowled a delivery.
					foreach (MatchPlayer matchPlayer in dictMatchPlayers.Values.Where(mp => mp.ClubId == teamId && mp.GetHasBowled_Cricket(inningId))) {
						bpos = Math.Max(matchPlayer.GetBPos_Cricket(inningId), bpos);
					}
					bpos = ( bpos + 1 );
					foreach (var pair_notBowled in dictMatchPlayers.Where(mp => mp.Value.ClubId == teamId).OrderBy(mp => mp.Value.GetBPos_Cricket(inningId))) {
						int matchPlayerId = pair_notBowled.Key;
						MatchPlayer matchPlayer = pair_notBowled.Value;
						if (!matchPlayer.GetHasBowled_Cricket(inningId)) {
							if (matchPlayer.GetBPos_Cricket(inningId) != bpos) {
								matchPlayer.SetBPos_Cricket(inningId, bpos);
								updated[matchPlayerId] = matchPlayer;
							}
							++bpos;
						}
					}
				}
			}
			
			// Work out everyone else who did not play
			// Also, verify that players who were updated as playing were actually playing
			{
				// Collects a (bowling team, inning) pair for every delivery, marking teams that
				// bowled in that inning.
				HashSet<Tuple<int,int>> hasGone = new HashSet<Tuple<int, int>>();
				foreach (TrxCricket trx in trxs) {
					const TrxCricketTypeId nextInningTrxTypeId = TrxCricketTypeId.Delivery;
					if (trx.TrxTypeId == nextInningTrxTypeId) {
						Tuple<int,int> index = Tuple.Create(trx.TeamBowlingId, trx.InningId);
						hasGone.Add(index);
					}
				}
				// Unlike the earlier phases, this iterates the raw array, so every entry for a
				// player is checked, duplicates included.
				foreach (MatchPlayer matchPlayer in matchPlayers.Where(mp => mp.PlayerId != FP.UnknownId)) {
					for (int inningId = 1; inningId <= matchLength.NumberOfInningsForFieldingStatistics; ++inningId) {
						if (hasGone.Contains(Tuple.Create(matchPlayer.ClubId, inningId)) && !matchPlayer.GetHasFielded_Cricket(inningId)) {
							// inningId == 2 may not really have gone, so this is not necessarily true in general
							int spos_inning1 = matchPlayer.GetSPos_Cricket(1);
							// A player counts as in the squad when their inning-1 batting position
							// is 1 to 11.
							bool inSquad = (spos_inning1 > 0 && spos_inning1 < 12);
							if (matchPlayer.GetHasBatted_Cricket(inningId) || inSquad) {
								matchPlayer.SetHasFielded_Cricket(inningId, true);
								updated[matchPlayer.PlayerId] = matchPlayer;
							}
						}
					}
				}
				// Verify playing
				foreach (MatchPlayer matchPlayer in matchPlayers.Where(mp => mp.PlayerId != FP.UnknownId)) {
					// Have they played, i.e. ever had a recorded trx in their favour?
					bool matchCount;
					// MatchCount becomes 1 for squad players or anyone seen in the replay, and 0
					// otherwise. It is written only when it changes.
					int spos_inning1 = matchPlayer.GetSPos_Cricket(1);
					bool inSquad = (spos_inning1 > 0 && spos_inning1 < 12);
					if (inSquad) {
						matchCount = true;
					} else {
						matchCount = playersWhoWerePlaying.Contains(matchPlayer.PlayerId);
					}
					int c = (matchCount ? 1 : 0);
					if (matchPlayer.MatchCount != c) {
						matchPlayer.MatchCount = c;
						updated[matchPlayer.PlayerId] = matchPlayer;
					}
				}
				// Nothing is saved when no player changed. Otherwise every changed row is written
				// with the same fixed fields for both innings.
				if (updated.Count > 0) {
					// These fields should be correct only if a match full data load has occurred
					MatchPlayerFieldIndex [] fields = {
						MatchPlayerFieldIndex.fldHasBatted1, MatchPlayerFieldIndex.fldHasBowled1, MatchPlayerFieldIndex.fldHasFielded1, MatchPlayerFieldIndex.fldMatchCount,
						MatchPlayerFieldIndex.fldHasBatted2, MatchPlayerFieldIndex.fldHasBowled2, MatchPlayerFieldIndex.fldHasFielded2,
						MatchPlayerFieldIndex.fldSPos1, MatchPlayerFieldIndex.fldSPos2, MatchPlayerFieldIndex.fldBPos1, MatchPlayerFieldIndex.fldBPos2
					};
					// UpdateAll runs inside the transaction and Commit follows it; the using block
					// disposes the transaction in either case.
					using (RecordDataDBTransaction transaction = RecordDataDB.PrepareTransaction(db)) {
						MatchPlayerOrm.UpdateAll(transaction, updated.Values.ToList(), fields);
						transaction.Commit();
					}
				}
			}
		}
		
		/// <summary>
		/// Applies the same fielding rule as above to a single player and inning, using that
		/// inning's transactions directly.
		/// </summary>
		public static bool CalculateMatchPlayerHasFielded_Cricket(IList<TrxCricket> inningTrxs, MatchPlayer matchPlayer, int inningId)
		{
			// A null or empty list returns false even for squad players, because the squad check
			// comes after this.
			if (inningTrxs == null || inningTrxs.Count == 0) {
				return false;
			}
			
			// On the pitch?
			int spos_inning1 = matchPlayer.GetSPos_Cricket(1);
			bool inSquad = (spos_inning1 > 0 && spos_inning1 < 12);
			if (matchPlayer.GetHasBatted_Cricket(inningId) || inSquad) {
				return true;
			}
			
			// Transactions of any type are checked, and the first one naming the player as bowler,
			// keeper or one of the five fielders returns true.
			foreach (TrxCricket inningTrx in inningTrxs) {
				// Record that this MatchPlayer as bowled/wicket keeped/fielded
				if (inningTrx.BowlerId == matchPlayer.PlayerId) {
					return true;
				} else if (inningTrx.WicketKeeperId == matchPlayer.PlayerId) {
					return true;
				} else {
					for (int i = 0; i < 5; ++i) {
						if (inningTrx.GetFielderIdByIndex(i) == matchPlayer.PlayerId) {
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
#endregion
	}
}
