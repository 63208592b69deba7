/*
 * Maintains series records in four ways. It refreshes each series' permitted licencee names from
 * an incoming PermittedSeriesLicenceees snapshot, deletes a series with its dependent rows, checks
 * whether deletion should go ahead, and compares two Series objects. The database overload of
 * UpdatePermittedLicencees loads every series, lets the list overload decide in memory which ones
 * change, and writes back only those in one transaction. Delete, ValidDelete and the comparison
 * follow the season helper's pattern, with cricket fields added to the comparison.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class SeriesHelper
	{
        public static void UpdatePermittedLicencees(DBDatabase db, PermittedSeriesLicenceees permittedSeriesLicencees)
        {
            // Only the id and the two licencee fields are loaded, since those are all the list
            // overload reads or changes. -1 is passed as the final FindAll argument.
            var series = UpdatePermittedLicencees(SeriesOrm.FindAll(db.Orm, new SeriesFieldIndex[]
                {
                    SeriesFieldIndex.fldSeries,
                    SeriesFieldIndex.fldPermittedLicenceeNames,
                    SeriesFieldIndex.fldPermittedLicenceeNamesDateTimeUpdatedUtc,
                }, null, null, -1), permittedSeriesLicencees);

            // When no series needed a change, nothing is written and no transaction is opened.
            if(series.Count > 0)
            {
                using(var transaction = RecordDataDB.PrepareTransaction(db))
                {
                    // Only the two licencee fields are listed for update; the other fields of
                    // these objects were never loaded.
                    SeriesOrm.UpdateAll(transaction, series, new SeriesFieldIndex[]
                    {
                        SeriesFieldIndex.fldPermittedLicenceeNames,
                        SeriesFieldIndex.fldPermittedLicenceeNamesDateTimeUpdatedUtc,
                    });

                    // Commit is the last step inside the using block, after every update has gone
                    // through the transaction.
                    transaction.Commit();
                }
            } 
        }

        /// <summary>
        /// Mutates the given Series objects in place and returns only those it changed. The rest
        /// keep their values and are left out of the result.
        /// </summary>
        public static List<Series> UpdatePermittedLicencees(IList<Series> seriess, PermittedSeriesLicenceees permittedSeriesLicencees)
        {
            if (seriess == null) throw new ArgumentNullException("seriess");
            if (permittedSeriesLicencees == null) throw new ArgumentNullException("permittedSeriesLicencees");

            // Update licences only if more recent
            var updatedSeriess = new List<Series>();
            foreach (var series in seriess)
            {
                // The first entry with a matching SeriesId is used; a series with no entry is
                // skipped.
                var permittedSeries = permittedSeriesLicencees.PermittedSeries.FirstOrDefault(ps => ps.SeriesId == series.SeriesId);
                // The >= means an equal timestamp still rewrites the names, so re-applying the
                // same snapshot updates every matched series again.
                if ((permittedSeries != null) && (permittedSeriesLicencees.DateTimeUpdatedUtc >= series.PermittedLicenceeNamesDateTimeUpdatedUtc))
                {
                    // Names are taken only for the matched entry's SeriesType, sorted and joined
                    // with '~'. For example, Zed and Alpha become "Alpha~Zed"; with no names the
                    // field becomes empty text.
                    var sortedLicencees = permittedSeriesLicencees.PermittedLicencees.Where(ln => ln.SeriesType == permittedSeries.SeriesType)
                        .OrderBy(ln => ln.Name).Select(ln => ln.Name);
                    series.PermittedLicenceeNames = string.Join("~", sortedLicencees);
                    // Storing the snapshot time means a later snapshot with an older timestamp
                    // fails the check above for this series.
                    series.PermittedLicenceeNamesDateTimeUpdatedUtc = permittedSeriesLicencees.DateTimeUpdatedUtc;

                    updatedSeriess.Add(series);
                }
            }

            return (updatedSeriess);
        }

    	/// <summary>
    	/// Clears dependent tables first and tblSeries last, returning only the last statement's
    	/// Execute result. Unlike the season delete, no rows are handed to merge helpers; every
    	/// table here is deleted from directly.
    	/// </summary>
    	public static int Delete(DBDatabase db, int seriesId)
    	{
			var sqlBuilder = db.CreateSqlBuilder();
			
			// The stats-history table is cleared only after the existence check.
			if(db.CheckTableExists("tblStatsHistSpecific"))
			{
				sqlBuilder.Length = 0;
				sqlBuilder.Append("DELETE");
				sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
				sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeries, seriesId);
				db.Execute(sqlBuilder.ToString());
			}
			
			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblHistCompetitionTable");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(HistCompetitionTableFieldIndex.fldSeries, seriesId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblMatch");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(MatchFieldIndex.fldSeries, seriesId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblRound");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(RoundFieldIndex.fldSeries, seriesId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblPool");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(PoolFieldIndex.fldSeries, seriesId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblSeasonSeries");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(SeasonSeriesFieldIndex.fldSeries, seriesId);
			db.Execute(sqlBuilder.ToString());

			sqlBuilder.Length = 0;
			sqlBuilder.Append("DELETE");
			sqlBuilder.Append("  FROM ").AppendName("tblSeries");
			sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(SeriesFieldIndex.fldSeries, seriesId);
    		return db.Execute(sqlBuilder.ToString());
    	}
    	
        /// <summary>
        /// No id is protected here, unlike the season check. The result depends only on the match
        /// check below.
        /// </summary>
        public static bool ValidDelete(DBDatabase db, int seriesId, string matchLiteralUL, string seriesLiteralUL, bool allowMatches, out string message)
        {
            var sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(MatchFieldIndex.fldSeries, seriesId);
            // new MatchFieldIndex[1] is an array holding one default-valued field index. With a
            // limit of 1, at most one match is fetched.
            if(MatchOrm.FindAll(db.Orm, new MatchFieldIndex[1], sqlBuilder.ToString(), null, 1).Count() > 0)
            {
				message = "At least one " + matchLiteralUL.ToLower() + " uses " + seriesLiteralUL.ToLower() + " " + seriesId.ToString() + ", so it cannot be deleted";
				// When matches exist the message is filled in, but the result is allowMatches,
				// leaving the decision to the caller.
				return (allowMatches);
            }

            message = string.Empty;
            return (true);
        }

        public static bool EntitiesAgree(CallTypeParams callTypeParams, Series series1, Series series2)
        {
            return (string.IsNullOrEmpty(GetCompareTextInternal(callTypeParams, series1, series2, true)));
        }

        public static string GetCompareText(CallTypeParams callTypeParams, Series series1, Series series2)
        {
			return (GetCompareTextInternal(callTypeParams, series1, series2, false));
        }

		private static string GetCompareTextInternal(CallTypeParams callTypeParams, Series series1, Series series2, bool returnAtFirstDifference)
		{
			// A null on either side yields empty text, which EntitiesAgree treats as agreement.
			if (series1 == null || series2 == null)
			{
				return ("");
			}

			var stringBuilder = new System.Text.StringBuilder();
			var delimeter = "";

			if(!string.Equals(series1.Name, series2.Name, StringComparison.InvariantCulture))
			{
				var returnString = "Name: '" + series1.Name + "' v '" + series2.Name + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(series1.DefaultMatchLength_Cricket != series2.DefaultMatchLength_Cricket)
			{
				var returnString = string.Format("Match Length: '{0}' v '{1}'", series1.DefaultMatchLength_Cricket, series2.DefaultMatchLength_Cricket);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(series1.DefaultBallTypeId_Cricket != series2.DefaultBallTypeId_Cricket)
			{
				var returnString = string.Format("Ball Type: '{0}' v '{1}'", series1.DefaultBallTypeId_Cricket, series2.DefaultBallTypeId_Cricket);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(series1.Gender != series2.Gender)
			{
				// Only 1 prints as Male and any other value prints as Female. The raw number is
				// shown as well so that such values can be told apart.
				var returnString = string.Format("Gender: '[{0}] {1}' v '[{2}] {3}'", series1.Gender, series1.Gender == 1 ? "Male" : "Female", series2.Gender, series2.Gender == 1 ? "Male" : "Female");
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(series1.Default != series2.Default)
			{
				var returnString = string.Format("Default: '{0}' v '{1}'", series1.Default, series2.Default);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			// Comparing the dd-MMM-yyyy text drops the time of day, so two times on the same date
			// agree.
			if(series1.DateStart.ToString("dd-MMM-yyyy") != series2.DateStart.ToString("dd-MMM-yyyy"))
			{
				var returnString = "Start date: '" + series1.DateStart.ToString("dd-MMM-yyyy") + "' v '" + series2.DateStart.ToString("dd-MMM-yyyy") + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if(series1.DateEnd.ToString("dd-MMM-yyyy") != series2.DateEnd.ToString("dd-MMM-yyyy"))
			{
				var returnString = "End date: '" + series1.DateEnd.ToString("dd-MMM-yyyy") + "' v '" + series2.DateEnd.ToString("dd-MMM-yyyy") + "'";
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			// Only link definitions scoped to Series take part.
			var linkDefs = callTypeParams.ExternalLinkDefs.Where(l => l.Scope.Contains(ExternalLinkScope.Series));
			foreach(var linkDef in linkDefs)
			{
                var ids1 = series1.GetExternalIdsByIndex(linkDef.Index);
                var ids2 = series2.GetExternalIdsByIndex(linkDef.Index);
				if(!ExternalIdsHelper.AreEqual(ids1, ids2))
				{
					var returnString = linkDef.Description + ": " + string.Join(", ", ids1) + " v " + string.Join(", ", ids2);
					if(returnAtFirstDifference) return (returnString);
					stringBuilder.Append(delimeter).Append(returnString);
					delimeter = ", ";
				}
			}

			// The power-play lists compare element by element in order, so the same values in a
			// different order count as a difference. These checks run after the external links, so
			// with returnAtFirstDifference a link mismatch is reported first.
			if (!series1.PowerPlayIds_Cricket.SequenceEqual(series2.PowerPlayIds_Cricket))
			{
                var returnString = "Power play Nos: " + string.Join(", ", series1.PowerPlayIds_Cricket) + " v " + string.Join(", ", series2.PowerPlayIds_Cricket);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if (!series1.PowerPlayStartOvers_Cricket.SequenceEqual(series2.PowerPlayStartOvers_Cricket))
			{
                var returnString = "Power play start overs: " + string.Join(", ", series1.PowerPlayStartOvers_Cricket) + " v " + string.Join(", ", series2.PowerPlayStartOvers_Cricket);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if (!series1.PowerPlayEndOvers_Cricket.SequenceEqual(series2.PowerPlayEndOvers_Cricket))
			{
                var returnString = "Power play end overs: " + string.Join(", ", series1.PowerPlayEndOvers_Cricket) + " v " + string.Join(", ", series2.PowerPlayEndOvers_Cricket);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			if (!series1.PowerPlayOutfieldMaxFielderCounts_Cricket.SequenceEqual(series2.PowerPlayOutfieldMaxFielderCounts_Cricket))
			{
                var returnString = "Power play outfielders: " + string.Join(", ", series1.PowerPlayOutfieldMaxFielderCounts_Cricket) + " v " + string.Join(", ", series2.PowerPlayOutfieldMaxFielderCounts_Cricket);
				if(returnAtFirstDifference) return (returnString);
				stringBuilder.Append(delimeter).Append(returnString);
				delimeter = ", ";
			}

			// Empty when nothing differs; otherwise every difference, separated by ', '.
			return (stringBuilder.ToString());
        }
	}
}
