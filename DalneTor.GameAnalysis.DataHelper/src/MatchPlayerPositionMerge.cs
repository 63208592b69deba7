/*
 * Moves match player position rows to a surviving club or player id. Club merges and player merges
 * that cover every match go through MergeUtilities on one field. A player merge limited to some
 * matches is done here in two steps. First, the old player's rows whose match, club and position
 * already exist for the new player are deleted. Then one UPDATE renames the player on the rows
 * that are left, so the update never produces two rows with the same match, club, player and
 * position.
 */
using System;
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	/// <summary>
	/// Moves match player position rows from one club or player to another; a moved row that
	/// would repeat a row of the surviving id is deleted instead.
	/// </summary>
	internal static class MatchPlayerPositionMerge
	{
		public static void MergeClubs(DBDatabase db, int fromClubId, int toClubId)
		{
			MergeUtilities.MergeFieldInInt32PrimaryKey(db, MatchPlayerPositionMetadata.Invariant, (int)MatchPlayerPositionFieldIndex.fldClub, null, fromClubId, toClubId);
		}

		/// <summary>
		/// A null or empty list, or a first id of zero or less, means every match of the old player.
		/// </summary>
		public static void MergePlayers(DBDatabase db, int fromPlayerId, int toPlayerId, int[] matchIds)
		{
			// Only the first id is checked, so a list such as { 0, 5 } also counts as every match.
			bool isAllMatches = matchIds == null || matchIds.Length == 0 || matchIds[0] <= 0;
			if (isAllMatches)
			{
				MergeUtilities.MergeFieldInInt32PrimaryKey(db, MatchPlayerPositionMetadata.Invariant, (int)MatchPlayerPositionFieldIndex.fldPlayer, null, fromPlayerId, toPlayerId);
				return;
			}

			// Both lookups load only these four fields, which is enough to compare rows.
			var keyFieldIndexes = new[] { MatchPlayerPositionFieldIndex.fldMatch, MatchPlayerPositionFieldIndex.fldClub, MatchPlayerPositionFieldIndex.fldPlayer, MatchPlayerPositionFieldIndex.fldPosition };
			SqlBuilder sb = db.CreateSqlBuilder();
			sb.AppendNameIn(MatchPlayerPositionFieldIndex.fldMatch, matchIds);
			sb.AppendAnd();
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, fromPlayerId);
			MatchPlayerPosition[] fromRows = MatchPlayerPositionOrm.FindAll(db.Orm, keyFieldIndexes, sb.ToString(), null, -1);
			if (fromRows.Length > 0)
			{
				// Clears the builder so the same match filter can be rebuilt for the new player.
				sb.Length = 0;
				sb.AppendNameIn(MatchPlayerPositionFieldIndex.fldMatch, matchIds);
				sb.AppendAnd();
				sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, toPlayerId);
				MatchPlayerPosition[] toRows = MatchPlayerPositionOrm.FindAll(db.Orm, keyFieldIndexes, sb.ToString(), null, -1);
				var duplicates = new List<MatchPlayerPosition>();
				foreach (MatchPlayerPosition fromRow in fromRows)
				{
					// A row counts as a duplicate when the new player already has a row with the
					// same match, club and position.
					if (Array.Find(toRows, r => r.MatchId == fromRow.MatchId && r.ClubId == fromRow.ClubId && r.PositionId == fromRow.PositionId) != null)
					{
						duplicates.Add(fromRow);
					}
				}

				if (duplicates.Count > 0)
				{
					MatchPlayerPositionOrm.DeleteAll(db.Orm, duplicates);
				}
			}

			// Runs whether or not any old rows were found; with none, the same filter updates
			// nothing.
			sb.Length = 0;
			sb.Append("UPDATE ").AppendName(MatchPlayerPositionMetadata.TableName).Append(" SET");
			sb.Append(' ').AppendName(MatchPlayerPositionFieldIndex.fldPlayer).Append('=').AppendValue(toPlayerId);
			sb.Append(" WHERE ").AppendNameIn(MatchPlayerPositionFieldIndex.fldMatch, matchIds);
			sb.AppendAnd();
			sb.AppendNameEqualsValue(MatchPlayerPositionFieldIndex.fldPlayer, fromPlayerId);
			db.Execute(sb.ToString());
		}
	}
}
