/*
 * Provides static helpers over match records: lookups, transaction recounts, match deletion and
 * match comparison. Matches and their clubs are loaded through SQL filter fragments built with the
 * database's SQL builder. Transaction rows are recounted into count fields on the match, and only
 * the fields that changed are written back. DeleteMatch clears transaction, summary and trace rows
 * by match, call and period, then either rebuilds the kept match's started flag, result and player
 * counts or deletes the match with its dependent rows. GetCompareTextInternal walks two copies of
 * a match, checking fields in a fixed order, and either stops at the first difference or lists
 * them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Data;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static partial class MatchHelper
	{
		/// <summary>
		/// Loads one match, then fetches the clubs for its two team ids with a single IN query and
		/// returns them keyed by ClubId. Both ids go into a HashSet, so a match whose two team ids
		/// are equal yields one query value and one dictionary entry.
		/// </summary>
		public static Dictionary<int, Club> MatchIdToClubs(DBDatabase db, int matchId)
		{
			var match = new Match();
			// The match must be loaded first because the club ids come from its two team slots.
			MatchOrm.Find(match, db.Orm, matchId, true);

			var clubIds = new HashSet<int>() { match.GetTeamId(0), match.GetTeamId(1) };
			var sb = db.CreateSqlBuilder();
			sb.AppendNameIn(ClubFieldIndex.fldClub, clubIds);
			return	ClubOrm.FindAll(db.Orm, null, sb.ToString(), null, -1).ToDictionary(c => c.ClubId);
		}

		/// <summary>
		/// Does the same as MatchIdToClubs for many matches: all matches are loaded in one query,
		/// and the team ids of every match are merged into one set. Each club is therefore fetched
		/// once, however many of the matches it plays in.
		/// </summary>
		public static Dictionary<int, Club> MatchIdsToClubs(DBDatabase db, ICollection<int> matchIds)
		{
			var matches = MatchIdsToMatches(db, matchIds);

			var clubIds = new HashSet<int>();
			// Both team slots of every match are merged, so a club that appears as team A in one
			// match and team B in another is still a single key.
			clubIds.UnionWith(matches.Values.Select(m => m.GetTeamId(0)));
			clubIds.UnionWith(matches.Values.Select(m => m.GetTeamId(1)));

			var sb = db.CreateSqlBuilder();
			sb.AppendNameIn(ClubFieldIndex.fldClub, clubIds);
			return ClubOrm.FindAll(db.Orm, null, sb.ToString(), null, -1).ToDictionary(c => c.ClubId);
		}

		/// <summary>
		/// Fetches every match whose id is in matchIds with one IN query, keyed by MatchId. Ids
		/// with no row are simply absent from the result; callers must not assume one entry per
		/// requested id.
		/// </summary>
		public static Dictionary<int, Match> MatchIdsToMatches(DBDatabase db, ICollection<int> matchIds)
		{
			var sb = db.CreateSqlBuilder();
			sb.AppendNameIn(MatchFieldIndex.fldMatch, matchIds);
			return MatchOrm.FindAll(db.Orm, null, sb.ToString(), null, -1).ToDictionary(m => m.MatchId);
		}

		/// <summary>
		/// Sets CurrentDbVersion on every listed match and writes that single column back. An empty
		/// collection returns before any query is built.
		/// </summary>
		public static void UpdateMatchesCurrentDbVersion(DBDatabase db, ICollection<int> matchIdsToUpdate, int currentDbVersion)
		{
			// Assume dbVersionMax values are out of date so just force an update!

			if (matchIdsToUpdate.Count > 0)
			{
				var sb = db.CreateSqlBuilder();
				sb.AppendNameIn(MatchFieldIndex.fldMatch, matchIdsToUpdate);
				// Only the id and version columns are read, which keeps each loaded record small,
				// and the id lets each record be matched back to its row when it is saved.
				var matchesToUpdate = MatchOrm.FindAll
				(
					db.Orm,
					new MatchFieldIndex[]
					{
						MatchFieldIndex.fldMatch,
						MatchFieldIndex.fldCurrentDbVersion,
					},
					sb.ToString(),
					null,
					-1
				);
				
				UpdateMatchesCurrentDbVersion(db, matchesToUpdate, currentDbVersion);
			}
		}

		/// <summary>
		/// Stamps the given version onto each loaded record in memory, then writes only the
		/// CurrentDbVersion column for all of them inside one transaction. Commit is reached only
		/// when UpdateAll returns normally; if it throws, the using block disposes the transaction
		/// without that commit.
		/// </summary>
		private static void UpdateMatchesCurrentDbVersion(DBDatabase db, IList<Match> matchesToUpdate, int currentDbVersion)
		{
			if (matchesToUpdate.Count > 0)
			{
				foreach (var match in matchesToUpdate)
				{
					match.CurrentDbVersion = currentDbVersion;
				}
				// The transaction is prepared only after every record has been changed, so the
				// in-memory loop needs no database work.
				using (var tran = RecordDataDB.PrepareTransaction(db))
				{
					MatchOrm.UpdateAll
					(
						tran,
						matchesToUpdate,
						new MatchFieldIndex[]
						{
							MatchFieldIndex.fldCurrentDbVersion,
						}
					);
					tran.Commit();
				}
			}
		}
	
		/// <summary>
		/// Reloads one match, counts its transaction rows and saves only the count fields whose
		/// values changed. Cricket reads its own transaction table and fills four per-team,
		/// per-inning counts; other products read the standard table and fill standard and overcode
		/// counts.
		/// </summary>
		public static void UpdateTrxCounts(DBDatabase db, int matchId, bool isCricket)
		{
			var match = new Match();
			MatchOrm.Find(match, db.Orm, matchId, true);

			var sb = db.CreateSqlBuilder();
			IList<MatchFieldIndex> modifiedFields;
			if (isCricket)
			{
				sb.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
				// Only batting team and inning are fetched, which are the two values the cricket
				// counting overload reads.
				var trxs = TrxCricketOrm.FindAll
				(
					db.Orm, 
					new TrxCricketFieldIndex []
					{
						TrxCricketFieldIndex.fldTeamBatting,
						TrxCricketFieldIndex.fldInning,
					},
					sb.ToString(),	
					null,
					-1
				);
				// The overload is chosen by the element type of trxs: TrxCricket here and Trx in
				// the other branch.
				modifiedFields = UpdateTrxCounts(match, trxs);
			}
			else
			{
				sb.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
				// Only the transaction type column is needed, because the standard overload
				// classifies rows by the prefix of TrxType.
				var trxs = TrxOrm.FindAll
				(
					db.Orm,
					new TrxFieldIndex[]
					{
						TrxFieldIndex.fldTrxType,
					},
					sb.ToString(),
					null,
					-1
				);
				modifiedFields = UpdateTrxCounts(match, trxs);
			}

			// An empty list means every stored count already matched, so no write is issued.
			if (modifiedFields.Count > 0)
			{
				MatchOrm.Update(match, db.Orm, modifiedFields);
			}
		}

		/// <summary>
		/// Maps a team and an inningId of 1 or 2 to a batting sequence number of 1 to 4, and
		/// returns 5 for any other inningId. For inning 1, the team that batted in match inning
		/// slot 1 gets 1 and the other team gets 2. For inning 2, the team that batted in slot 3
		/// gets 3 and the other gets 4. For example, with team 20 batting in slot 1, team 20 in
		/// inning 1 gives 1 and team 30 gives 2.
		/// </summary>
		public static int BattingInningSequenceNumber(Match match, int teamBattingId, int inningId)
		{
			switch (inningId)
			{
				case 1:
				{
					if (teamBattingId != match.GetTeamBattingByInning_Cricket(1))
					{
						return 2;
					}
					else
					{
						return 1;
					}
				}

				case 2:
				{
					if (teamBattingId != match.GetTeamBattingByInning_Cricket(3))
					{
						return 4;
					}
					else
					{
						return 3;
					}
				}

				default:
				{
					return 5;
				}
			}
		}

		/// <summary>
		/// Maps a team and an inningId of 1 or 2 to a bowling sequence number of 1 to 4, and
		/// returns 5 otherwise. For inning 1, a team other than the one that batted in slot 3 gets
		/// 1, and that team gets 2. For inning 2, a team other than the one that batted in slot 2
		/// gets 3, and that team gets 4. For example, with team 30 batting in slot 3, team 20 in
		/// inning 1 gives 1 and team 30 gives 2.
		/// </summary>
		public static int BowlingInningSequenceNumber(Match match, int teamBattingId, int inningId)
		{
			switch (inningId)
			{
				case 1:
				{
					if (teamBattingId != match.GetTeamBattingByInning_Cricket(3))
					{
						return 1;
					}
					else
					{
						return 2;
					}
				}

				case 2:
				{
					if (teamBattingId != match.GetTeamBattingByInning_Cricket(2))
					{
						return 3;
					}
					else
					{
						return 4;
					}
				}
				default:
				{
					return 5;
				}
			}
		}

		/// <summary>
		/// Counts cricket transactions per team and per inning into a 2×2 grid, then compares each
		/// cell with the matching count field stored on the match. Only cells that differ are
		/// written into the record data, and their field indexes are returned so the caller can
		/// save just those columns. Rows for other teams or other innings are ignored, so an empty
		/// trxs list sets every count to zero.
		/// </summary>
		public static IList<MatchFieldIndex> UpdateTrxCounts(Match match, IList<TrxCricket> trxs)
		{
			var counts = new int[2,2];
			// The rows follow team index (0 for A, 1 for B) and the columns follow inning index,
			// so counts[t, i] and fieldMap[t, i] always refer to the same stored field. For
			// example, team B's second inning is counts[1, 1], which is written to fldTrxCountB2.
			var fieldMap = new MatchFieldIndex[,] 
				{ 
					{ 
						MatchFieldIndex.fldTrxCountA1, 
						MatchFieldIndex.fldTrxCountA2
					},
					{ 
						MatchFieldIndex.fldTrxCountB1, 
						MatchFieldIndex.fldTrxCountB2
					}
				};

			foreach (var trx in trxs)
			{
				// The team index comes from the batting team id. Any index outside 0 to 1 is
				// skipped, so rows whose batting team is not one of the match's two teams are not
				// counted.
				var teamIndex = match.GetTeamIndex(trx.TeamBattingId, false);
				if (teamIndex >= 0 && teamIndex < 2)
				{
					// InningId is 1-based, so innings 1 and 2 give columns 0 and 1. Any other
					// inning value is dropped.
					int inningIndex = trx.InningId - 1;
					if (inningIndex >= 0 && inningIndex < 2)
					{
						counts[teamIndex, inningIndex]++;
					}
				}
			}

			var modifiedFields = new List<MatchFieldIndex>();
			for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
			{
				for (int inningIndex = 0; inningIndex < 2; ++inningIndex)
				{
					MatchFieldIndex fieldIndex = fieldMap[teamIndex, inningIndex];
					// The stored value is read by the numeric field index, which lets one loop
					// cover all four fields through fieldMap instead of four named properties.
					if (match.RecordData.GetInt32((int)fieldIndex) != counts[teamIndex, inningIndex])
					{
						match.RecordData.SetInt32((int)fieldIndex, counts[teamIndex, inningIndex]);
						modifiedFields.Add(fieldIndex);
					}
				}
			}

			return modifiedFields;
		}

		/// <summary>
		/// Splits the standard transactions into overcode rows, whose TrxType begins with "X" under
		/// an ordinal, case-sensitive test, and standard rows, which are all the rest. Only changed
		/// totals are written to the match, and their field indexes are returned. For example, the
		/// types "X1", "G" and "X2" give an overcode count of 2 and a standard count of 1.
		/// </summary>
		public static IList<MatchFieldIndex> UpdateTrxCounts(Match match, IList<Trx> trxs)
		{
			int overcodeTrxCount = 0;
			int standardTrxCount = 0;
			foreach (var trx in trxs)
			{
				if (trx.TrxType.StartsWith("X", StringComparison.Ordinal))
				{
					overcodeTrxCount++;
				}
				else
				{
					standardTrxCount++;
				}
			}

			var modifiedFields = new List<MatchFieldIndex>();
			if (match.StandardTrxCount != standardTrxCount)
			{
				match.StandardTrxCount = standardTrxCount;
				modifiedFields.Add(MatchFieldIndex.fldStandardTrxCount);
			}

			if (match.OvercodeTrxCount != overcodeTrxCount)
			{
				match.OvercodeTrxCount = overcodeTrxCount;
				modifiedFields.Add(MatchFieldIndex.fldOvercodeTrxCount);
			}

			return modifiedFields;
		}

		/// <summary>
		/// Deletes a match's data according to the retain flags. A callNumber or periodId of -1
		/// means no filter on that column. When retainTrx is false, transaction-related tables are
		/// cleared. When retainTrace is false, trace rows are cleared. When retainMatch is true and
		/// transactions were removed, the match's started flag, result and player counts are
		/// rebuilt from what remains. When retainMatch is false, the match row and its dependent
		/// rows are deleted, so retainMatch with retainTrx leaves the match untouched apart from
		/// trace removal.
		/// </summary>
		public static void DeleteMatch
		(
			DBDatabase db,
			ProductNumber productNumber,
			int matchId,
			int callNumber,
			int periodId,
			int hardMaxPeriodPtr,
			int maxMinsPerPeriod,
			int normalMaxPeriodId,
			string inonStatType,
			string inofStatType,
			ICollection<string> ontoFieldStatTypes, // Cricket only
			ICollection<string> offFieldStatTypes, // Cricket only
			string sperStatType,
			string eperStatType,
			bool useGameClock, // Cricket only
			bool clampPlayingSecsInPeriod, // Cricket only
			bool retainMatch,
			bool retainInitialInterchanges,
			bool retainTrx,
			bool retainTrace
		)
		{
			// One builder is reused for every statement, so each block sets Length to 0 before
			// appending. Without that reset, the new SQL would be appended to the previous
			// statement's text.
			var sb = db.CreateSqlBuilder();
			if (!retainTrx)
			{
				// Each optional table is touched only when it exists in this database, so the
				// routine can run against databases that lack some of these tables.
				if (db.CheckTableExists("tblTrx"))
				{
					sb.Length = 0;
					sb.Append("DELETE")
						.Append("  FROM ").AppendName("tblTrx");
					sb.Append(" WHERE ").AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
					// Call and period filters are added only when set, so -1 for both deletes
					// every transaction of the match.
					if (callNumber != -1)
					{
						sb.AppendAndNameEqualsValue(TrxFieldIndex.fldCallNumber, callNumber);
					}
					if (periodId != -1)
					{
						sb.AppendAndNameEqualsValue(TrxFieldIndex.fldPeriod, periodId);
					}

					// The NOT clause spares rows that are both in period 0 or 1 and of one of the
					// two interchange types. For example, a row in period 0 of type inonStatType
					// survives this delete, while the same type in period 2 does not.
					if (retainInitialInterchanges)
					{
						sb.Append(" AND NOT (");
						sb.AppendNameIn(TrxFieldIndex.fldPeriod, new int[] { 0, 1 });
						sb.Append(" AND ");
						sb.AppendNameIn(TrxFieldIndex.fldTrxType, new string[] { inonStatType, inofStatType });
						sb.Append(")");
					}

					db.Execute(sb.ToString());

					// A second pass runs over the spared interchange rows and removes those whose
					// time is at least one second, so only interchanges recorded under one second
					// remain.
					if (retainInitialInterchanges)
					{
						sb.Length = 0;
						// This is a bare WHERE fragment for FindAll, not a full statement. It
						// filters by match and call but not by periodId, so it examines periods 0
						// and 1 whatever period was requested.
						sb.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
						if (callNumber != -1)
						{
							sb.AppendAndNameEqualsValue(TrxFieldIndex.fldCallNumber, callNumber);
						}
						sb.AppendAndNameIn(TrxFieldIndex.fldPeriod, new int[] { 0, 1 });
						sb.AppendAndNameIn(TrxFieldIndex.fldTrxType, new string[] { inonStatType, inofStatType });
						var trxs = TrxOrm.FindAll(db.Orm, null, sb.ToString(), null, -1);
						var deadTrxs = new List<Trx>();
						foreach (var trx in trxs)
						{
							// The quotient is Millisecs / 1000, truncated toward zero, so 999
							// gives 0 and the row is kept, while 1500 gives 1 and the row is
							// deleted. The checked cast throws OverflowException if the quotient
							// exceeds the int range.
							int millisecs = checked((int)(trx.Millisecs / 1000d));
							if (millisecs > 0)
							{
								deadTrxs.Add(trx);
							}
						}

						if (deadTrxs.Count > 0)
						{
							// The removal is batched into one DeleteAll call, and only when there
							// is something to remove.
							TrxOrm.DeleteAll(db.Orm, deadTrxs);
						}
					}
				}

				if (db.CheckTableExists("tblSummarySecs"))
				{
					if (callNumber == 1 || callNumber == -1) // Always delete from all calls if there is a call number of 1.
					{
						sb.Length = 0;
						sb.Append("DELETE")
							.Append("  FROM ").AppendName("tblSummarySecs");
						sb.Append(" WHERE ").AppendNameEqualsValue(SummarySecsFieldIndex.fldMatch, matchId);
						// The call rule above decides whether summary rows are deleted at all. The
						// period filter then narrows that delete to one period when periodId is
						// set.
						if (periodId != -1)
						{
							sb.AppendAndNameEqualsValue(SummarySecsFieldIndex.fldPeriod, periodId);
						}
						db.Execute(sb.ToString());
					}
				}

				// The three cricket tables are cleared for the whole match; callNumber and
				// periodId do not narrow these deletes.
				if (db.CheckTableExists("tblTrxCricket"))
				{
					sb.Length = 0;
					sb.Append("DELETE")
						.Append("  FROM ").AppendName("tblTrxCricket");
					sb.Append(" WHERE ").AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
					db.Execute(sb.ToString());
				}

				if (db.CheckTableExists("tblSessionCricket"))
				{
					sb.Length = 0;
					sb.Append("DELETE")
						.Append("  FROM ").AppendName("tblSessionCricket");
					sb.Append(" WHERE ").AppendNameEqualsValue(SessionCricketFieldIndex.fldMatch, matchId);
					db.Execute(sb.ToString());
				}

				if (db.CheckTableExists("tblStatsSummaryCricket"))
				{
					sb.Length = 0;
					sb.Append("DELETE")
						.Append("  FROM ").AppendName("tblStatsSummaryCricket");
					sb.Append(" WHERE ").AppendNameEqualsValue(StatsSummaryCricketFieldIndex.fldMatch, matchId);
					db.Execute(sb.ToString());
				}
			}

			// Trace rows use the same rule as summary rows: they are deleted only for call 1 or
			// for all calls, optionally narrowed to one period.
			if (!retainTrace)
			{
				if (db.CheckTableExists("tblTrace"))
				{
					if (callNumber == 1 || callNumber == -1) // Always delete from all calls if there is a call number.
					{
						sb.Length = 0;
						sb.Append("DELETE")
							.Append("  FROM ").AppendName("tblTrace");
						sb.Append(" WHERE ").AppendNameEqualsValue(BallTraceFieldIndex.fldMatch, matchId);
						if (periodId != -1)
						{
							sb.AppendAndNameEqualsValue(BallTraceFieldIndex.fldPeriod, periodId);
						}
						db.Execute(sb.ToString());
					}
				}
			}

			// Rebuilding applies only when transactions were actually deleted; if retainTrx is
			// true, the kept match needs no recalculation.
			if (retainMatch)
			{
				if (!retainTrx)
				{
					var match = new Match();
					// Find here reports whether the row exists, so a missing match skips the
					// result rebuild, while the player count block below still runs.
					if (MatchOrm.Find(match, db.Orm, matchId, false))
					{
						// Started is recalculated and saved first from the transactions left in
						// the table. The result is then rebuilt from a fresh read of all of this
						// match's remaining transactions.
						UpdateMatchStarted(db, productNumber, match.AppVersion, matchId, match.EngineVersion, sperStatType, eperStatType);
						sb.Length = 0;
						sb.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
						UpdateMatchResult(productNumber, match, TrxOrm.FindAll(db.Orm, null, sb.ToString(), null, -1), hardMaxPeriodPtr, eperStatType, ScoreTypeHelper.LoadDictionary(db.Orm, false));
						// Status is set to Complete whatever the rebuilt result is, and the whole
						// record is then saved.
						match.Status = MatchStatus.Complete;
						MatchOrm.Update(match, db.Orm);
					}

					// Player count recalculation is skipped for Cricket. It runs only for a
					// whole-match delete or call 1, in line with the summary rules above.
					if (productNumber != ProductNumber.Cricket && (callNumber == 1 || callNumber == -1)) // Always update counts if there is a call number
					{
						// The player and player-position counts receive identical arguments and
						// are rebuilt one after the other from the remaining data.
						MatchPlayerHelper.UpdateMatchCounts(db, matchId, normalMaxPeriodId, hardMaxPeriodPtr, maxMinsPerPeriod, ontoFieldStatTypes, offFieldStatTypes, sperStatType, eperStatType, useGameClock, clampPlayingSecsInPeriod);

						MatchPlayerPositionHelper.UpdateMatchCounts(db, matchId, normalMaxPeriodId, hardMaxPeriodPtr, maxMinsPerPeriod, ontoFieldStatTypes, offFieldStatTypes, sperStatType, eperStatType, useGameClock, clampPlayingSecsInPeriod);
					}
				}
			}
			else
			{
				// When the match is not kept, only the call table honours callNumber. Notes, match
				// players, officials, positions, video, the match row and innings lose all rows
				// for this match.
				sb.Length = 0;
				sb.Append("DELETE")
					.Append("  FROM ").AppendName("tblMatchCall");
				sb.Append(" WHERE ").AppendNameEqualsValue(MatchCallFieldIndex.fldMatch, matchId);
				if (callNumber != -1)
				{
					sb.AppendAndNameEqualsValue(MatchCallFieldIndex.fldCallNumber, callNumber);
				}
				db.Execute(sb.ToString());

				sb.Length = 0;
				sb.Append("DELETE")
					.Append("  FROM ").AppendName("tblNote");
				sb.Append(" WHERE ").AppendNameEqualsValue(NoteFieldIndex.fldMatch, matchId);
				db.Execute(sb.ToString());

				sb.Length = 0;
				sb.Append("DELETE")
					.Append("  FROM ").AppendName("tblMatchPlayer");
				sb.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
				db.Execute(sb.ToString());

				sb.Length = 0;
				sb.Append("DELETE")
					.Append("  FROM ").AppendName("tblMatchOfficial");
				sb.Append(" WHERE ").AppendNameEqualsValue(MatchOfficialFieldIndex.fldMatch, matchId);
				db.Execute(sb.ToString());

				// Position rows are removed through their own helper rather than an inline DELETE
				// statement.
				MatchPlayerPositionHelper.DeleteByMatch(db, matchId);

				sb.Length = 0;
				sb.Append("DELETE")
					.Append("  FROM ").AppendName("tblMatchVideo");
				sb.Append(" WHERE ").AppendNameEqualsValue(MatchVideoFieldIndex.fldMatch, matchId);
				db.Execute(sb.ToString());

				// The match row is deleted after the dependent tables above, so those rows are
				// gone before the row they refer to.
				sb.Length = 0;
				sb.Append("DELETE")
					.Append("  FROM ").AppendName("tblMatch");
				sb.Append(" WHERE ").AppendNameEqualsValue(MatchFieldIndex.fldMatch, matchId);
				db.Execute(sb.ToString());

				// The innings table is optional, like the transaction tables, and is cleared only
				// if it exists.
				if (db.CheckTableExists("tblInning"))
				{
					sb.Length = 0;
					sb.Append("DELETE")
						.Append("  FROM ").AppendName("tblInning");
					sb.Append(" WHERE ").AppendNameEqualsValue(InningCricketFieldIndex.fldMatch, matchId);
					db.Execute(sb.ToString());
				}
			}
		}

		/// <summary>
		/// Rebuilds totals, per-period scores and score parts for both teams from the transactions,
		/// and writes them onto the match without saving it. Returns false for Cricket and leaves the
		/// match untouched. Otherwise returns true.
		/// </summary>
		public static bool UpdateMatchResult
		(
			ProductNumber productNumber,
			Match match, 
			IList<Trx> trxs,
			int hardMaxPeriodPtr,
			string trxTypeEndPeriod,
			Dictionary<string, ScoreType> scoreTypeDictionary
		)
		{
			if (productNumber == ProductNumber.Cricket)
			{
				return false;
			}

			// Reset scores.

			var scores = new int[2, hardMaxPeriodPtr + 1];
			// Each team has six score-part counters, indexed by what the score type returns for a
			// transaction's period.
			var scorePartScores = new int[2, 6];
			for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
			{
				for (int partScoreIndex = 0; partScoreIndex <= hardMaxPeriodPtr; ++partScoreIndex)
				{
					scores[teamIndex, partScoreIndex] = 0;
				}
				for (int partScoreIndex = 0; partScoreIndex < 6; ++partScoreIndex)
				{
					scorePartScores[teamIndex, partScoreIndex] = 0;
				}
			}

			// Add up scores from the trx.

			bool completed = false;
			// The result is decided only when at least one transaction has the end-period type,
			// wherever it appears in the list.
			foreach (var trx in trxs)
			{
				if (trx.TrxType == trxTypeEndPeriod)
				{
					completed = true;
				}

				ScoreType scoreType;
				// Transaction types that are not in the score type dictionary add nothing to
				// scores or parts.
				if (scoreTypeDictionary.TryGetValue(trx.TrxType, out scoreType))
				{
					// Rows whose ClubId does not resolve to a team index of 0 or more are skipped.
					var teamIndex = match.GetTeamIndex(trx.ClubId, false);
					if (teamIndex >= 0)
					{
						// Points always add to the total; they add to a period column only when
						// the period is between 1 and hardMaxPeriodPtr. For example, a 6-point
						// score in period 2 adds 6 to column 0 and 6 to column 2, while the same
						// score in period 0 adds only to column 0.
						scores[teamIndex, 0] += scoreType.Points;
						if (trx.PeriodId > 0 && trx.PeriodId <= hardMaxPeriodPtr)
						{
							scores[teamIndex, trx.PeriodId] += scoreType.Points;
						}

						// Score parts count occurrences, not points. A negative part index means
						// this score type has no part for that period.
						var partScoreId = scoreType.GetScorePartIndexH(trx.PeriodId);
						if (partScoreId >= 0)
						{
							scorePartScores[teamIndex, partScoreId]++;
						}
					}
				}
			}

			// Update the match with the result.

			for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
			{
				// The total comes from column 0, and the period loop shifts down by one column.
				// For example, with hardMaxPeriodPtr 4, match periods 0 to 3 receive columns 1 to
				// 4.
				match.SetScore(teamIndex, scores[teamIndex, 0]);
				for (int periodIndex = 0; periodIndex < hardMaxPeriodPtr; ++periodIndex)
				{
					match.SetScore(teamIndex, periodIndex, scores[teamIndex, periodIndex + 1]);
				}

				for (int partScoreIndex = 0; partScoreIndex < 6; ++partScoreIndex)
				{
					match.SetScorePart(teamIndex, partScoreIndex, scorePartScores[teamIndex, partScoreIndex]);
				}
			}

			// Without an end-period transaction, the existing WinningTeamId and Result on the
			// match are left as they were, while the scores above have already been overwritten.
			if (completed)
			{
				// Tennis decides on score parts, scanning from the highest part index down. The
				// first part where either team has scored decides: the higher count wins, and
				// equal counts stay a draw ("D", WinningTeamId 0). If no part has any score, the
				// result is also a draw.
				if (productNumber == ProductNumber.Tennis)
				{
					// NetBall - check PS1...

					match.WinningTeamId = 0;
					match.Result = "D";
					for (int psx = 5; psx >= 0; psx--)
					{
						if ((scorePartScores[0, psx] > 0) || (scorePartScores[1, psx] > 0))
						{
							if (scorePartScores[0, psx] > scorePartScores[1, psx])
							{
								match.WinningTeamId = match.GetTeamId(0);
								match.Result = "W";
								break;
							}
							if (scorePartScores[0, psx] < scorePartScores[1, psx])
							{
								match.WinningTeamId = match.GetTeamId(1);
								match.Result = "W";
								break;
							}
							if (scorePartScores[0, psx] == scorePartScores[1, psx])
							{
								break;
							}
						}
					}
				}
				else
				{
					// Other products...

					if (scores[0, 0] > scores[1, 0])
					{
						match.WinningTeamId = match.GetTeamId(0);
						match.Result = "W";
					}
					else if (scores[0, 0] < scores[1, 0])
					{
						match.WinningTeamId = match.GetTeamId(1);
						match.Result = "W";
					}
					else
					{
						match.WinningTeamId = 0;
						match.Result = "D";
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Reloads the match, stamps the app and engine versions onto it, sets Started and saves
		/// the whole record. A cricket match counts as started if it has any cricket transaction.
		/// Any other match counts as started if it has a transaction in a period above 0 whose type
		/// is the start-period or end-period type.
		/// </summary>
		public static void UpdateMatchStarted
		(
			DBDatabase db,
			ProductNumber productNumber,
			string appVersion,
			int matchId,
			int engineVersion,
			string trxTypeStartPeriod,
			string trxTypeEndPeriod
		)
		{
			var match = new Match();
			MatchOrm.Find(match, db.Orm, matchId, true);
			match.AppVersion = appVersion;
			match.EngineVersion = engineVersion;

			if (productNumber == ProductNumber.Cricket)
			{
				var sb = db.CreateSqlBuilder();
				sb.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
				var trxs = TrxCricketOrm.FindAll
				(
					db.Orm,
					new TrxCricketFieldIndex[]
					{
						TrxCricketFieldIndex.fldTrxTypeId,
					},
					sb.ToString(),
					null,
					1
				);
				// Only whether any row comes back matters here, so the single fetched column is
				// just the type id.
				match.Started = trxs.Length > 0;
			}
			else
			{
				var sb = db.CreateSqlBuilder();
				sb.AppendNameEqualsValue(TrxFieldIndex.fldMatch, matchId);
				// AppendAnd joins the three conditions, so a row must satisfy all of them to mark
				// the match as started.
				sb.AppendAnd();
				sb.AppendNameOpValue(TrxFieldIndex.fldPeriod, '>', 0);
				sb.AppendAnd();
				sb.AppendNameIn(TrxFieldIndex.fldTrxType, new string[] { trxTypeStartPeriod, trxTypeEndPeriod });
				var trxs = TrxOrm.FindAll
				(
					db.Orm,
					new TrxFieldIndex[]
					{
						TrxFieldIndex.fldId
					},
					sb.ToString(),
					null,
					1
				);
				match.Started = trxs.Length > 0;
			}

			MatchOrm.Update(match, db.Orm);
		}

		/// <summary>
		/// Adds up the cricket attendance for days 1 to 5. For example, daily figures of 100, 200,
		/// 0, 0 and 0 give 300.
		/// </summary>
		private static int GetTotalAttendance_Cricket(Match match)
		{
			int attendance = 0;
			for (int day = 1; day <= 5; ++day)
			{
				attendance += match.GetAttendanceByDay_Cricket(day);
			}
			return attendance;
		}

		/// <summary>
		/// Returns true when the internal comparison, stopping at the first difference, finds
		/// nothing. The null dictionaries are never reached in that mode, because each mismatch
		/// branch returns its message before any lookup, and the lineup step returns empty when
		/// matchPlayers is null. Lineups are therefore not compared here, and a null match also
		/// yields an empty text and so true.
		/// </summary>
		public static bool EntitiesAgree
		(
			ProductParams productParams,
			CallTypeParams callTypeParams,
			Match match1,
			Match match2
		)
		{
			return

				string.IsNullOrEmpty
				(
					GetCompareTextInternal
					(
						productParams,
						callTypeParams,
						null,/*seasons*/
						null,/*seriess*/
						null,/*pools*/
						null,/*rounds*/
						null,/*clubs*/
						null,/*players*/
						null,/*venues*/
						null,/*matchPlayers*/
						null,/*officials*/
						null,/*persons*/
						null,/*matchLengths*/
						null,/*gaCodes*/
						match1,
						match2,
						true
					)
				);
		}

		/// <summary>
		/// Lists every difference between the two matches as one string joined with ", ", using the
		/// dictionaries to show names next to ids. The result is empty when nothing differs.
		/// </summary>
		public static string GetCompareText
		(
			ProductParams productParams,
			CallTypeParams callTypeParams,
			Dictionary<int, Tuple<Season, Season>> seasons,
			Dictionary<int, Tuple<Series, Series>> seriess,
			Dictionary<Tuple<int, int, int>, Tuple<Pool, Pool>> pools,
			Dictionary<Tuple<int, int, int, int>, Tuple<Round, Round>> rounds,
			Dictionary<int, Tuple<Club, Club>> clubs,
			Dictionary<int, Tuple<Player, Player>> players,
			Dictionary<int, Tuple<Venue, Venue>> venues,
			Dictionary<Tuple<int, int, int>, Tuple<MatchPlayer, MatchPlayer>> matchPlayers,
			Dictionary<int, Tuple<Official, Official>> officials,
			Dictionary<int, Tuple<GAPerson, GAPerson>> persons,
			Dictionary<int, Tuple<GACode, GACode>> matchLengths,
			Dictionary<Tuple<GACodeTypeKnownId, int>, GACode> gaCodes,
			Match match1,
			Match match2
		)
		{
			return

				GetCompareTextInternal
				(
					productParams,
					callTypeParams,
					seasons,
					seriess,
					pools,
					rounds,
					clubs,
					players,
					venues,
					matchPlayers,
					officials,
					persons,
					matchLengths,
					gaCodes,
					match1,
					match2,
					false
				);
		}

		/// <summary>
		/// Checks the two matches field by field in a fixed order. In first-difference mode that
		/// order decides which message is returned; otherwise each difference is appended. Every
		/// pair dictionary is read with Item1 for match1's value and Item2 for match2's value.
		/// Cricket adds its own checks, and the checks without a product test run for every
		/// product.
		/// </summary>
		private static string GetCompareTextInternal
		(
			ProductParams productParams,
			CallTypeParams callTypeParams,
			Dictionary<int, Tuple<Season, Season>> seasons,
			Dictionary<int, Tuple<Series, Series>> seriess,
			Dictionary<Tuple<int, int, int>, Tuple<Pool, Pool>> pools,
			Dictionary<Tuple<int, int, int, int>, Tuple<Round, Round>> rounds,
			Dictionary<int, Tuple<Club, Club>> clubs,
			Dictionary<int, Tuple<Player, Player>> players,
			Dictionary<int, Tuple<Venue, Venue>> venues,
			Dictionary<Tuple<int, int, int>, Tuple<MatchPlayer, MatchPlayer>> matchPlayers,
			Dictionary<int, Tuple<Official, Official>> officials,
			Dictionary<int, Tuple<GAPerson, GAPerson>> persons,
			Dictionary<int, Tuple<GACode, GACode>> matchLengths,
			Dictionary<Tuple<GACodeTypeKnownId, int>, GACode> gaCodes,
			Match match1,
			Match match2,
			bool returnAtFirstDifference
		)
		{
			if (match1 == null || match2 == null)
			{
				return "";
			}

			int teamId1, teamId2;
			int scoreA1, scoreA2;
			var sb = new StringBuilder();
			// sep starts empty and becomes ", " after the first entry, so separators appear only
			// between entries.
			string sep = "";

			for (int refIndex = 0; refIndex < 2; ++refIndex)
			{
				teamId1 = match1.GetTeamId(refIndex);
				teamId2 = match2.GetTeamId(refIndex);
				if (teamId1 != teamId2)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("TeamId[{0}] Mismatch: {1} v {2}", refIndex, teamId1, teamId2);
					}

					Club club = null;
					{
						Tuple<Club,Club> pair;
						// Each side is looked up by its own team id and takes its own half of the
						// pair; a missing entry shows as "Unknown".
						if (clubs.TryGetValue(teamId1, out pair))
						{
							club = pair.Item1;
						}
					}

					Club club2 = null;
					{
						Tuple<Club,Club> pair;
						if (clubs.TryGetValue(teamId2, out pair))
						{
							club2 = pair.Item2;
						}
					}

					sb.Append(sep).Append(string.Format("Team {0}: [{1}] {2} v [{3}] {4}",
						refIndex == 0 ? "A" : "B", 
						teamId1, club == null ? "Unknown" : club.Name,
						teamId2, club2 == null ? "Unknown" : club2.Name));
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.CodingState != match2.CodingState)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("Coding Status {0} v {1}", match1.CodingState, match2.CodingState);
					}

					GACode gACode1, gACode2;
					// Coding state descriptions come from the code dictionary, keyed by the known
					// code type together with the state cast to int.
					gaCodes.TryGetValue(Tuple.Create(GACodeTypeKnownId.Cricket_MatchCodingState, (int)match1.CodingState), out gACode1);
					gaCodes.TryGetValue(Tuple.Create(GACodeTypeKnownId.Cricket_MatchCodingState, (int)match2.CodingState), out gACode2);
					sb.Append(sep).Append("Coding Status: " + (gACode1 == null ? "Unknown" : gACode1.Description) + " v " + (gACode2 == null ? "Unknown" : gACode2.Description));
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				for (int refIndex = 0; refIndex < 2; ++refIndex)
				{
					// Cricket compares a transaction count per team slot, while other products
					// compare the standard and overcode totals below.
					scoreA1 = match1.GetTrxCount_Cricket(refIndex);
					scoreA2 = match2.GetTrxCount_Cricket(refIndex);
					if (scoreA1 != scoreA2)
					{
						if (returnAtFirstDifference)
						{
							return string.Format("Team[{0}] TrxCount Mismatch: {1} v {2}", refIndex, scoreA1, scoreA2);
						}

						sb.Append(sep).Append(string.Format("Team {0} trxs: {1} v {2}", refIndex == 0 ? "A" : "B", scoreA1, scoreA2));
						sep = ", ";
					}
				}
			}
			else
			{
				if (match1.StandardTrxCount != match2.StandardTrxCount)
				{
					string s = string.Format("Trx Count Mismatch: {0} v {1}", match1.StandardTrxCount, match2.StandardTrxCount);
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}

				if (match1.OvercodeTrxCount != match2.OvercodeTrxCount)
				{
					string s = string.Format("Overcode Trx Count Mismatch: {0} v {1}", 
						match1.OvercodeTrxCount, match2.OvercodeTrxCount);
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				// The index array and the label array are parallel, so both must keep the same
				// length and order.
				var extIndexes = new KnownExternalIdIndex_STD[] { KnownExternalIdIndex_STD.HawkeyeId, KnownExternalIdIndex_STD.OptaUuid };
				var extLabels = new string[] { "Hawkeye X/Y data", "Opta Overlay data" };
				for (int extIndex = 0; extIndex < extIndexes.Length; ++extIndex)
				{
					var knownExternalIdIndex = extIndexes[extIndex];
					var label = extLabels[extIndex];
					var results1 = match1.GetImportResultsByIndex((int)knownExternalIdIndex);
					var results2 = match2.GetImportResultsByIndex((int)knownExternalIdIndex);
					bool mismatch = false;

					// For each import result of match1, results in match2 with the same ExternalId
					// and FolderDate are compared by valid and invalid counts. A count difference
					// or a missing partner sets mismatch, and the outer loop breaks after the
					// first result that set it.
					foreach (var result1 in results1)
					{
						bool idFound = false;
						foreach (var result2 in results2.Where(r2 => string.Equals(r2.ExternalId, result1.ExternalId) && r2.FolderDate == result1.FolderDate))
						{
							idFound = true;
							if (result1.ValidCount != result2.ValidCount || result1.InvalidCount != result2.InvalidCount)
							{
								mismatch = true;

								string s = "Updated " + label + ": Imported " + result1.DateTimeImported.ToString("dd-MMM-yyyy HH:mm") + " v " + result2.DateTimeImported.ToString("dd-MMM-yyyy HH:mm");
								if (returnAtFirstDifference)
								{
									return s;
								}
								sb.Append(sep).Append(s);
								sep = ", ";
							}
						}

						if (!idFound)
						{
							mismatch = true;

							string s = "Updated " + label + ": Imported " + result1.DateTimeImported.ToString("dd-MMM-yyyy HH:mm") + " v (Missing)";
							if (returnAtFirstDifference)
							{
								return s;
							}
							sb.Append(sep).Append(s);
							sep = ", ";
						}

						if (mismatch)
						{
							break;
						}
					}

					// The reverse pass runs only if the forward pass found nothing, and it reports
					// match2 results that have no partner in match1.
					if (!mismatch)
					{
						// Detect any results in results2 that are not in results1...

						foreach (var result2 in results2)
						{
							bool idFound = false;
							foreach (var result1 in results1.Where(r1 => string.Equals(r1.ExternalId, result2.ExternalId) && r1.FolderDate == result2.FolderDate))
							{
								idFound = true;
								if (result1.ValidCount != result2.ValidCount || result1.InvalidCount != result2.InvalidCount)
								{
									string s = "Updated " + label + ": Imported " + result1.DateTimeImported.ToString("dd-MMM-yyyy HH:mm") + " v " + result2.DateTimeImported.ToString("dd-MMM-yyyy HH:mm");
									if (returnAtFirstDifference)
									{
										return s;
									}

									sb.Append(sep).Append(s);
									sep = ", ";
								}
							}

							if (!idFound)
							{
								mismatch = true;

								string s = "Updated " + label + ": Imported (Missing) v " + result2.DateTimeImported.ToString("dd-MMM-yyyy HH:mm");
								if (returnAtFirstDifference)
								{
									return s;
								}

								sb.Append(sep).Append(s);
								sep = ", ";
							}

							if (mismatch)
							{
								break;
							}
						}
					}
				}
			}
			// Season, series, pool and round are checked in that order, each showing its id and
			// name on both sides.
			if (match1.SeasonId != match2.SeasonId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("SeasonId Mismatch {0} v {1}", match1.SeasonId, match2.SeasonId);
				}

				Season season1 = null;
				{
					Tuple<Season, Season> pair;
					if (seasons.TryGetValue(match1.SeasonId, out pair))
					{
						season1 = pair.Item1;
					}
				}

				Season season2 = null;
				{
					Tuple<Season, Season> pair;
					if (seasons.TryGetValue(match2.SeasonId, out pair))
					{
						season2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Season: [{0}] {1} v [{2}] {3}", 
					match1.SeasonId, season1 == null ? "Unknown" : season1.Name,
					match2.SeasonId, season2 == null ? "Unknown" : season2.Name));
				sep = ", ";
			}
			if (match1.SeriesId != match2.SeriesId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("SeriesId Mismatch: {0} v {1}", match1.SeriesId, match2.SeriesId);
				}

				Series comp1 = null;
				{
					Tuple<Series,Series> pair;
					if (seriess.TryGetValue(match1.SeriesId, out pair))
					{
						comp1 = pair.Item1;
					}
				}

				Series comp2 = null;
				{
					Tuple<Series,Series> pair;
					if (seriess.TryGetValue(match2.SeriesId, out pair))
					{
						comp2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Series: [{0}] {1} v [{2}] {3}", 
					match1.SeriesId, comp1 == null ? "Unknown" : comp1.Name,
					match2.SeriesId, comp2 == null ? "Unknown" : comp2.Name));
				sep = ", ";
			}

			if (match1.PoolId != match2.PoolId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("PoolId Mismatch: {0}/{1}/{2} v {3}/{4}/{5}", 
						match1.SeasonId, match1.SeriesId, match1.PoolId,
						match2.SeasonId, match2.SeriesId, match2.PoolId);
				}

				Pool pool1 = null;
				{
					Tuple<Pool, Pool> pair;
					// Pools are keyed by season, series and pool together, so the same pool id
					// under another series resolves to a different entry.
					if (pools.TryGetValue(Tuple.Create(match1.SeasonId, match1.SeriesId, match1.PoolId), out pair)) 
					{
						pool1 = pair.Item1;
					}
				}

				Pool pool2 = null;
				{
					Tuple<Pool, Pool> pair;
					if (pools.TryGetValue(Tuple.Create(match2.SeasonId, match2.SeriesId, match2.PoolId), out pair)) 
					{
						pool2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Pool: [{0}] {1} v [{2}] {3}", 
					match1.PoolId, pool1 == null ? "Unknown" : pool1.Name,
					match2.PoolId, pool2 == null ? "Unknown" : pool2.Name));
				sep = ", ";
			}

			if (match1.RoundId != match2.RoundId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("RoundId Mismatch: {0}/{1}/{2}/{3} v {4}/{5}/{6}/{7}", 
						match1.SeasonId, match1.SeriesId, match1.PoolId, match1.RoundId,
						match2.SeasonId, match2.SeriesId, match2.PoolId, match2.RoundId);
				}

				Round round1 = null;
				{
					Tuple<Round,Round> pair;
					// rounds is checked for null before use, so a null rounds dictionary shows
					// both round names as "Unknown".
					if (rounds != null && 
						rounds.TryGetValue(Tuple.Create(match1.SeasonId, match1.SeriesId, match1.PoolId, match1.RoundId), out pair))
					{
						round1 = pair.Item1;
					}
				}

				Round round2 = null;
				{
					Tuple<Round,Round> pair;
					if (rounds != null &&
						rounds.TryGetValue(Tuple.Create(match2.SeasonId, match2.SeriesId, match2.PoolId, match2.RoundId), out pair))
					{
						round2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Round: [{0}/{1}/{2}/{3}] {4} v [{5}/{6}/{7}/{8}] {9}", 
					match1.SeasonId, match1.SeriesId, match1.PoolId, match1.RoundId, round1 == null ? "Unknown" : round1.Name,
					match2.SeasonId, match2.SeriesId, match2.PoolId, match2.RoundId, round2 == null ? "Unknown" : round2.Name));
				sep = ", ";
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				// The start and end dates are compared here with time of day, and again further
				// down with a date-only format. In listing mode, a differing start or end
				// therefore produces two entries.
				if (match1.DateStart_Cricket != match2.DateStart_Cricket)
				{
					var s = match1.DateStart_Cricket.ToString("dd-MMM-yyyy h:mm:ss tt") + " v " + match2.DateStart_Cricket.ToString("dd-MMM-yyyy h:mm:ss tt");
					if (returnAtFirstDifference)
					{
						return "Match Date Start Mismatch: " + s;
					}
					sb.Append(sep).Append("Match Date Start: " + s);
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.ActualDaysPlayed_Cricket != match2.ActualDaysPlayed_Cricket)
				{
					var s = string.Format("{0} v {1}", match1.ActualDaysPlayed_Cricket, match2.ActualDaysPlayed_Cricket);
					if (returnAtFirstDifference)
					{
						return "Actual days played mismatch: " + s;
					}
					sb.Append(sep).Append("Actual Days Played: " + s);
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.DateEnd_Cricket != match2.DateEnd_Cricket)
				{
					var s = match1.DateEnd_Cricket.ToString("dd-MMM-yyyy h:mm:ss tt") + " v " + match2.DateEnd_Cricket.ToString("dd-MMM-yyyy h:mm:ss tt");
					if (returnAtFirstDifference)
					{
						return "Match Date End Mismatch: " + s;
					}
					sb.Append(sep).Append("Match Date End: " + s);
					sep = ", ";
				}
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.MatchLengthCricket != match2.MatchLengthCricket)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("matchLengthId Mismatch: {0} v {1}", match1.MatchLengthCricket, match2.MatchLengthCricket);
					}

					GACode gacode1 = null;
					{
						Tuple<GACode,GACode> pair;
						if (matchLengths.TryGetValue((int)match1.MatchLengthCricket, out pair)) 
						{
							gacode1 = pair.Item1;
						}
					}

					GACode gacode2 = null;
					{
						Tuple<GACode,GACode> pair;
						if (matchLengths.TryGetValue((int)match2.MatchLengthCricket, out pair)) 
						{
							gacode2 = pair.Item2;
						}
					}

					sb.Append(sep).Append(string.Format("Match Length: [{0}] {1} v [{2}] {3}", 
						match1.MatchLengthCricket, gacode1 == null ? "Unknown" : gacode1.Description,
						match2.MatchLengthCricket, gacode2 == null ? "Unknown" : gacode2.Description));
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.BallTypeId != match2.BallTypeId)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("Ball Type Mismatch: {0} v {1}", match1.BallTypeId, match2.BallTypeId);
					}

					GACode gacode1;
					gaCodes.TryGetValue(Tuple.Create(GACodeTypeKnownId.BallType, match1.BallTypeId), out gacode1);

					GACode gacode2;
					gaCodes.TryGetValue(Tuple.Create(GACodeTypeKnownId.BallType, match2.BallTypeId), out gacode2);
					
					sb.Append(sep).Append(string.Format("Ball Type Mismatch: [{0}] {1} v [{2}] {3}", 
						match1.BallTypeId, gacode1 == null ? "Unknown" : gacode1.Description,
						match2.BallTypeId, gacode2 == null ? "Unknown" : gacode2.Description));
					sep = ", ";
				}
			}
			
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
				{
					// Each team's innings 1 and 2 are compared by overs and balls, and by a text
					// built from wickets, runs and closure.
					for (int inningId = 1; inningId <= 2; ++inningId)
					{
						// The inning label appears only on the first entry for a given team and
						// inning, and is cleared after use. For example, if both overs and score
						// differ, only the overs entry carries the label.
						var inningLabel = AlvoTix.ConvertToOrdinal(inningId) + " innings: ";

						string desc1 = Match.FormatOverBallDescription_Cricket
						(
							match1.GetOvers_Cricket(teamIndex, inningId),
							match1.GetLatestFairBallInOver_Cricket(teamIndex, inningId)
						);
						string desc2 = Match.FormatOverBallDescription_Cricket
						(
							match2.GetOvers_Cricket(teamIndex, inningId),
							match2.GetLatestFairBallInOver_Cricket(teamIndex, inningId)
						);
						if (desc1 != desc2)
						{
							if (returnAtFirstDifference)
							{
								return "Over Ball Mismatch: " + desc1 + " v " + desc2;
							}
							// Team names come from match1's team id and the first club of the
							// pair.
							sb.Append(sep).Append(GetLocalTeamName(clubs, match1, teamIndex) + " " + inningLabel + "Overs: " + desc1 + " v " + desc2);
							sep = ", ";
							inningLabel = "";
						}

						string score1 = Match.FormatInningDescription_Cricket
						(
							match1.GetWickets_Cricket(teamIndex, inningId),
							match1.GetRuns_Cricket(teamIndex, inningId),
							match1.GetTeamClosure_Cricket(teamIndex, inningId)
						);
						string score2 = Match.FormatInningDescription_Cricket
						(
							match2.GetWickets_Cricket(teamIndex, inningId),
							match2.GetRuns_Cricket(teamIndex, inningId),
							match2.GetTeamClosure_Cricket(teamIndex, inningId)
						);
						if (score1 != score2)
						{
							if (returnAtFirstDifference)
							{
								// First-difference messages show team id and inning instead of
								// names, because this mode runs with null dictionaries.
								return string.Format("Score Mismatch: {0}/{1} {2} v {3}/{4} {5}", match1.GetTeamId(teamIndex), inningId, score1, match2.GetTeamId(teamIndex), inningId, score2);
							}
							sb.Append(sep).Append(GetLocalTeamName(clubs, match1, teamIndex) + " " + inningLabel + "Score: " + score1 + " v " + score2);
							sep = ", ";
							inningLabel = "";
						}
					}
				}
			}

			if (match1.VenueId != match2.VenueId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("VenueId Mismatch {0} v {1}", match1.VenueId, match2.VenueId);
				}

				Venue venue1 = null;
				{
					Tuple<Venue, Venue> pair;
					// A venue id of 0 or less skips the lookup and shows "Unknown".
					if (match1.VenueId > 0 && venues.TryGetValue(match1.VenueId, out pair))
					{
						venue1 = pair.Item1;
					}
				}

				Venue venue2 = null;
				{
					Tuple<Venue, Venue> pair;
					if (match2.VenueId > 0 && venues.TryGetValue(match2.VenueId, out pair))				
					{
						venue2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Venue: [{0}] {1} v [{2}] {3}", 
					match1.VenueId, venue1 == null ? "Unknown" : venue1.Name,
					match2.VenueId, venue2 == null ? "Unknown" : venue2.Name));
				sep = ", ";
			}

			// Official slots run from 0 to MaxOfficialIndex inclusive. An id of 0 is shown as
			// "Unknown" without a lookup.
			for (int officialIndex = 0; officialIndex <= productParams.MaxOfficialIndex; ++officialIndex)
			{
				var officialId1 = match1.GetOfficialIdByIndex(officialIndex);
				var officialId2 = match2.GetOfficialIdByIndex(officialIndex);
				if (officialId1 != officialId2)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("OfficialId[{0}] Mismatch: {1} v {2}", officialIndex, officialId1, officialId2);
					}

					Official official1 = null;
					{
						Tuple<Official,Official> pair;
						if (officialId1 != 0 && officials.TryGetValue(officialId1, out pair))
						{
							official1 = pair.Item1;
						}
					}

					Official official2 = null;
					{
						Tuple<Official,Official> pair;
						if (officialId2 != 0 && officials.TryGetValue(officialId2, out pair))
						{
							official2 = pair.Item2;
						}
					}

					sb.Append(sep).Append(string.Format("Official: [{0}] {1} v [{2}] {3}", 
						officialId1, official1 == null ? "Unknown" : official1.FullName,
						officialId2, official2 == null ? "Unknown" : official2.FullName));
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				int attendance1 = GetTotalAttendance_Cricket(match1);
				int attendance2 = GetTotalAttendance_Cricket(match2);
				if (attendance1 != attendance2)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("Attendance Mismatch: {0} v {1}", attendance1, attendance2);
					}
					sb.Append(sep).Append(string.Format("Attendance: {0} v {1}", attendance1, attendance2));
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.BallsPerOver_Cricket != match2.BallsPerOver_Cricket)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("BallsPerOver Mismatch: {0} v {1}", match1.BallsPerOver_Cricket, match2.BallsPerOver_Cricket);
					}
					sb.Append(sep).Append(string.Format("Balls per Over: {0} v {1}", match1.BallsPerOver_Cricket, match2.BallsPerOver_Cricket));
					sep = ", ";
				}
			}
			if (match1.BroadcasterId1 != match2.BroadcasterId1)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("BroadcasterId Mismatch: {0} v {1}", match1.BroadcasterId1, match2.BroadcasterId1);
				}
				sb.Append(sep).Append(string.Format("Broadcaster Id: [{0}] v [{1}]", match1.BroadcasterId1, match2.BroadcasterId1));
				sep = ", ";
			}
			if (match1.Caller != match2.Caller)
			{
				if (returnAtFirstDifference)
				{
					return "Coder Mismatch: " + match1.Caller + " v " + match2.Caller;
				}
				sb.Append(sep).Append("Caller: " + match1.Caller + " v " + match2.Caller);
				sep = ", ";
			}
			if (match1.CoderId != match2.CoderId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("Coder Mismatch: {0} v {1}", match1.CoderId, match2.CoderId);
				}
				sb.Append(sep).Append(string.Format("Coder: {0} v {1}", match1.CoderId, match2.CoderId));
				sep = ", ";
			}
			if (match1.ReviewerId != match2.ReviewerId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("Reviewer Mismatch: {0} v {1}", match1.ReviewerId, match2.ReviewerId);
				}
				sb.Append(sep).Append(string.Format("Reviewer: {0} v {1}", match1.ReviewerId, match2.ReviewerId));
				sep = ", ";
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.ChosenEnd != match2.ChosenEnd)
				{
					if (returnAtFirstDifference)
					{
						return "Chosen End Mismatch: " + match1.ChosenEnd + " v " + match2.ChosenEnd;
					}
					sb.Append(sep).Append("Chosen End: " + match1.ChosenEnd + " v " + match2.ChosenEnd);
					sep = ", ";
				}
			}
			if (match1.Coverage != match2.Coverage)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("Coverage Mismatch: {0} v {1}", match1.Coverage, match2.Coverage);
				}
				sb.Append(sep).Append(string.Format("Coverage Id: [{0}] v [{1}]", match1.Coverage, match2.Coverage));
				sep = ", ";
			}
			if (match1.TimeOfDayId != match2.TimeOfDayId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("TimeOfDay Mismatch: {0} v {1}", match1.TimeOfDayId, match2.TimeOfDayId);
				}
				sb.Append(sep).Append(string.Format("TimeOfDay: {0} v {1}", match1.TimeOfDayId, match2.TimeOfDayId));
				sep = ", ";
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.DateStart_Cricket != match2.DateStart_Cricket)
				{
					var s = match1.DateStart_Cricket.ToString("dd-MMM-yyyy") + " v " + match2.DateStart_Cricket.ToString("dd-MMM-yyyy");
					if (returnAtFirstDifference)
					{
						return "MatchDateStart Mismatch: " + s;
					}
					sb.Append(sep).Append("Start Date: " + s);
					sep = ", ";
				}
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.DateEnd_Cricket != match2.DateEnd_Cricket)
				{
					var s = match1.DateEnd_Cricket.ToString("dd-MMM-yyyy") + " v " + match2.DateEnd_Cricket.ToString("dd-MMM-yyyy");
					if (returnAtFirstDifference)
					{
						return "MatchDateEnd Mismatch: " + s;
					}
					sb.Append(sep).Append("End Date: " + s);
					sep = ", ";
				}
			}
			for (int refIndex = 0; refIndex < 2; ++refIndex)
			{
				if (match1.GetCoachId(refIndex) != match2.GetCoachId(refIndex))
				{
					if (returnAtFirstDifference)
					{
						return string.Format("CoachId[{0}] Mismatch: {1} v {2}", refIndex, match1.GetCoachId(refIndex), match2.GetCoachId(refIndex));
					}
					sb.Append(sep).Append(string.Format("Coach {0}: [{1}] v [{2}]", refIndex == 0 ? "A" : "B",
						match1.GetCoachId(refIndex), match2.GetCoachId(refIndex)));
					sep = ", ";
				}
			}
			if (match1.MatchNumber != match2.MatchNumber)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("Match Mumber Mismatch: {0} v {1}", match1.MatchNumber, match2.MatchNumber);
				}
				sb.Append(sep).Append(string.Format("Match number: {0} v {1}", match1.MatchNumber, match2.MatchNumber));
				sep = ", ";
			}
			if (match1.MatchRules != match2.MatchRules)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("Match Rules Mismatch: {0} v {1}", match1.MatchRules, match2.MatchRules);
				}
				sb.Append(sep).Append(string.Format("Match rules Id: [{0}] v [{1}]", match1.MatchRules, match2.MatchRules));
				sep = ", ";
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				// Each power play list is compared element by element in order, separately for the
				// two sides labelled [A] and [B]. The lists are fetched again to build the message
				// text.
				if (!match1.GetPowerPlayIds(true).SequenceEqual(match2.GetPowerPlayIds(true)))
				{
					string s = "Power play Nos [A]: " + string.Join(", ", match1.GetPowerPlayIds(true)) +
						" v " + string.Join(", ", match2.GetPowerPlayIds(true));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayIds(false).SequenceEqual(match2.GetPowerPlayIds(false)))
				{
					string s = "Power play Nos [B]: " + string.Join(", ", match1.GetPowerPlayIds(false)) +
						" v " + string.Join(", ", match2.GetPowerPlayIds(false));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayStartOvers(true).SequenceEqual(match2.GetPowerPlayStartOvers(true)))
				{
					string s = "Power play start overs [A]: " + string.Join(", ", match1.GetPowerPlayStartOvers(true)) +
						" v " + string.Join(", ", match2.GetPowerPlayStartOvers(true));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayStartOvers(false).SequenceEqual(match2.GetPowerPlayStartOvers(false)))
				{
					string s = "Power play start overs [B]: " + string.Join(", ", match1.GetPowerPlayStartOvers(false)) +
						" v " + string.Join(", ", match2.GetPowerPlayStartOvers(false));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayEndOvers(true).SequenceEqual(match2.GetPowerPlayEndOvers(true)))
				{
					string s = "Power play end overs [A]: " + string.Join(", ", match1.GetPowerPlayEndOvers(true)) +
						" v " + string.Join(", ", match2.GetPowerPlayEndOvers(true));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayEndOvers(false).SequenceEqual(match2.GetPowerPlayEndOvers(false)))
				{
					string s = "Power play end overs [B]: " + string.Join(", ", match1.GetPowerPlayEndOvers(false)) +
						" v " + string.Join(", ", match2.GetPowerPlayEndOvers(false));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayOutfieldMaxFielderCounts(true).SequenceEqual(match2.GetPowerPlayOutfieldMaxFielderCounts(true)))
				{
					string s = "Power play outfielders [A]: " + string.Join(", ", match1.GetPowerPlayOutfieldMaxFielderCounts(true)) +
						" v " + string.Join(", ", match2.GetPowerPlayOutfieldMaxFielderCounts(true));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
				if (!match1.GetPowerPlayOutfieldMaxFielderCounts(false).SequenceEqual(match2.GetPowerPlayOutfieldMaxFielderCounts(false)))
				{
					string s = "Power play outfielders [B]: " + string.Join(", ", match1.GetPowerPlayOutfieldMaxFielderCounts(false)) +
						" v " + string.Join(", ", match2.GetPowerPlayOutfieldMaxFielderCounts(false));
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
			}
			if (match1.Recorder != match2.Recorder)
			{
				if (returnAtFirstDifference)
				{
					return "Recorder Mismatch: " + match1.Recorder + " v " + match2.Recorder;
				}
				sb.Append(sep).Append("Recorder: " + match1.Recorder + " v " + match2.Recorder);
				sep = ", ";
			}
			if (match1.Result != match2.Result)
			{
				if (returnAtFirstDifference)
				{
					return "Result Mismatch: " + match1.Result + " v " + match2.Result;
				}
				sb.Append(sep).Append("Result Id: [" + match1.Result + "] v [" + match2.Result + "]");
				sep = ", ";
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.RunsPerIntimidatoryNoBall_Cricket != match2.RunsPerIntimidatoryNoBall_Cricket)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("RunsPerIntimidatoryNoBall Mismatch: {0} v {1}", match1.RunsPerIntimidatoryNoBall_Cricket, match2.RunsPerIntimidatoryNoBall_Cricket);
					}
					sb.Append(sep).Append(string.Format("Runs per Intimidatory No Ball: {0} v {1}", match1.RunsPerIntimidatoryNoBall_Cricket, match2.RunsPerIntimidatoryNoBall_Cricket));
					sep = ", ";
				}
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.RunsPerNoBall_Cricket != match2.RunsPerNoBall_Cricket)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("RunsPerNoBall Mismatch: {0} v {1}", match1.RunsPerNoBall_Cricket, match2.RunsPerNoBall_Cricket);
					}
					sb.Append(sep).Append(string.Format("Runs per No Ball: {0} v {1}", match1.RunsPerNoBall_Cricket, match2.RunsPerNoBall_Cricket));
					sep = ", ";
				}
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.RunsPerWide_Cricket != match2.RunsPerWide_Cricket)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("RunsPerWide Mismatch: {0} v {1}", match1.RunsPerWide_Cricket, match2.RunsPerWide_Cricket);
					}
					sb.Append(sep).Append(string.Format("Runs per Wide: {0} v {1}", match1.RunsPerWide_Cricket, match2.RunsPerWide_Cricket));
					sep = ", ";
				}
			}
			// Started is the flag that UpdateMatchStarted sets from the match's transactions.
			if (match1.Started != match2.Started)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("Started Mismatch: {0} v {1}", match1.Started, match2.Started);
				}
				sb.Append(sep).Append(string.Format("Started: {0} v {1}", match1.Started, match2.Started));
				sep = ", ";				
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.TeamA1stComparison_Cricket != match2.TeamA1stComparison_Cricket)
				{
					var s = Match.GetTeam1stComparisonText_Cricket(match1.TeamA1stComparison_Cricket) + " v " + Match.GetTeam1stComparisonText_Cricket(match2.TeamA1stComparison_Cricket);
					if (returnAtFirstDifference)
					{
						return "TeamA 1st Comparison Mismatch: " + s;
					}
					sb.Append(sep).Append("Team A 1st Comparison Id: " + s);
					sep = ", ";
				}
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.TeamAMatchResult_Cricket != match2.TeamAMatchResult_Cricket)
				{
					if (returnAtFirstDifference)
					{
						return string.Format("TeamA Match Result Mismatch: {0} v {1}", match1.TeamAMatchResult_Cricket, match2.TeamAMatchResult_Cricket);
					}
					sb.Append(sep).Append(string.Format("Team A Match Result: {0} v {1}", match1.TeamAMatchResult_Cricket, match2.TeamAMatchResult_Cricket));
					sep = ", ";
				}
			}
			if (match1.TimeZone != match2.TimeZone)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("TimeZoneId Mismatch: {0} v {1}", match1.TimeZone, match2.TimeZone);
				}
				sb.Append(sep).Append(string.Format("Time Zone Id: [{0}] v [{1}]", match1.TimeZone, match2.TimeZone));
				sep = ", ";
			}
			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				if (match1.TossDecision_Cricket != match2.TossDecision_Cricket)
				{
					var s = Match.GetTossDecisionText_Cricket(match1.TossDecision_Cricket) + " v " + Match.GetTossDecisionText_Cricket(match2.TossDecision_Cricket);
					if (returnAtFirstDifference)
					{
						return "TossDecisionId Mismatch: " + s;
					}
					sb.Append(sep).Append("Toss Decision Id: " + s);
					sep = ", ";
				}
			}
			if (match1.TossWonById != match2.TossWonById)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("TossWonById Mismatch: {0} v {1}", match1.TossWonById, match2.TossWonById);
				}

				Club club1 = null;
				{
					Tuple<Club, Club> pair;
					// Toss and winning team ids resolve through the club dictionary, and an id of
					// 0 or less shows "Unknown".
					if (match1.TossWonById > 0 && clubs.TryGetValue(match1.TossWonById, out pair))
					{
						club1 = pair.Item1;
					}
				}

				Club club2 = null;
				{
					Tuple<Club, Club> pair;
					if (match2.TossWonById > 0 && clubs.TryGetValue(match2.TossWonById, out pair))
					{
						club2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Toss won by: [{0}] {1} v [{2}] {3}", 
					match1.TossWonById, club1 == null ? "Unknown" : club1.Name,
					match2.TossWonById, club2 == null ? "Unknown" : club2.Name));
				sep = ", ";
			}
			if (match1.WinningTeamId != match2.WinningTeamId)
			{
				if (returnAtFirstDifference)
				{
					return string.Format("WinningTeamId Mismatch:  {0} v {1}", match1.WinningTeamId, match2.WinningTeamId);
				}

				Club club1 = null;
				{
					Tuple<Club, Club> pair;
					if (match1.WinningTeamId > 0 && clubs.TryGetValue(match1.WinningTeamId, out pair))				
					{
						club1 = pair.Item1;
					}
				}

				Club club2 = null;
				{
					Tuple<Club, Club> pair;
					if (match2.WinningTeamId > 0 && clubs.TryGetValue(match2.WinningTeamId, out pair))
					{
						club2 = pair.Item2;
					}
				}

				sb.Append(sep).Append(string.Format("Winning team: [{0}] {1} v [{2}] {3}", 
					match1.WinningTeamId, club1 == null ? "Unknown" : club1.Name,
					match2.WinningTeamId, club2 == null ? "Unknown" : club2.Name));
				sep = ", ";
			}

			// Only external link definitions whose scope includes GlobalOnly are compared, and
			// equality is decided by ExternalIdsHelper.AreEqual.
			foreach (var linkDef in callTypeParams.ExternalLinkDefs.Where(l => l.Scope.Contains(ExternalLinkScope.GlobalOnly)))
			{
				var externalIds1 = match1.GetExternalIdsByIndex(linkDef.Index);
				var externalIds2 = match2.GetExternalIdsByIndex(linkDef.Index);
				if (!ExternalIdsHelper.AreEqual(externalIds1, externalIds2))
				{
					var s = linkDef.Description + ": " + string.Join(", ", externalIds1) + " v " + string.Join(", ", externalIds2);
					if (returnAtFirstDifference)
					{
						return s;
					}
					sb.Append(sep).Append(s);
					sep = ", ";
				}
			}

			if (productParams.ProductNumber == ProductNumber.Cricket)
			{
				// sep is passed by reference, so the lineup entries continue the same separator
				// sequence as the entries before them.
				sb.Append(GetCompareTextMatchPlayers_Cricket(match1, players, matchPlayers, ref sep));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Compares the lineup entries of the given match's two teams, leaving out the official
		/// role, from a dictionary whose pairs hold the local record as Item1 and the cloud record
		/// as Item2. A player missing on one side is reported with its id and, when known, the
		/// name. Players present on both sides are compared by per-inning positions and minutes,
		/// captaincy, keeping and number. Returns empty when matchPlayers is null.
		/// </summary>
		private static string GetCompareTextMatchPlayers_Cricket(Match match, Dictionary<int, Tuple<Player,Player>> players, Dictionary<Tuple<int, int, int>, Tuple<MatchPlayer, MatchPlayer>> matchPlayers, ref string sep)
		{
			if (matchPlayers == null)
			{
				return "";
			}

			var sb = new StringBuilder();
			int matchId = match.MatchId;
			for (int refIndex = 0; refIndex < 2; ++refIndex)
			{
				int teamId = match.GetTeamId(refIndex);
				// Keys are read as match id, team id and role. Only entries for this match's id
				// and the team id in the current slot are taken, so entries for other matches in
				// the dictionary are ignored.
				foreach (var kvp in matchPlayers.Where(mp => mp.Key.Item1 == matchId && mp.Key.Item2 == teamId && mp.Key.Item3 != (int)MatchRoleId_Cricket.Official))
				{
					string beg = "Lineup mismatch:";
					var mp1 = kvp.Value.Item1;
					var mp2 = kvp.Value.Item2;
					if (mp1 == null && mp2 != null)
					{
						// Mismatch: local data is missing this player...
						var playerDesc = string.Format("[{0}]", mp2.PlayerId);
						Tuple<Player,Player> playerPair;
						if (players.TryGetValue(mp2.PlayerId, out playerPair) && playerPair.Item2 != null)
						{
							playerDesc = playerDesc + " " + playerPair.Item2.Surname + ", " + playerPair.Item2.OtherNames;
						}
						sb.Append(sep).Append(beg + playerDesc + " is in the cloud lineup but not in the local lineup");
						beg = string.Empty;
						sep = ", ";
					}
					else if (mp1 != null && mp2 == null)
					{
						// Mismatch: cloud-synced data is missing this player...
						var playerDesc = string.Format("[{0}]", mp1.PlayerId);
						Tuple<Player,Player> playerPair;
						if (players.TryGetValue(mp1.PlayerId, out playerPair) && playerPair.Item1 != null)
						{
							playerDesc = playerDesc + " " + playerPair.Item1.Surname + ", " + playerPair.Item1.OtherNames;
						}
						sb.Append(sep).Append(beg + playerDesc + " is in the local lineup but not in the cloud lineup");
						beg = string.Empty;
						sep = ", ";
					}
					else
					{
						// Compare local data to cloud-synced data...
						var playerDesc = string.Format("[{0}]", mp1.PlayerId);
						Tuple<Player,Player> playerPair;
						if (players.TryGetValue(mp1.PlayerId, out playerPair) && playerPair.Item1 != null)
						{
							// Here the name replaces the bracketed id, while the one-sided cases
							// above append the name after the id.
							playerDesc = playerPair.Item1.Surname + ", " + playerPair.Item1.OtherNames;
						}
						// Innings 1 and 2 are each checked for batting position, batting minutes
						// and bowling position, and every difference becomes its own entry.
						for (int inningId = 1; inningId <= 2; ++inningId)
						{
							if (mp1.GetSPos_Cricket(inningId) != mp2.GetSPos_Cricket(inningId))
							{
								sb.Append(sep).Append(string.Format("{0} batting position in innings {1}: {2} v {3}", playerDesc, inningId, mp1.GetSPos_Cricket(inningId), mp2.GetSPos_Cricket(inningId)));
								sep = ", ";
							}
							if (mp1.GetSMins_Cricket(inningId) != mp2.GetSMins_Cricket(inningId))
							{
								sb.Append(sep).Append(string.Format("{0} batting mins in innings {1}: {2} v {3}", playerDesc, inningId, mp1.GetSMins_Cricket(inningId), mp2.GetSMins_Cricket(inningId)));
								sep = ", ";
							}
							if (mp1.GetBPos_Cricket(inningId) != mp2.GetBPos_Cricket(inningId))
							{
								sb.Append(sep).Append(string.Format("{0} bowling position in innings {1}: {2} v {3}", playerDesc, inningId, mp1.GetBPos_Cricket(inningId), mp2.GetBPos_Cricket(inningId)));
								sep = ", ";
							}
						}
						if (mp1.Captain != mp2.Captain)
						{
							sb.Append(sep).Append(string.Format("{0} captaincy: {1} v {2}", playerDesc, mp1.Captain, mp2.Captain));
							sep = ", ";
						}
						if (mp1.ViceCaptain != mp2.ViceCaptain)
						{
							sb.Append(sep).Append(string.Format("{0} vice-captaincy: {1} v {2}", playerDesc, mp1.ViceCaptain, mp2.ViceCaptain));
							sep = ", ";
						}
						if (mp1.IsWK_Cricket != mp2.IsWK_Cricket)
						{
							sb.Append(sep).Append(string.Format("{0} keeps: {1} v {2}", playerDesc, mp1.IsWK_Cricket, mp2.IsWK_Cricket));
							sep = ", ";
						}
						if (mp1.JumperText != mp2.JumperText)
						{
							sb.Append(sep).Append(playerDesc + " number: " + mp1.JumperText + " v " + mp2.JumperText);
							sep = ", ";
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns the local (Item1) club name for the match's team in the given slot, or "Unknown"
		/// when the club is missing or its name is null or empty.
		/// </summary>
		private static string GetLocalTeamName(Dictionary<int, Tuple<Club, Club>> clubs, Match match, int matchTeamIndex)
		{
			string s = null;
			Tuple<Club, Club> pair;
			if (clubs.TryGetValue(match.GetTeamId(matchTeamIndex), out pair))
			{
				Club club = pair.Item1;
				if (club != null)
				{
					s = club.Name;
				}
			}

			if (string.IsNullOrEmpty(s))
			{
				s = "Unknown";
			}

			return s;
		}
	}
}
