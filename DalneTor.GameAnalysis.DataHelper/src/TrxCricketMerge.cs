/*
 * Rewrites player, club and official references in stored cricket transactions when one record is
 * merged into another. Each merge returns early if the transaction table has no rows. Player
 * merges run per match in two passes. First, bulk UPDATEs swap the id in each player column, also
 * resetting hand and style columns when the players differ. Then the match's rows are reloaded,
 * and any remaining old ids in player columns and adjustment values are rewritten in a
 * transaction. Club and official merges use bulk UPDATEs limited to matches that reference either
 * id.
 */
using System;
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	static class TrxCricketMerge
	{
		public static void MergePlayers(DBDatabase db, int playerIdFrom, int playerIdTo, int[] matchIds)
		{
			if (matchIds == null || matchIds.Length == 0 || matchIds[0] <= 0)
			{
				throw new ArgumentException("Invalid matchIds", nameof(matchIds));
			}
			if (!DBContainsAnyTrxCrickets(db))
			{
				return;
			}
			// Hand and style default to Unknown when the source player is not found. The target
			// defaults to the source's values, so a missing target produces no hand or style
			// change.
			Laterality batterHandFrom = Laterality.Unknown;
			Laterality bowlerHandFrom = Laterality.Unknown;
			BowlingStyle bowlerStyleFrom = BowlingStyle.Unknown;
			var playerFrom = new Player();
			if (PlayerOrm.Find(playerFrom, db.Orm, playerIdFrom, false))
			{
				batterHandFrom = playerFrom.BatterHand_Cricket;
				bowlerHandFrom = playerFrom.BowlerHand_Cricket;
				bowlerStyleFrom = playerFrom.BowlerStyle_Cricket;
			}
			Laterality batterHandTo = batterHandFrom;
			Laterality bowlerHandTo = bowlerHandFrom;
			BowlingStyle bowlerStyleTo = bowlerStyleFrom;
			var playerTo = new Player();
			if (PlayerOrm.Find(playerTo, db.Orm, playerIdTo, false))
			{
				batterHandTo = playerTo.BatterHand_Cricket;
				bowlerHandTo = playerTo.BowlerHand_Cricket;
				bowlerStyleTo = playerTo.BowlerStyle_Cricket;
			}

			// Lists every column treated as a player id: the named roles plus each fielder column
			// from metadata.
			var playerIdFieldIndexes = new List<TrxCricketFieldIndex>
			{
				TrxCricketFieldIndex.fldStriker,
				TrxCricketFieldIndex.fldNonStriker,
				TrxCricketFieldIndex.fldBowler,
				TrxCricketFieldIndex.fldWicketKeeper,
				TrxCricketFieldIndex.fldBatterOut,
				TrxCricketFieldIndex.fldBatterMissed,
			};
			playerIdFieldIndexes.AddRange(TrxCricketMetadata.FielderIdFieldIndexes);
			// The same list is passed to FindAll and Update, so the reloaded rows carry every
			// field the second pass reads or changes.
			var updateColumnFieldIndexes = new List<TrxCricketFieldIndex>
			{
				TrxCricketFieldIndex.fldMatch,
				TrxCricketFieldIndex.fldTeamBatting,
				TrxCricketFieldIndex.fldInning,
				TrxCricketFieldIndex.fldId,
				TrxCricketFieldIndex.fldTrxTypeId,
				TrxCricketFieldIndex.fldAdjustmentTypeId,
				TrxCricketFieldIndex.fldAdjustmentValue1,
				TrxCricketFieldIndex.fldAdjustmentValue2,
				TrxCricketFieldIndex.fldPreAdjustmentValue1,
			};
			updateColumnFieldIndexes.AddRange(playerIdFieldIndexes);
			for (int matchIndex = 0; matchIndex < matchIds.Length; matchIndex++)
			{
				// Issues one UPDATE per player column per match, each limited to rows where that
				// column holds the old id.
				foreach (TrxCricketFieldIndex playerIdFieldIndex in playerIdFieldIndexes)
				{
					var sql = db.CreateSqlBuilder();
					sql.Append("UPDATE ").AppendName("tblTrxCricket");
					sql.Append("   SET ").AppendNameEqualsValue(playerIdFieldIndex, playerIdTo);
					// Hand and style columns change only together with their role column, and only
					// when the two players differ. For example, merging into a player with a
					// different batting hand also sets the striker or non-striker hand column.
					switch (playerIdFieldIndex)
					{
						case TrxCricketFieldIndex.fldStriker:
							if (batterHandTo != batterHandFrom)
							{
								sql.Append(", ").AppendNameEqualsValue(TrxCricketFieldIndex.fldStrikerHandId, (int)batterHandTo);
							}
							break;
						case TrxCricketFieldIndex.fldNonStriker:
							if (batterHandTo != batterHandFrom)
							{
								sql.Append(", ").AppendNameEqualsValue(TrxCricketFieldIndex.fldNonStrikerHandId, (int)batterHandTo);
							}
							break;
						case TrxCricketFieldIndex.fldBowler:
							if (bowlerHandTo != bowlerHandFrom)
							{
								sql.Append(", ").AppendNameEqualsValue(TrxCricketFieldIndex.fldBowlerHandId, (int)bowlerHandTo);
							}
							if (bowlerStyleTo != bowlerStyleFrom)
							{
								sql.Append(", ").AppendNameEqualsValue(TrxCricketFieldIndex.fldBowlerStyleId, (int)bowlerStyleTo);
							}
							break;
					}
					sql.Append(" WHERE ").AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchIds[matchIndex]);
					sql.Append("   AND ").AppendNameEqualsValue(playerIdFieldIndex, playerIdFrom);
					db.Execute(sql.ToString());
				}
				var findSql = db.CreateSqlBuilder();
				findSql.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchIds[matchIndex]);
				// Reloads all of the match's transactions, not only deliveries, because adjustment
				// rows are also checked below.
				TrxCricket[] trxs = TrxCricketOrm.FindAll(db.Orm, updateColumnFieldIndexes, findSql.ToString(), null, -1);
				using (var commit = RecordDataDB.PrepareTransaction(db))
				{
					foreach (TrxCricket trx in trxs)
					{
						bool changed = false;
						foreach (TrxCricketFieldIndex playerIdFieldIndex in playerIdFieldIndexes)
						{
							if (trx.RecordData.GetInt32((int)playerIdFieldIndex) == playerIdFrom)
							{
								trx.RecordData.SetInt32((int)playerIdFieldIndex, playerIdTo);
								changed = true;
							}
						}
						// Lost-time adjustments are treated as holding a player id in
						// AdjustmentValue2. Retirement and over-decrease adjustments hold it in
						// AdjustmentValue1 and PreAdjustmentValue1, and other types are left
						// alone.
						if (trx.TrxTypeId == TrxCricketTypeId.Adjustment)
						{
							switch (trx.AdjustmentTypeId)
							{
								case TrxCricketAdjustmentTypeId.LostTime:
								case TrxCricketAdjustmentTypeId.LostTimeNoTimer:
									if (trx.AdjustmentValue2 == playerIdFrom)
									{
										trx.AdjustmentValue2 = playerIdTo;
										changed = true;
									}
									break;
								case TrxCricketAdjustmentTypeId.BatterRetired:
								case TrxCricketAdjustmentTypeId.BatterRetiredOut:
								case TrxCricketAdjustmentTypeId.BowlerRetired:
								case TrxCricketAdjustmentTypeId.DecreaseOver:
								case TrxCricketAdjustmentTypeId.UndoDecreaseOver:
								case TrxCricketAdjustmentTypeId.DecreaseInningsOver:
								case TrxCricketAdjustmentTypeId.UndoDecreaseInningsOver:
									if (trx.AdjustmentValue1 == playerIdFrom)
									{
										trx.AdjustmentValue1 = playerIdTo;
										changed = true;
									}
									if (trx.PreAdjustmentValue1 == playerIdFrom)
									{
										trx.PreAdjustmentValue1 = playerIdTo;
										changed = true;
									}
									break;
							}
						}
						// Only changed rows are written, all within the one transaction.
						if (changed)
						{
							TrxCricketOrm.Update(trx, commit, updateColumnFieldIndexes);
						}
					}
					// Commits once per match; the bulk UPDATEs above were issued before this
					// transaction was opened.
					commit.Commit();
				}
			}
		}

		/// <summary>
		/// Finds matches where either club is team A or team B, then moves the batting and bowling
		/// team columns from the old club to the new one.
		/// </summary>
		public static void MergeClubs(DBDatabase db, int fromId, int toId)
		{
			if (!DBContainsAnyTrxCrickets(db))
			{
				return;
			}
			var sql = db.CreateSqlBuilder();
			sql.Length = 0;
			sql.AppendNameIn(MatchFieldIndex.fldTeamA, new int[] { fromId, toId });
			sql.Append(" OR ");
			sql.AppendNameIn(MatchFieldIndex.fldTeamB, new int[] { fromId, toId });
			// Only the match Id column is loaded, since just the Ids are used.
			foreach (int matchId in Array.ConvertAll(MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, sql.ToString(), null, -1), match => match.MatchId))
			{
				foreach (TrxCricketFieldIndex fieldIndex in new TrxCricketFieldIndex[] { TrxCricketFieldIndex.fldTeamBatting, TrxCricketFieldIndex.fldTeamBowling })
				{
					// The shared builder is cleared before each statement.
					sql.Length = 0;
					sql.Append("UPDATE ").AppendName("tblTrxCricket").Append(" SET");
					sql.Append(' ').AppendName(fieldIndex).Append('=').AppendValue(toId);
					sql.Append(" WHERE ").AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
					sql.Append("   AND ").AppendNameEqualsValue(fieldIndex, fromId);
					db.Execute(sql.ToString());
				}
			}
		}

		/// <summary>
		/// Loads every match with its official columns. Where any official slot holds either id, it
		/// repoints that match's transaction official values from the old id to the new one.
		/// </summary>
		public static void MergeOfficials(DBDatabase db, int fromId, int toId)
		{
			if (!DBContainsAnyTrxCrickets(db))
			{
				return;
			}
			MatchFieldIndex[] officialFieldIndexes = MatchMetadata.GetAllOfficialFieldIndexes();
			// The column list is the match Id followed by all official columns.
			var matchFieldIndexes = new MatchFieldIndex[1 + officialFieldIndexes.Length];
			matchFieldIndexes[0] = MatchFieldIndex.fldMatch;
			Array.Copy(officialFieldIndexes, 0, matchFieldIndexes, 1, officialFieldIndexes.Length);
			Match[] matches = MatchOrm.FindAll(db.Orm, matchFieldIndexes, null, null, -1);
			var sql = db.CreateSqlBuilder();
			foreach (Match match in matches)
			{
				bool found = false;
				foreach (MatchFieldIndex fieldIndex in officialFieldIndexes)
				{
					int officialId = match.RecordData.GetInt32((int)fieldIndex);
					if (officialId == fromId || officialId == toId)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					sql.Length = 0;
					sql.Append("UPDATE ").AppendName("tblTrxCricket").Append(" SET");
					sql.Append(' ').AppendName(TrxCricketFieldIndex.fldOfficial).Append('=').AppendValue(toId);
					sql.Append(" WHERE ").AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, match.MatchId);
					sql.Append("   AND ").AppendNameEqualsValue(TrxCricketFieldIndex.fldOfficial, fromId);
					db.Execute(sql.ToString());
				}
			}
		}

		/// <summary>
		/// Requests at most one row and only the match column, which is enough to detect an empty
		/// table.
		/// </summary>
		private static bool DBContainsAnyTrxCrickets(DBDatabase db)
		{
			TrxCricket[] trxs = TrxCricketOrm.FindAll(db.Orm, new TrxCricketFieldIndex[] { TrxCricketFieldIndex.fldMatch }, null, null, 1);
			return trxs.Length > 0;
		}
	}
}
