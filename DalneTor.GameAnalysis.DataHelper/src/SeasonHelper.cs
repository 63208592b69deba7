/*
 * Removes a season and the rows tied to it, checks whether a delete should go ahead, and compares
 * two Season objects field by field. Delete runs one DELETE per dependent table, reusing a single
 * SQL builder, and removes the tblSeason row last. ValidDelete is a pre-check a caller can run
 * first. When matches exist it fills in a message but leaves the decision to the allowMatches
 * flag. EntitiesAgree and GetCompareText share one comparison routine that either stops at the
 * first difference or lists them all.
 */
using System;
using System.Data;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class SeasonHelper
	{
    	public static int Delete(DBDatabase db, int seasonId)
    	{
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			
			// tblStatsHistSpecific is cleared only when the table exists in this database; every
			// other table in this method is deleted from without such a check.
			if(db.CheckTableExists("tblStatsHistSpecific"))
			{
				// Setting the length to zero empties the builder so the same instance can build
				// each statement in turn. Every block below starts this way so no text from the
				// previous DELETE is carried into the next.
				sqlBuilder.Length = 0;
				sqlBuilder.Append("DELETE");
				sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
				sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeason, seasonId);
				db.Execute(sqlBuilder.ToString());
			}
			
			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblHistCompetitionTable");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(HistCompetitionTableFieldIndex.fldSeason, seasonId);
			db.Execute(sqlBuilder.ToString());

			// Rows in these two tables are not deleted. They are handed to the merge helpers with
			// FP.UnknownId as the target season instead.
			Official2RepLevelMerge.MergeSeasons(db, seasonId, FP.UnknownId);
			
			Player2RepLevel2ClubMerge.MergeSeasons(db, seasonId, FP.UnknownId);

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblMatch");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(MatchFieldIndex.fldSeason, seasonId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblRound");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(RoundFieldIndex.fldSeason, seasonId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblPool");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(PoolFieldIndex.fldSeason, seasonId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblSeasonSeries");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(SeasonSeriesFieldIndex.fldSeason, seasonId);
			db.Execute(sqlBuilder.ToString());

			// The season row itself goes last, after every table filtered on its id above has been
			// dealt with. Only this final statement's Execute result is returned.
			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblSeason");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(SeasonFieldIndex.fldSeason, seasonId);
    		return db.Execute(sqlBuilder.ToString());
    	}
    	
        public static bool ValidDelete(DBDatabase db, int seasonId, string matchLiteralUL, bool allowMatches, out string message)
        {
			// FP.UnknownId is rejected outright, before any query and whatever allowMatches says.
			if(seasonId == FP.UnknownId)
			{
				message = "Season " + seasonId.ToString() + " is required by the system, so cannot be deleted";
				return (false);
			}

            var sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(MatchFieldIndex.fldSeason, seasonId);
            // An existence check: with a limit of 1, at most one match is fetched however many the
            // season has.
            if(MatchOrm.FindAll(db.Orm, new MatchFieldIndex[1], sqlBuilder.ToString(), null, 1).Count() > 0)
            {
				message = "At least one " + matchLiteralUL.ToLower() + " uses season " + seasonId.ToString() + ", so it cannot be deleted";
				// The message is set even when allowMatches is true, so a caller can warn and
				// still proceed.
				return (allowMatches);
            }

            message = string.Empty;
            return (true);
        }

        public static bool EntitiesAgree(CallTypeParams callTypeParams, Season season1, Season season2)
        {
            return (string.IsNullOrEmpty(GetCompareTextInternal(callTypeParams, season1, season2, true)));
        }

        public static string GetCompareText(CallTypeParams callTypeParams, Season season1, Season season2)
        {
			return (GetCompareTextInternal(callTypeParams, season1, season2, false));
        }

		private static string GetCompareTextInternal(CallTypeParams callTypeParams, Season season1, Season season2, bool returnAtFirstDifference)
		{
			// If either side is null the result is empty text, so EntitiesAgree reports true.
			if (season1 == null || season2 == null)
			{
				return ("");
			}

			var stringBuilder = new System.Text.StringBuilder();
			var delimeter = "";

			if(!string.Equals(season1.Name, season2.Name, StringComparison.InvariantCulture))
			{
				var returnString = "Name: '" + season1.Name + "' v '" + season2.Name + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			// Dates compare by their dd-MMM-yyyy text, so time of day is ignored: 10:00 and 18:30
			// on the same day count as equal.
			if(season1.DateStart.ToString("dd-MMM-yyyy") != season2.DateStart.ToString("dd-MMM-yyyy"))
			{
				var returnString = "Start date: '" + season1.DateStart.ToString("dd-MMM-yyyy") + "' v '" + season2.DateStart.ToString("dd-MMM-yyyy") + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(season1.DateEnd.ToString("dd-MMM-yyyy") != season2.DateEnd.ToString("dd-MMM-yyyy"))
			{
				var returnString = "End date: '" + season1.DateEnd.ToString("dd-MMM-yyyy") + "' v '" + season2.DateEnd.ToString("dd-MMM-yyyy") + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(season1.Hemisphere != season2.Hemisphere)
			{
				// ConvertHemisphereToString maps only 1 to Northern. Two different values other
				// than 1, say 0 and 2, still count as a difference, but both print as Southern.
				var returnString = "Hemisphere?: '" + ConvertHemisphereToString(season1.Hemisphere) + "' v '" + ConvertHemisphereToString(season2.Hemisphere) + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(season1.ActiveFlag != season2.ActiveFlag)
			{
				var returnString = string.Format("Active?: '{0}' v '{1}'", season1.ActiveFlag, season2.ActiveFlag);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(season1.Default != season2.Default)
			{
				var returnString = string.Format("Default?: '{0}' v '{1}'", season1.Default, season2.Default);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			// Only link definitions whose scope includes Season are compared. Each one that
			// differs adds its own entry, so a single pair of seasons can yield several.
			var linkDefs = callTypeParams.ExternalLinkDefs.Where(l => l.Scope.Contains(ExternalLinkScope.Season));
			foreach(var linkDef in linkDefs)
			{
                var ids1 = season1.GetExternalIdsByIndex(linkDef.Index);
                var ids2 = season2.GetExternalIdsByIndex(linkDef.Index);
				if(!ExternalIdsHelper.AreEqual(ids1, ids2))
				{
					var returnString = linkDef.Description + ": " + string.Join(", ", ids1) + " v " + string.Join(", ", ids2);
					if(returnAtFirstDifference) return (returnString);
					stringBuilder.Append(delimeter).Append(returnString);
					delimeter = ", ";
				}
			}

			// Empty when nothing differs; otherwise the entries are joined by ', ', e.g. "Name:
			// 'A' v 'B', End date: '01-Jan-2020' v '02-Jan-2020'".
			return (stringBuilder.ToString());
        }

		public static string ConvertHemisphereToString(int hemisphere)
		{
			return (hemisphere == 1 ? "Northern" : "Southern");
		}
	}
}
