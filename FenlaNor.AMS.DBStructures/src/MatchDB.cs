/*
 * Restricts series and matches by combining a site-level series whitelist with query conditions
 * against match data. ParseSeriesIdWhiteList turns the comma-separated setting into ids, and
 * GetAccessibleSeriesIds intersects it with the requested series. GetMatchesSqlCondition assembles
 * an AND-joined WHERE fragment from whichever optional filters are set. GetMatchIdsWithAccess
 * queries match ids and series ids. Collections above 200 entries are filtered in memory instead
 * of through IN lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class MatchDB
    {
        #region ***AMS DB***

        /// <summary>
        /// Null or empty setting returns null, which callers treat as no restriction. "3,7,12"
        /// gives [3, 7, 12], and int.Parse tolerates surrounding spaces. An empty or non-numeric
        /// token, such as from a trailing comma, throws FormatException.
        /// </summary>
        public static int[] ParseSeriesIdWhiteList(SiteParametersContext store)
        {
            string stringToParse = store.SeriesIdWhitelist;
            if (String.IsNullOrEmpty(stringToParse))
            {
                return null;
            }
            return Array.ConvertAll(stringToParse.Split(','), token => int.Parse(token, CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///  intersects requestedIds with ParseSeriesIdWhiteList, if any. Never returns null.
        /// </summary>
        public static int[] GetAccessibleSeriesIds(SiteParametersContext store, int[] requestedSeriesIds)
        {
            var whitelisted = ParseSeriesIdWhiteList(store);
            if (whitelisted == null) // null whitelist means no restriction, so the answer is "everything requested"
                return requestedSeriesIds;
            if (requestedSeriesIds == null) // null requests means everything is requested
                return whitelisted;
            // The array is sized for the worst case and trimmed after the loop; requested [1, 2,
            // 3] with whitelist [2, 3, 9] gives [2, 3]. Order and duplicates from the request are
            // kept, and each lookup is a linear scan of the whitelist.
            int[] array = new int[requestedSeriesIds.Length];
            int newCount = 0;
            foreach (int seriesId in requestedSeriesIds)
            {
                if (Array.IndexOf(whitelisted, seriesId) >= 0)
                {
                    array[newCount] = seriesId;
                    newCount++;
                }
            }
            Array.Resize(ref array, newCount);
            return array;
        }

        #endregion
        #region ***GA DB***

        /// <summary>
        /// Each filter is added only when its argument is set: non-empty callType, non-null
        /// collections, ids above zero and not FP.UnknownId, and a date other than FP.UnknownDate.
        /// With nothing set, nothing is appended; seriesIds {4} with clubId 10 gives series IN (4)
        /// AND (teamA = 10 OR teamB = 10).
        /// </summary>
        public static string GetMatchesSqlCondition
           (IOrm ormGA, string callType, int clubId, int playerId, int officialId, int gaPersonId, ICollection<int> seriesIds,
                                ICollection<int> restrictMatchIds, DateTime fromDate, bool isCricket)
        {
            SqlBuilder builder = ormGA.CreateSqlBuilder();
            // Starts empty so the first clause has no leading AND; each clause then sets it to "
            // AND " for the next.
            String conjunction = "";

            if (!String.IsNullOrEmpty(callType))
            {
                builder.Append(conjunction).AppendNameEqualsValue(MatchFieldIndex.fldCallType, callType);
                conjunction = " AND ";
            }
            if (seriesIds != null)// null means no restriction
            {
                builder.Append(conjunction).AppendNameIn(MatchFieldIndex.fldSeries, seriesIds);
                conjunction = " AND ";
            }
            if (restrictMatchIds != null)// null means no restriction
            {
                builder.Append(conjunction).AppendNameIn(MatchFieldIndex.fldMatch, restrictMatchIds);
                conjunction = " AND ";
            }
            // Parenthesised so the OR between the two team columns does not bind with the
            // surrounding AND clauses.
            if (clubId > 0 && clubId != FP.UnknownId)
            {
                builder.Append(conjunction).Append('(');
                builder.AppendNameEqualsValue(MatchFieldIndex.fldTeamA, clubId);
                builder.Append(" OR ");
                builder.AppendNameEqualsValue(MatchFieldIndex.fldTeamB, clubId);
                builder.Append(')');
                conjunction = " AND ";
            }
            // A subquery on tblMatchPlayer keeps only matches where the player appears, without
            // joining rows into the result.
            if (playerId > 0 && playerId != FP.UnknownId)
            {
                builder.Append(conjunction).AppendName(MatchFieldIndex.fldMatch)
                       .Append(" IN ");
                builder.Append('(');
                builder.Append(" SELECT ").AppendName(MatchPlayerFieldIndex.fldMatch);
                builder.Append("   FROM ").AppendName("tblMatchPlayer");
                builder.Append("  WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, playerId);
                builder.Append(')');
                conjunction = " AND ";
            }
            if (fromDate != FP.UnknownDate)
            {
                MatchFieldIndex dateFieldIndex;
                // Cricket matches are filtered on the start date column, other sports on the exact
                // match date.
                if (isCricket)
                {
                    dateFieldIndex = MatchFieldIndex.fldDateStart;
                }
                else
                {
                    dateFieldIndex = MatchFieldIndex.fldMatchDate;
                }
                builder.Append(conjunction).AppendName(dateFieldIndex)
                    .Append(">=").AppendValue(fromDate);
                conjunction = " AND ";
            }
            // Official and GA-person matches share one parenthesised OR group, so a match
            // qualifies if either id appears in any of the relevant columns.
            bool officiaIdIsValid = officialId > 0 && officialId != FP.UnknownId;
            bool gaPersonIsValid = gaPersonId > 0 && gaPersonId != FP.UnknownId;
            if (officiaIdIsValid || gaPersonIsValid)
            {
                builder.Append(conjunction).Append('(');
                // Uses its own separator, distinct from conjunction, because terms inside the
                // group are joined with OR rather than AND.
                string part = string.Empty;
                if (officiaIdIsValid)
                {
                    foreach (MatchFieldIndex matchFieldIndex in MatchMetadata.GetAllOfficialFieldIndexes())
                    {
                        builder.Append(part).AppendNameEqualsValue(matchFieldIndex, officialId);
                        part = " OR ";
                    }
                }
                if (gaPersonIsValid)
                {
                    foreach (MatchFieldIndex matchFieldIndex in MatchMetadata.GetAllGAPersonFieldIndexes())
                    {
                        builder.Append(part).AppendNameEqualsValue(matchFieldIndex, gaPersonId);
                        part = " OR ";
                    }
                }
                builder.Append(')');
            }
            return builder.ToString();
        }

        /// <summary>
        ///  seriesIds and matchIds may be null, meaning no restriction
        /// </summary>
        public static int[] GetMatchIdsWithAccess(IOrm ormGA, ICollection<int> seriesIds, ICollection<int> matchIds, DateTime fromMatchDate)
        {
            // Both id collections are optional; each is either pushed into the SQL as an IN clause
            // or kept as a set for filtering after the query.
            SqlBuilder builder = ormGA.CreateSqlBuilder();
            string conjunction = string.Empty;
            ISet<int> seriesIdsSet = null;
            if (seriesIds != null)
            {
                // Up to 200 series ids go into the SQL IN clause; larger collections skip the
                // clause and are checked in memory instead.
                if (seriesIds.Count <= 200)
                {
                    builder.Append(conjunction).AppendNameIn(MatchFieldIndex.fldSeries, seriesIds);
                    conjunction = " AND ";
                }
                else
                {
                    // An existing ISet is reused as is; any other collection is copied into a
                    // HashSet for fast Contains checks.
                    seriesIdsSet = seriesIds as ISet<int> ?? new HashSet<int>(seriesIds);
                }
            }
            if (fromMatchDate != FP.UnknownDate)
            {
                builder.Append(conjunction).AppendNameOpValue(MatchFieldIndex.fldMatchDate, ">=", fromMatchDate);
                conjunction = " AND ";
            }
            ISet<int> matchIdsSet = null;
            if (matchIds != null)
            {
                if (matchIds.Count <= 200)
                {
                    builder.Append(conjunction).AppendNameIn(MatchFieldIndex.fldMatch, matchIds);
                    conjunction = " AND ";
                }
                else
                {
                    matchIdsSet = matchIds as ISet<int> ?? new HashSet<int>(matchIds);
                }
            }
            MatchFieldIndex[] fieldIndexes;
            // The series column is fetched only when series are filtered in memory, because the
            // loop below needs match.SeriesId only then.
            if (seriesIdsSet == null)
            {
                fieldIndexes = new MatchFieldIndex[] { MatchFieldIndex.fldMatch };
            }
            else
            {
                fieldIndexes = new MatchFieldIndex[] { MatchFieldIndex.fldMatch, MatchFieldIndex.fldSeries };
            }
            DalneTor.GameAnalysis.Metadata.Match[] matches = DalneTor.GameAnalysis.Metadata.MatchOrm.FindAll(ormGA, fieldIndexes, builder.ToString(), null, -1);
            HashSet<int> result = new HashSet<int>();
            foreach (DalneTor.GameAnalysis.Metadata.Match match in matches)
            {
                // A null set means that filter was already applied in SQL or never requested, so
                // the match passes that check.
                if (seriesIdsSet == null || seriesIdsSet.Contains(match.SeriesId))
                {
                    int matchId = match.MatchId;
                    if (matchIdsSet == null || matchIdsSet.Contains(matchId))
                    {
                        result.Add(matchId);
                    }
                }
            }
            // Collecting into a HashSet drops duplicate match ids, and the array order is not
            // defined.
            return result.ToArray();
        }

        #endregion
    }
}
