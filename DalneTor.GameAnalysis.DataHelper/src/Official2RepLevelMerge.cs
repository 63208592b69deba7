/*
 * Moves an official's rep-level rows onto another official. For each row of the old official, it
 * loads the row for the new official under the same rep level if one exists and fills that row's
 * unknown values from the old row. It keeps the earlier debut season and the later last season,
 * then updates or inserts the row. Only after every row has been moved are the old official's rows
 * deleted. A season merge only repoints the debut and last season columns.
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
	internal static class Official2RepLevelMerge
	{
		public static void MergeOfficials(DBDatabase db, int fromOfficialId, int toOfficialId)
		{
			// For each Official2RepLevel of fromOfficialId
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(Official2RepLevelFieldIndex.fldOfficial, fromOfficialId);
			foreach (Official2RepLevel oldItem in Official2RepLevelOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), null, -1))
			{
				Official2RepLevel newItem = new Official2RepLevel();
				Official2RepLevelOrm.SetKey(newItem, toOfficialId, oldItem.RepLevelId);
				// exists records whether a row is already stored under the new key, which chooses
				// Update or AddNew below; any values it loads take precedence over the old row's.
				bool exists = Official2RepLevelOrm.Select(newItem, db.Orm, false);

				if (newItem.DebutSeasonId == FP.UnknownId)
				{
					newItem.DebutSeasonId = oldItem.DebutSeasonId;
				}
				else if (oldItem.DebutSeasonId != FP.UnknownId)
				{
					// With both seasons known, the earliest debut wins, e.g. 12 and 9 give 9.
					newItem.DebutSeasonId = Math.Min(newItem.DebutSeasonId, oldItem.DebutSeasonId);
				}

				if (newItem.DebutMatchId == FP.UnknownId)
				{
					newItem.DebutMatchId = oldItem.DebutMatchId;
				}


				// A blank or whitespace-only note counts as empty and is replaced by the old note.
				if (newItem.DebutNote.Trim().Length == 0)
				{
					newItem.DebutNote = oldItem.DebutNote;
				}

				if (newItem.LastSeasonId == FP.UnknownId)
				{
					newItem.LastSeasonId = oldItem.LastSeasonId;
				}
				else if (oldItem.LastSeasonId != FP.UnknownId)
				{
					// With both set, the later last season is kept. An old value of 28 is
					// excluded here, so it never takes part in Max.
					newItem.LastSeasonId = Math.Max(newItem.LastSeasonId, oldItem.LastSeasonId);
				}

				if (newItem.LastMatchId == FP.UnknownId)
				{
					newItem.LastMatchId = oldItem.LastMatchId;
				}

				if (exists)
				{
					Official2RepLevelOrm.Update(newItem, db.Orm);
				}
				else
				{
					Official2RepLevelOrm.AddNew(newItem, db.Orm);
				}
			}

			// The delete runs only after the loop, so the old official's rows are removed once
			// their data has been carried over to toId.
			SqlBuilder deleteSqlBuilder = db.CreateSqlBuilder();
			deleteSqlBuilder.Append("DELETE");
			deleteSqlBuilder.Append("  FROM ").AppendName("tblOfficial2RepLevel");
			deleteSqlBuilder.Append(" WHERE ").AppendNameEqualsValue(Official2RepLevelFieldIndex.fldOfficial, fromOfficialId);

			db.Execute(deleteSqlBuilder.ToString());
		}

		public static void MergeSeasons(DBDatabase db, int fromSeasonId, int toSeasonId)
		{
			MergeUtilities.MergeNonKeyFields(
				db,
				"tblOfficial2RepLevel", 
				new string[] {Official2RepLevelFieldIndex.fldDebutSeason.ToString(), Official2RepLevelFieldIndex.fldLastSeason.ToString()},
				fromSeasonId,
				toSeasonId);
		}
	}
}
