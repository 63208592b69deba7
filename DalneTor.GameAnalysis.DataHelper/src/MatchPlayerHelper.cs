/*
 * Maintains match-player data through static helpers. It moves one club's player to another player
 * id within a match, deletes team rows and lists player ids. It also recomputes per-period playing
 * seconds and match counts from the home club's transactions, resets run-on status, and renumbers
 * cricket batting and bowling orders. Playing time is computed in a fixed chain:
 * GetPeriodDurations reads the length of each period, GetStints replays on, off, start and end
 * transactions into per-player-per-period Stint records, and UpdateMatchPlayerPlayingTimes
 * combines the two and writes the results in one transaction. No state is kept between calls;
 * every method works on the DBDatabase it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class MatchPlayerHelper
	{
		/// <summary>
		/// Placeholder player id; it gets its own stint in GetStints and is excluded from the
		/// run-on and cricket queries.
		/// </summary>
		private const Int32 UnknownPlayerId = FP.UnknownId;

		#region Change Player

		/// <summary>
		/// Order matters: the target's club-player row is made first, then match, position and
		/// transaction rows are re-pointed from playerIdFrom to playerIdTo. Each statement runs on
		/// its own, with no enclosing transaction.
		/// </summary>
		public static void ChangeMatchPlayer(ProductNumber productNumber, DBDatabase db, Int32 matchId, Int32[] periodIds, Int32 clubId, Int32 playerIdFrom, Int32 playerIdTo)
		{
			// Cricket is rejected before anything is written.
			if (productNumber == ProductNumber.Cricket)
			{
				throw new ArgumentException("MatchPlayerHelper.ChangeMatchPlayer() is not supported for Cricket");
			}

			ClubPlayer clubPlayer = new ClubPlayer();
			// A club-player row for the target is created only when one does not already exist for
			// this club.
			if (!ClubPlayerOrm.Find(clubPlayer, db.Orm, clubId, playerIdTo, false))
			{
				// The source's club row is reused with only PlayerId changed and inserted as a new
				// row, so the source row stays in place.
				if (ClubPlayerOrm.Find(clubPlayer, db.Orm, clubId, playerIdFrom, false))
				{
					clubPlayer.PlayerId = playerIdTo;
					ClubPlayerOrm.AddNew(clubPlayer, db.Orm);
				}
				else
				{
					// With no club row for the source either, a minimal club row is built using
					// the jumper text from the source's match-player row.
					MatchPlayer matchPlayer = new MatchPlayer();
					MatchPlayerOrm.Find(matchPlayer, db.Orm, matchId, clubId, playerIdFrom, true);
					clubPlayer.ClubId = clubId;
					clubPlayer.PlayerId = playerIdTo;
					clubPlayer.JumperText = matchPlayer.JumperText;
					ClubPlayerOrm.AddNew(clubPlayer, db.Orm);
				}
			}

			// The match-player row moves only when the target has none in this match; if the
			// target already has one, the source row is left as is.
			if (!MatchPlayerOrm.Find(new MatchPlayer(), db.Orm, matchId, clubId, playerIdTo, false))
			{
				SqlBuilder sqlBuilder = db.CreateSqlBuilder();
				sqlBuilder.Append("UPDATE ").AppendName("tblMatchPlayer").Append(" SET");
				sqlBuilder.Append(" ").AppendName(MatchPlayerFieldIndex.fldPlayer).Append("=").AppendValue(playerIdTo);
				sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
				sqlBuilder.Append("   AND ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, clubId);
				sqlBuilder.Append("   AND ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, playerIdFrom);
				db.Execute(sqlBuilder.ToString());
			}

			// Position rows follow the same rule: the source's positions move only when the target
			// has no position rows for this match and club.
			SqlBuilder sqlBuilderPos = db.CreateSqlBuilder();
			sqlBuilderPos.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
			sqlBuilderPos.AppendAnd();
			sqlBuilderPos.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldClub, clubId);
			sqlBuilderPos.AppendAnd();
			sqlBuilderPos.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, playerIdTo);
			if (MatchPlayerPositionOrm.FindAll(db.Orm, null, sqlBuilderPos.ToString(), null, -1).Length == 0)
			{
				sqlBuilderPos = db.CreateSqlBuilder();
				sqlBuilderPos.Append("UPDATE ").AppendName("tblMatchPlayerPosition").Append(" SET");
				sqlBuilderPos.Append(" ").AppendName(MatchPlayerPositionFieldIndex.fldPlayer).Append("=").AppendValue(playerIdTo);
				sqlBuilderPos.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldMatch, matchId);
				sqlBuilderPos.Append("   AND ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldClub, clubId);
				sqlBuilderPos.Append("   AND ").AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, playerIdFrom);
				db.Execute(sqlBuilderPos.ToString());
			}

			// Runs one UPDATE per entry; an empty array moves no transactions at all.
			for (Int32 i = 0; i < periodIds.Length; i++)
			{
				SqlBuilder sqlBuilderTrx = db.CreateSqlBuilder();
				sqlBuilderTrx.Append("UPDATE ").AppendName("tblTrx").Append(" SET");
				sqlBuilderTrx.Append(" ").AppendName(TrxFieldIndex.fldPlayer).Append("=").AppendValue(playerIdTo);
				sqlBuilderTrx.Append(" WHERE ").AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
				// A period id of -1 drops the period filter, so that statement moves the player's
				// transactions in every period of the match.
				if (periodIds[i] != -1)
				{
					sqlBuilderTrx.Append("   AND ").AppendNameEqualsValue(TrxFieldIndex.fldPeriod, periodIds[i]);
				}
				sqlBuilderTrx.Append("   AND ").AppendNameEqualsValue(TrxFieldIndex.fldClub, clubId);
				sqlBuilderTrx.Append("   AND ").AppendNameEqualsValue(TrxFieldIndex.fldPlayer, playerIdFrom);
				db.Execute(sqlBuilderTrx.ToString());
			}
		}

		#endregion

		/// <summary>
		/// Removes every match-player row of one club in the match and returns whatever db.Execute
		/// returns.
		/// </summary>
		public static Int32 DeleteTeam(DBDatabase db, int matchId, int clubId)
		{
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Append("DELETE"); //  FROM "tblMatchPlayer" WHERE "MatchId"=? AND "ClubId"=?
			sqlBuilder.Append("  FROM ").AppendName("tblMatchPlayer");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
			sqlBuilder.Append("   AND ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, clubId);
			return db.Execute(sqlBuilder.ToString());
		}

		public static Int32 DeletePlayersOnNoTeam(DBDatabase db, int matchId, ICollection<int> clubIds)
		{
			// An empty club list returns 0 without deleting, so it never turns into a NOT IN over
			// no values that would remove every row of the match.
			if (clubIds.Count == 0)
			{
				return 0;
			}
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Append("DELETE"); //  FROM "tblMatchPlayer" WHERE "MatchId"=? AND "ClubId" NOT IN ( ... )
			sqlBuilder.Append("  FROM ").AppendName("tblMatchPlayer");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
			sqlBuilder.Append("   AND ").AppendNameNotIn(MatchPlayerFieldIndex.fldClub, clubIds);
			return db.Execute(sqlBuilder.ToString());
		}

		public static Int32[] GetPlayers(DBDatabase db, Int32 matchId, Int32 clubId)
		{
			// Defaults the ordering to the jumper field.
			return GetPlayers(db, matchId, clubId, new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldJumper });
		}

		/// <summary>
		/// A matchId or clubId of -1 drops that filter; the separator is added only after the first
		/// condition, so with both at -1 the where text is empty.
		/// </summary>
		public static Int32[] GetPlayers(DBDatabase db, Int32 matchId, Int32 clubId, IEnumerable<MatchPlayerFieldIndex> orderByFieldIndexes)
		{
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			String separator = String.Empty;
			if (matchId != -1)
			{
				sqlBuilder.Append(separator).AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
				separator = " AND ";
			}
			if (clubId != -1)
			{
				sqlBuilder.Append(separator).AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, clubId);
				separator = " AND ";
			}

			// The HashSet keeps each player id once, for example a player id found under both
			// clubs when clubId is -1.
			HashSet<Int32> valueSet = new HashSet<Int32>(Array.ConvertAll(MatchPlayerOrm.FindAll(db.Orm,
				new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldPlayer }, sqlBuilder.ToString(), orderByFieldIndexes, -1),
				delegate(MatchPlayer matchPlayer) { return matchPlayer.PlayerId; }));
			Int32[] idsArray = new Int32[valueSet.Count];
			valueSet.CopyTo(idsArray);
			return idsArray;
		}

		#region Update Match Play Counts

		/// <summary>
		/// Durations must be computed first and stints second, because the last step needs both.
		/// Only periods 1 to hardMaxPeriodPtr are written.
		/// </summary>
		public static void UpdateMatchCounts(DBDatabase db, int matchId,
			int normalMaxPeriodId, Int32 hardMaxPeriodPtr, Int32 maxMinsPerPeriod,
			ICollection<String> onTrxTypes, ICollection<String> offTrxTypes,
			String startPeriodTrxType, String endPeriodTrxType, bool useGameClock, bool clampPlayingSecsInPeriod)
		{
			Dictionary<Int32, Int32> periodDurations = GetPeriodDurations(db, matchId, maxMinsPerPeriod, endPeriodTrxType, useGameClock, clampPlayingSecsInPeriod);
			Dictionary<Tuple<Int32, Int32>, Stint> stints = GetStints(db, matchId, maxMinsPerPeriod, onTrxTypes, offTrxTypes, startPeriodTrxType, endPeriodTrxType, useGameClock, clampPlayingSecsInPeriod);
			UpdateMatchPlayerPlayingTimes(db, matchId, hardMaxPeriodPtr, stints, periodDurations);
		}

		/// <summary>
		/// Builds a map from period id to period length in milliseconds. The clock reading on each
		/// home end-period transaction is taken as that period's length. With clamping and
		/// maxMinsPerPeriod 20, an end at 1,250,000 becomes 1,200,000. When several end
		/// transactions share a period, the largest reading is kept.
		/// </summary>
		internal static Dictionary<Int32, Int32> GetPeriodDurations(DBDatabase db, Int32 matchId, Int32 maxMinsPerPeriod, String endPeriodTrxType, bool useGameClock, bool clampPlayingSecsInPeriod)
		{
			Dictionary<Int32, Int32> periodDurations = new Dictionary<Int32, Int32>();
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
			sqlBuilder.AppendAnd();
			sqlBuilder.AppendNameEqualsValue(TrxFieldIndex.fldClub, (Int32)ClubType.Home);
			sqlBuilder.AppendAnd();
			sqlBuilder.AppendNameEqualsValue(TrxFieldIndex.fldTrxType, endPeriodTrxType);
			foreach (Trx trx in TrxOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), null, -1))
			{
				Int32 millisecs = GetMillisecs(trx, useGameClock);
				if (clampPlayingSecsInPeriod)
				{
					millisecs = Math.Min(millisecs, 60 * 1000 * maxMinsPerPeriod);
				}

				Int32 prevMillisecs;
				if (periodDurations.TryGetValue(trx.PeriodId, out prevMillisecs))
				{
					millisecs = Math.Max(millisecs, prevMillisecs);
				}

				periodDurations[trx.PeriodId] = millisecs;
			}

			return periodDurations;
		}

		/// <summary>
		/// Builds a map keyed by (player id, period id). Every match player, plus the placeholder
		/// id, is seeded as on in period 1 from time 0. As a result, a player with no transactions
		/// in period 1 is credited with the whole period when it ends.
		/// </summary>
		private static Dictionary<Tuple<Int32, Int32>, Stint> GetStints(DBDatabase db, Int32 matchId, Int32 maxMinsPerPeriod, ICollection<String> onTrxTypes, ICollection<String> offTrxTypes, String startPeriodTrxType, String endPeriodTrxType, bool useGameClock, bool clampPlayingSecsInPeriod)
		{
			Dictionary<Tuple<Int32, Int32>, Stint> stints = new Dictionary<Tuple<Int32, Int32>, Stint>();
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Length = 0;
			sqlBuilder.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
			foreach (MatchPlayer matchPlayer in MatchPlayerOrm.FindAll(db.Orm, new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldPlayer }, sqlBuilder.ToString(), null, -1))
			{
				Stint stint = new Stint(matchPlayer.PlayerId, 1, true, 0, 0);
				if (!stints.ContainsKey(stint.Key))
				{
					stints.Add(stint.Key, stint);
				}
			}
			{
				// The placeholder id is seeded just like a match player, so transactions booked to
				// it accumulate time as well.
				Stint stint = new Stint(UnknownPlayerId, 1, true, 0, 0);
				if (!stints.ContainsKey(stint.Key))
				{
					stints.Add(stint.Key, stint);
				}

				// Fetches the start, end, on and off types together, ordered by period and then
				// id, so the replay runs in recorded order within each period.
				HashSet<String> trxTypes = new HashSet<String>();
				trxTypes.Add(startPeriodTrxType);
				trxTypes.Add(endPeriodTrxType);
				trxTypes.UnionWith(onTrxTypes);
				trxTypes.UnionWith(offTrxTypes);

				sqlBuilder.Length = 0;
				sqlBuilder.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
				sqlBuilder.AppendAnd();
				sqlBuilder.AppendNameEqualsValue(TrxFieldIndex.fldClub, (Int32)ClubType.Home);
				sqlBuilder.AppendAnd();
				sqlBuilder.AppendNameIn(TrxFieldIndex.fldTrxType, trxTypes);
				foreach (Trx trx in TrxOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), new TrxFieldIndex[] { TrxFieldIndex.fldPeriod, TrxFieldIndex.fldId }, -1))
				{
					// If a type is listed as both on and off, or is also the start type, the on
					// branch wins because it is checked first.
					if (onTrxTypes.Contains(trx.TrxType))
					{
						Tuple<Int32, Int32> key = Tuple.Create(trx.PlayerId, trx.PeriodId);
						if (!stints.TryGetValue(key, out stint))
						{
							// An on transaction for a player with no stint in this period starts a
							// new one; in every case the came-on time is reset to this
							// transaction's clock.
							stint = new Stint(trx.PlayerId, trx.PeriodId, true, GetMillisecs(trx, useGameClock), 0);
							stints.Add(key, stint);
						}
						stint.IsOn = true;
						stint.CameOnAtMillisecs = GetMillisecs(trx, useGameClock);
						stints[key] = stint;
					}
					else if (offTrxTypes.Contains(trx.TrxType))
					{
						// An off transaction adds the time since the player came on. For example,
						// on at 300,000 and off at 900,000 adds 600,000. A stint created here
						// starts with its came-on time equal to this transaction's clock, so it
						// adds 0.
						Tuple<Int32, Int32> key = Tuple.Create(trx.PlayerId, trx.PeriodId);
						if (!stints.TryGetValue(key, out stint))
						{
							stint = new Stint(trx.PlayerId, trx.PeriodId, false, GetMillisecs(trx, useGameClock), 0);
							stints.Add(key, stint);
						}
						stint.IsOn = false;
						stint.MillisecsToDate += GetMillisecs(trx, useGameClock) - stint.CameOnAtMillisecs;
						stint.CameOnAtMillisecs = GetMillisecs(trx, useGameClock);
						stints[key] = stint;
					}
					else if (trx.TrxType == startPeriodTrxType)
					{
						// Period 1 is already seeded, so only later periods need carry-over.
						if (trx.PeriodId > 1)
						{
							// New stints are gathered in a list first, because adding to the
							// dictionary while enumerating it would throw
							// InvalidOperationException.
							List<Stint> newStints = new List<Stint>();
							foreach (KeyValuePair<Tuple<Int32, Int32>, Stint> kvp in stints)
							{
								Stint s = kvp.Value;
								// Players still on when the previous period ended start this
								// period on, from time 0.
								if (s.PeriodId == trx.PeriodId - 1 && s.IsOn)
								{
									newStints.Add(new Stint(s.PlayerId, trx.PeriodId, true, 0, 0));
								}
							}
							foreach (Stint s in newStints)
							{
								if (!stints.ContainsKey(s.Key))
								{
									stints.Add(s.Key, s);
								}
							}
						}
					}
					else if (trx.TrxType == endPeriodTrxType)
					{
						// Stint is a class, so changing s here updates the entry held in the
						// dictionary without altering the dictionary during enumeration. IsOn
						// stays true so the next start-period carries the player over.
						foreach (KeyValuePair<Tuple<Int32, Int32>, Stint> kvp in stints)
						{
							Stint s = kvp.Value;
							if (s.PeriodId == trx.PeriodId && s.IsOn)
							{
								s.MillisecsToDate += GetMillisecs(trx, useGameClock) - s.CameOnAtMillisecs;
							}
						}
					}
				}

				// Clamp ALL final playing times to maximum period duration
				if (clampPlayingSecsInPeriod)
				{
					// This value is in milliseconds, for example 1,200,000 for a 20-minute limit.
					// Each stint's total is capped at it.
					Int32 playingSecsMax = 60 * 1000 * maxMinsPerPeriod;
					foreach (KeyValuePair<Tuple<Int32, Int32>, Stint> kvp in stints)
					{
						Stint s = kvp.Value;
						s.MillisecsToDate = Math.Min(s.MillisecsToDate, playingSecsMax);
					}
				}

				return stints;
			}
		}

		/// <summary>
		/// Sums all period lengths into the match total, then writes rounded seconds per period for
		/// every match player. Periods with no stint get 0; stints beyond hardMaxPeriodPtr are
		/// neither written nor counted.
		/// </summary>
		private static void UpdateMatchPlayerPlayingTimes(DBDatabase db, int matchId, int hardMaxPeriodPtr, Dictionary<Tuple<Int32, Int32>, Stint> stints, Dictionary<Int32, Int32> periodDurations)
		{
			Int32 totalMillisecs = 0;
			foreach (Int32 duration in periodDurations.Values)
			{
				totalMillisecs += duration;
			}

			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
			MatchPlayer[] matchPlayers = MatchPlayerOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), null, -1);
			foreach (MatchPlayer matchPlayer in matchPlayers)
			{
				Int32 ourTotalMillisecs = 0;
				for (Int32 periodId = 1; periodId <= hardMaxPeriodPtr; periodId++)
				{
					Tuple<Int32, Int32> key = Tuple.Create(matchPlayer.PlayerId, periodId);
					Stint stint;
					if (stints.TryGetValue(key, out stint))
					{
						// Math.Round uses banker's rounding by default, so 2,500 ms gives 2
						// seconds and 3,500 ms gives 4.
						matchPlayer.SetPlayingSecs(periodId, (Int32)Math.Round(stint.MillisecsToDate / 1000.0));
						ourTotalMillisecs += stint.MillisecsToDate;
					}
					else
					{
						matchPlayer.SetPlayingSecs(periodId, 0);
					}
				}

				// MatchCount

				if (totalMillisecs == 0)
				{
					// No recorded period lengths gives every player a count of 0.
					matchPlayer.MatchCount = 0.0;
				}
				else if (ourTotalMillisecs >= totalMillisecs)
				{
					// Time at or above the total is capped at a full count of 1.0.
					matchPlayer.MatchCount = 1.0;
				}
				else
				{
					// Rounds the share to two decimals. For example, 1,234,567 of 2,400,000 is
					// 51.44 percent, which gives 0.51.
					matchPlayer.MatchCount = Math.Round(100.0 * ourTotalMillisecs / totalMillisecs) / 100.0;
				}
			}

			// Only the match count and six playing-seconds columns are written; other columns of
			// the loaded rows are not updated.
			MatchPlayerFieldIndex[] updateFields = new MatchPlayerFieldIndex[] {
				MatchPlayerFieldIndex.fldMatchCount,
				MatchPlayerFieldIndex.fldPlayingSecs1,
				MatchPlayerFieldIndex.fldPlayingSecs2,
				MatchPlayerFieldIndex.fldPlayingSecs3,
				MatchPlayerFieldIndex.fldPlayingSecs4,
				MatchPlayerFieldIndex.fldPlayingSecs5,
				MatchPlayerFieldIndex.fldPlayingSecs6,
			};
			// All players are written in one transaction, committed after every update has been
			// queued.
			using (RecordDataDBTransaction matchTrans = RecordDataDB.PrepareTransaction(db))
			{
				MatchPlayerOrm.UpdateAll(matchTrans, matchPlayers, updateFields);
				matchTrans.Commit();
			}
		}

		/// <summary>
		/// Accumulates one player's time in one period. CameOnAtMillisecs is the clock reading of
		/// the last on or period start, and MillisecsToDate is the running total.
		/// </summary>
		private sealed class Stint
		{
			public readonly Int32 PlayerId;
			public readonly Int32 PeriodId;
			public Boolean IsOn;
			public Int32 CameOnAtMillisecs;
			public Int32 MillisecsToDate;

			public Stint(Int32 playerId, Int32 periodId, Boolean isOn, Int32 cameOnAtMillisecs, Int32 millisecsToDate)
			{
				this.PlayerId = playerId;
				this.PeriodId = periodId;
				this.IsOn = isOn;
				this.CameOnAtMillisecs = cameOnAtMillisecs;
				this.MillisecsToDate = millisecsToDate;
			}

			/// <summary>
			/// A new Tuple is made on each call; Tuple compares by value, so it matches the keys
			/// stored in the dictionary.
			/// </summary>
			public Tuple<Int32, Int32> Key
			{
				get { return Tuple.Create(this.PlayerId, this.PeriodId); }
			}
		}


		/// <summary>
		/// Selects which clock a transaction reading comes from: Millisecs when useGameClock is
		/// false, GameMillisecs otherwise.
		/// </summary>
		private static Int32 GetMillisecs(Trx trx, bool useGameClock)
		{
			if (useGameClock == false)
			{
				return trx.Millisecs;
			}
			else
			{
				return trx.GameMillisecs;
			}
		}

		#endregion

		#region Update Run On Status

		/// <summary>
		/// Acts only when the match has at least one home interchange-on transaction. Otherwise no
		/// status changes at all.
		/// </summary>
		public static void UpdateRunOnStatus(DBDatabase db, Int32 matchId, String trxTypeInterchangeOn, String trxTypeInterchangeOff)
		{
			SqlBuilder sqlBuilderTrx = db.CreateSqlBuilder();
			sqlBuilderTrx.Length = 0;
			sqlBuilderTrx.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
			sqlBuilderTrx.AppendAnd();
			sqlBuilderTrx.AppendNameEqualsValue(TrxFieldIndex.fldClub, (Int32)ClubType.Home);
			sqlBuilderTrx.AppendAnd();
			sqlBuilderTrx.AppendNameEqualsValue(TrxFieldIndex.fldTrxType, trxTypeInterchangeOn);
			// A row limit of 1 is enough, since only the existence of such a transaction matters.
			if (TrxOrm.FindAll(db.Orm, new TrxFieldIndex[] { TrxFieldIndex.fldId }, sqlBuilderTrx.ToString(),
				null, 1).Length != 0)
			{
				sqlBuilderTrx.Length = 0;
				sqlBuilderTrx.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
				sqlBuilderTrx.AppendAnd();
				sqlBuilderTrx.AppendNameNotEqualsValue(MatchPlayerFieldIndex.fldPlayer, UnknownPlayerId);
				// Loads both clubs' match players, so the home interchange-off ids below are
				// matched by player id alone.
				MatchPlayer[] matchPlayers = MatchPlayerOrm.FindAll(db.Orm,
					new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer, MatchPlayerFieldIndex.fldIsRunOn },
					sqlBuilderTrx.ToString(), null, -1);

				sqlBuilderTrx.Length = 0;
				sqlBuilderTrx.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
				sqlBuilderTrx.AppendAnd();
				sqlBuilderTrx.AppendNameEqualsValue(TrxFieldIndex.fldClub, (Int32)ClubType.Home);
				sqlBuilderTrx.AppendAnd();
				sqlBuilderTrx.AppendNameEqualsValue(TrxFieldIndex.fldTrxType, trxTypeInterchangeOff);
				// The player ids collected are those with a home interchange-off trx in the
				// match. Those players become YesInterchange, and everyone else becomes
				// YesNonInterchange.
				Int32[] interchangeOffPlayerIds = Array.ConvertAll(TrxOrm.FindAll(db.Orm,
					new TrxFieldIndex[] { TrxFieldIndex.fldPlayer }, sqlBuilderTrx.ToString(),
					null, -1, true), delegate(Trx trx) { return trx.PlayerId; });


				// Transaction...
				using (RecordDataDBTransaction trans = RecordDataDB.PrepareTransaction(db))
				{
					MatchPlayerFieldIndex[] updateFields = new MatchPlayerFieldIndex[] {
						MatchPlayerFieldIndex.fldIsRunOn,
					};

					foreach (MatchPlayer matchPlayer in matchPlayers)
					{
						// A listed player who is already not RunOn keeps their status; only RunOn
						// changes to Interchange.
						if (Array.IndexOf(interchangeOffPlayerIds, matchPlayer.PlayerId) >= 0)
						{
							if (matchPlayer.RunOnStatus == MatchPlayerRunOnStatus.RunOn)
							{
								matchPlayer.RunOnStatus = MatchPlayerRunOnStatus.Interchange;
								MatchPlayerOrm.Update(matchPlayer, trans, updateFields);
							}
						}
						else if (matchPlayer.RunOnStatus != MatchPlayerRunOnStatus.RunOn)
						{
							matchPlayer.RunOnStatus = MatchPlayerRunOnStatus.RunOn;
							MatchPlayerOrm.Update(matchPlayer, trans, updateFields);
						}
					}

					trans.Commit();
				}
			}
		}

		#endregion

		#region RecalculatePositions ...

		/// <summary>
		/// Recalculates and updates match player positions, returning changes. This function is specific for cricket.
		/// </summary>
		public static List<MatchPlayer> RecalculatePositions_Cricket(DBDatabase db, Int32 matchId, Int32 teamBattingId, Int32 inningId)
		{
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();

			// 1. Load all trx as batter and bowler id's for the inning
			sqlBuilder.Length = 0;
			// Only delivery transactions are read, ordered by over, ball and id, so ids appear in
			// the order the balls were bowled.
			sqlBuilder.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
			sqlBuilder.AppendAnd();
			sqlBuilder.AppendNameEqualsValue(TrxCricketFieldIndex.fldTeamBatting, teamBattingId);
			sqlBuilder.AppendAnd();
			sqlBuilder.AppendNameEqualsValue(TrxCricketFieldIndex.fldInning, inningId);
			sqlBuilder.AppendAnd();
			sqlBuilder.AppendNameEqualsValue(TrxCricketFieldIndex.fldTrxTypeId, TrxCricketTypeId.Delivery);
			TrxCricketFieldIndex[] orderBy = new TrxCricketFieldIndex[] { TrxCricketFieldIndex.fldOver, TrxCricketFieldIndex.fldBallInOver, TrxCricketFieldIndex.fldId };
			TrxCricket[] trxCrickets = TrxCricketOrm.FindAll(db.Orm, new TrxCricketFieldIndex[] { TrxCricketFieldIndex.fldStriker, TrxCricketFieldIndex.fldNonStriker, TrxCricketFieldIndex.fldBowler }, sqlBuilder.ToString(), orderBy, -1);

			// 2. Load all match players for the match
			sqlBuilder.Length = 0;
			sqlBuilder.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
			sqlBuilder.AppendAnd();
			sqlBuilder.AppendNameNotEqualsValue(MatchPlayerFieldIndex.fldPlayer, UnknownPlayerId);
			// The placeholder player is excluded, but its id can still appear in the delivery list
			// and take a batting or bowling slot.
			MatchPlayer[] matchPlayers = MatchPlayerOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), null, -1);

			// 3. Calculate batting positions
			List<MatchPlayer> changedMatchPlayers = new List<MatchPlayer>();
			// Each batter is listed once, in order of first appearance; at each delivery the
			// striker is checked before the non-striker.
			List<Int32> batterIds = new List<Int32>();
			foreach (TrxCricket tc in trxCrickets)
			{
				foreach (Int32 batterId in new Int32[] { tc.StrikerId, tc.NonStrikerId })
				{
					if (!batterIds.Contains(batterId))
					{
						batterIds.Add(batterId);
					}
				}
			}

			// Batting-side players are sorted by their current order in this inning and then by
			// the other inning, so players who have not batted keep their relative order.
			IOrderedEnumerable<MatchPlayer> sortedMatchPlayers = matchPlayers
				.Where(delegate(MatchPlayer mp) { return mp.ClubId == teamBattingId; })
				.OrderBy(delegate(MatchPlayer mp) { return mp.GetSPos_Cricket(inningId); })
				.ThenBy(delegate(MatchPlayer mp) { return mp.GetSPos_Cricket(inningId == 1 ? 2 : 1); });
			// Players who have not batted are numbered after every listed batter. With 3 batter
			// ids, the player at index 1 gets 2, and non-batters get 4, 5 and so on in sorted
			// order.
			Int32 nextBatterPos = batterIds.Count;
			foreach (MatchPlayer mp in sortedMatchPlayers)
			{
				Boolean hasBatted;
				Int32 newPos;
				Int32 batterIndex = batterIds.IndexOf(mp.PlayerId);
				if (batterIndex >= 0)
				{
					newPos = batterIndex + 1;
					hasBatted = true;
				}
				else
				{
					newPos = nextBatterPos + 1;
					nextBatterPos++;
					hasBatted = false;
				}
				Boolean dirty = false;
				if (mp.GetSPos_Cricket(inningId) != newPos)
				{
					mp.SetSPos_Cricket(inningId, newPos);
					dirty = true;
				}
				if (mp.GetHasBatted_Cricket(inningId) != hasBatted)
				{
					mp.SetHasBatted_Cricket(inningId, hasBatted);
					dirty = true;
				}
				if (dirty)
				{
					// A clone of each changed player is added; the two loops cover different
					// clubs, so no player is added twice.
					changedMatchPlayers.Add(mp.Clone());
				}
			}

			IOrderedEnumerable<MatchPlayer> sortedMatchPlayers2;
			List<Int32> bowlerIds = new List<Int32>();
			{
				// Bowlers are listed once each, in order of their first delivery.
				foreach (TrxCricket tc in trxCrickets)
				{
					if (!bowlerIds.Contains(tc.BowlerId))
					{
						bowlerIds.Add(tc.BowlerId);
					}
				}

				// Fielding-side players are sorted by bowling order in this inning, then the other
				// inning, then batting order in inning 1.
				sortedMatchPlayers2 = matchPlayers
					.Where(delegate(MatchPlayer mp) { return mp.ClubId != teamBattingId; })
					.OrderBy(delegate(MatchPlayer mp) { return mp.GetBPos_Cricket(inningId); })
					.ThenBy(delegate(MatchPlayer mp) { return mp.GetBPos_Cricket(inningId == 1 ? 2 : 1); })
					.ThenBy(delegate(MatchPlayer mp) { return mp.GetSPos_Cricket(1); });
			}
			Int32 nextBowlerPos;
			nextBowlerPos = bowlerIds.Count;
			foreach (MatchPlayer mp in sortedMatchPlayers2)
			{
				Boolean hasBowled;
				Int32 newPos;
				Int32 bowlerIndex = bowlerIds.IndexOf(mp.PlayerId);
				if (bowlerIndex >= 0)
				{
					newPos = bowlerIndex + 1;
					hasBowled = true;
				}
				else
				{
					// Numbering for players who have not bowled follows the same scheme as for
					// batters, starting after the last listed bowler.
					newPos = nextBowlerPos + 1;
					nextBowlerPos++;
					hasBowled = false;
				}
				Boolean dirty = false;
				if (mp.GetBPos_Cricket(inningId) != newPos)
				{
					mp.SetBPos_Cricket(inningId, newPos);
					dirty = true;
				}
				if (mp.GetHasBowled_Cricket(inningId) != hasBowled)
				{
					mp.SetHasBowled_Cricket(inningId, hasBowled);
					dirty = true;
				}
				if (dirty)
				{
					changedMatchPlayers.Add(mp.Clone());
				}
			}

			// With no changes, no transaction is opened and an empty list is returned.
			if (changedMatchPlayers.Count > 0)
			{
				// 4. Update matchplayer table
				using (RecordDataDBTransaction tran = RecordDataDB.PrepareTransaction(db))
				{
					// Any inningId other than 1 selects the second-inning columns. The same four
					// columns are written for changed players of both teams.
					MatchPlayerFieldIndex sposOur = inningId == 1 ? MatchPlayerFieldIndex.fldSPos1 : MatchPlayerFieldIndex.fldSPos2;
					MatchPlayerFieldIndex sposOp = inningId == 1 ? MatchPlayerFieldIndex.fldFirstFielderPos : MatchPlayerFieldIndex.fldSecondFielderPos;
					MatchPlayerFieldIndex bposOur = inningId == 1 ? MatchPlayerFieldIndex.fldBPos1 : MatchPlayerFieldIndex.fldBPos2;
					MatchPlayerFieldIndex bposOp = inningId == 1 ? MatchPlayerFieldIndex.fldFirstFielderBowlerPos : MatchPlayerFieldIndex.fldSecondFielderBowlerPos;
					MatchPlayerOrm.UpdateAll(tran, changedMatchPlayers, new MatchPlayerFieldIndex[] { sposOur, bposOur, sposOp, bposOp });
					tran.Commit();
				}
			}

			return changedMatchPlayers;
		}

		#endregion

	}
}
