/*
 * Moves player/rep-level/club rows when seasons, clubs or players are merged. Season merges only
 * repoint the season columns. Club and player ids are part of the primary key, so rows are not
 * updated in place. Instead, each old row is cloned with the new id, combined with any row already
 * under that key, and written in one transaction. The rows under the old id are deleted only after
 * that. Club merges also repoint the debut opposition columns.
 */
using System;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Utilities;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	internal static class Player2RepLevel2ClubMerge
	{
		private const string _tableName = "tblPlayer2RepLevel2Club";

		public static void MergeSeasons(DBDatabase db, int fromSeasonId, int toSeasonId)
		{
			// The three season columns are passed to MergeNonKeyFields, which repoints them from
			// fromSeasonId to toSeasonId.
			MergeUtilities.MergeNonKeyFields(
				db,
				_tableName,
				new string[] { Player2RepLevel2ClubFieldIndex.fldRunOnDebutSeason.ToString(), Player2RepLevel2ClubFieldIndex.fldSelectionDebutSeason.ToString(), Player2RepLevel2ClubFieldIndex.fldLastSeason.ToString() },
				fromSeasonId, toSeasonId);
		}

		public static void MergeClubs(DBDatabase db, int fromId, int toId)
		{
			MergePrimaryKeyField(db, Player2RepLevel2ClubFieldIndex.fldClub, fromId, toId); // [ClubId] is part of the pk

			string[] fieldnames = new string[]
				{
					Player2RepLevel2ClubFieldIndex.fldRunOnDebutOpposition.ToString(),
					Player2RepLevel2ClubFieldIndex.fldSelectionDebutOpposition.ToString(),
				};
			MergeUtilities.MergeNonKeyFields(
				db,
				_tableName,
				fieldnames,
				fromId, toId);

			// The delete follows the copy, so rows keyed by the old club go only after their data
			// lives under toId.
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName(_tableName);
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(Player2RepLevel2ClubFieldIndex.fldClub, fromId); // [ClubId] is part of the pk
			db.Execute(sqlBuilder.ToString());
		}

		public static void MergePlayers(DBDatabase db, int fromId, int toId)
		{
			MergePrimaryKeyField(db, Player2RepLevel2ClubFieldIndex.fldPlayer, fromId, toId); // [PlayerId] is part of the pk

			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName(_tableName);
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(Player2RepLevel2ClubFieldIndex.fldPlayer, fromId); // [PlayerId] is part of the pk
			db.Execute(sqlBuilder.ToString());
		}

		private static void MergePrimaryKeyField(DBDatabase db, Player2RepLevel2ClubFieldIndex fieldIndex, int fromId, int toId)
		{
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(fieldIndex, fromId);
			Player2RepLevel2Club[] oldItems = Player2RepLevel2ClubOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), null, -1);
			if (oldItems.Length > 0) // probably 0, but *may* NOT be 
			{
				// All rows go through one transaction, which is committed only after every row has
				// been merged.
				using (RecordDataDBTransaction orm = RecordDataDB.PrepareTransaction(db))
				{
					foreach (Player2RepLevel2Club oldItem in oldItems)
					{
						// The clone keeps every other key part and field; only the column being
						// merged is switched to toId.
						Player2RepLevel2Club newItem = oldItem.Clone();
						newItem.RecordData.SetInt32((int)fieldIndex, toId);
						MergePrimaryKeyFieldOneRow(orm, oldItem, newItem);
					}

					orm.Commit();
				}
			}
		}

		/// <summary>
		/// Combines one old row into its target key. Debut match, opposition and venue are taken
		/// from the old row only when they are unknown on the target row; they are not compared the
		/// way seasons are.
		/// </summary>
		private static void MergePrimaryKeyFieldOneRow(IOrm orm, Player2RepLevel2Club oldItem, Player2RepLevel2Club newItem)
		{
			// Loads any row already stored under the new key into newItem, so its known values win
			// and the old row only fills gaps.
			bool exists = Player2RepLevel2ClubOrm.Select(newItem, orm, false);

			if (newItem.SelectionDebutSeasonId == FP.UnknownId)
			{
				newItem.SelectionDebutSeasonId = oldItem.SelectionDebutSeasonId;
			}
			else if (oldItem.SelectionDebutSeasonId != FP.UnknownId)
			{
				// With both seasons known, the earliest debut is kept, e.g. 14 and 11 give 11; an
				// unknown value is never preferred over a known one.
				newItem.SelectionDebutSeasonId = Math.Min(newItem.SelectionDebutSeasonId, oldItem.SelectionDebutSeasonId);
			}

			if (newItem.SelectionDebutMatchId == FP.UnknownId)
			{
				newItem.SelectionDebutMatchId = oldItem.SelectionDebutMatchId;
			}

			if (newItem.SelectionDebutOppositionId == FP.UnknownId)
			{
				newItem.SelectionDebutOppositionId = oldItem.SelectionDebutOppositionId;
			}

			if (newItem.SelectionDebutVenueId == FP.UnknownId)
			{
				newItem.SelectionDebutVenueId = oldItem.SelectionDebutVenueId;
			}

			if (newItem.SelectionDebutNote.Trim().Length == 0)
			{
				newItem.SelectionDebutNote = oldItem.SelectionDebutNote;
			}

			if (newItem.RunOnDebutSeasonId == FP.UnknownId)
			{
				newItem.RunOnDebutSeasonId = oldItem.RunOnDebutSeasonId;
			}
			else if (oldItem.RunOnDebutSeasonId != FP.UnknownId)
			{
				newItem.RunOnDebutSeasonId = Math.Min(newItem.RunOnDebutSeasonId, oldItem.RunOnDebutSeasonId);
			}

			if (newItem.RunOnDebutMatchId == FP.UnknownId)
			{
				newItem.RunOnDebutMatchId = oldItem.RunOnDebutMatchId;
			}

			if (newItem.RunOnDebutOppositionId == FP.UnknownId)
			{
				newItem.RunOnDebutOppositionId = oldItem.RunOnDebutOppositionId;
			}

			if (newItem.RunOnDebutVenueId == FP.UnknownId)
			{
				newItem.RunOnDebutVenueId = oldItem.RunOnDebutVenueId;
			}

			if (newItem.RunOnDebutNote.Trim().Length == 0)
			{
				newItem.RunOnDebutNote = oldItem.RunOnDebutNote;
			}

			if (newItem.LastSeasonId == FP.UnknownId)
			{
				newItem.LastSeasonId = oldItem.LastSeasonId;
			}
			else if (oldItem.LastSeasonId != FP.UnknownId)
			{
				// With both seasons known, the latest last season is kept, e.g. 14 and 11 give 14.
				newItem.LastSeasonId = Math.Max(newItem.LastSeasonId, oldItem.LastSeasonId);
			}

			// The merged row is active if either source row was active.
			newItem.ActiveFlag = newItem.ActiveFlag || oldItem.ActiveFlag;

			if (exists)
			{
				Player2RepLevel2ClubOrm.Update(newItem, orm);
			}
			else
			{
				Player2RepLevel2ClubOrm.AddNew(newItem, orm);
			}
		}
	}
}
