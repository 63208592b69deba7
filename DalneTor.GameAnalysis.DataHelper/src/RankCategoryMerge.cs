using System;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class RankCategoryMerge
	{
		public static void Merge(DBDatabase db, int fromId, int toId)
		{
			// make sure not to merge self with self
			if (fromId == toId)
				throw new ArgumentException(string.Format("Attempt to merge entity with itself = {0}", toId), "toId");

			// tblRankCategory, tblPlayerRank
			SqlBuilder builder = db.CreateSqlBuilder();
			// Collects every player ranked under the category being removed.
			builder.AppendNameEqualsValue(PlayerRankFieldIndex.fldRankCategory, fromId);
			int[] playerIds = Array.ConvertAll<PlayerRank, int>(PlayerRankOrm.FindAll(db.Orm, new PlayerRankFieldIndex[] { PlayerRankFieldIndex.fldPlayer }, builder.ToString(), null, -1),
				playerRank => playerRank.PlayerId);
			SqlBuilder statement = db.CreateSqlBuilder();
			foreach (int playerId in playerIds)
			{
				PlayerRank playerRank = new PlayerRank();
				// A player can have only one row per category. If the target already has a row for
				// this player, the source row is deleted instead of moved, so no duplicate key is
				// created.
				if (PlayerRankOrm.Find(playerRank, db.Orm, playerId, toId, false))
				{
					// delete from record since toId already has a record for the playerId
					PlayerRankOrm.Delete(db.Orm, playerId, fromId, false);
				}
				else
				{
					// update from record so that it points with toId instead
					statement.Length = 0;
					// The builder is reused inside the loop, which is why its Length is cleared
					// before each statement.
					statement.Append("UPDATE ").AppendName("tblPlayerRank").Append(" SET");
					statement.Append(' ').AppendName(PlayerRankFieldIndex.fldRankCategory).Append('=').AppendValue(toId);
					statement.Append(" WHERE ").AppendNameEqualsValue(PlayerRankFieldIndex.fldPlayer, playerId);
					statement.Append("   AND ").AppendNameEqualsValue(PlayerRankFieldIndex.fldRankCategory, fromId);
					db.Execute(statement.ToString());
				}
			}

			// finalize
			MergeUtilities.FinalizeMerge(db, RankCategoryMetadata.Invariant,
				null, // FinalizeMergeSpecific,
				null, // externalIdFieldIndexes,
				null, // parentPrimaryKeys,
				fromId, toId);
		}
	}
}
