/*
 * Reassigns rows of tblStatsHistSpecific from one season, series, club or player to another, and
 * rewrites the round, official and venue columns. The season, series, club and player merges share
 * one pattern. Each returns quietly if the table is missing and reads every source row through the
 * ORM. Inside one transaction it builds a copy keyed on the target value, loads any row already at
 * that key, folds the source counts into it, and updates or inserts it. After the commit the
 * source rows are removed with a separate DELETE. Rounds, officials and venues are changed by
 * single UPDATE statements with no summing.
 */
using System;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    internal static class StatsHistSpecificMerge
    {
        /// <summary>
        /// Moves every row of season seasonFromId to seasonToId, keeping its series, match, club
        /// and player. Example: a season 2 row with Appearances 3 meets a season 5 row with the
        /// same other keys and Appearances 4, so the season 5 row is updated to 7 and the season 2
        /// row is deleted. With no season 5 row, a new one is inserted holding 3.
        /// </summary>
        public static void MergeSeasons(Func<IStatsHistSpecific> statsHistFactory, DBDatabase db, int seasonFromId,
            int seasonToId)
        {
            // The table check comes before the factory check, so a database without the table
            // returns quietly even when the factory is null.
            if (db.CheckTableExists("tblStatsHistSpecific") == false)
                return;

            if (statsHistFactory == null)
                throw new ArgumentNullException("statsHistFactory");

            // The factory is called once here to get the metadata that ReadAll needs, and to
            // reject a null result before any data is touched.
            var genericStatsHist = statsHistFactory();
            if (genericStatsHist == null)
                throw new InvalidOperationException("StatsHistFactory returned null instance");

            var invariantMetadata = genericStatsHist.InvariantMetadata;

            var selectSqlBuilder = db.CreateSqlBuilder();
            selectSqlBuilder.AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeason, seasonFromId);

            var statsHistReadFromDb = db.Orm.ReadAll(invariantMetadata, null, selectSqlBuilder.ToString(), null, -1, false);
            if (statsHistReadFromDb.Length != 0)
            {
                // All inserts and updates share one transaction. If anything throws, including an
                // overflow in the checked sums, Commit is not reached and the DELETE below never
                // runs, so the source rows stay.
                using (var tr = RecordDataDB.PrepareTransaction(db))
                {
                    foreach (var rd in statsHistReadFromDb)
                    {
                        var oldStatsHist = statsHistFactory();
                        oldStatsHist.RecordData.CopyValuesFrom(rd);

                        var newStatsHist = statsHistFactory();
                        // Only the season part of the key changes; the other four parts are copied
                        // from the source row.
                        StatsHistSpecificOrm.SetKey(newStatsHist, seasonToId, oldStatsHist.SeriesId, oldStatsHist.MatchId,
                            oldStatsHist.ClubId, oldStatsHist.PlayerId);

                        // The result tells whether a row already exists at the target key, which
                        // later chooses Update over AddNew; the source counts are then added onto
                        // the target record.
                        var existInDb = StatsHistSpecificOrm.Select(newStatsHist, tr, false);
                        // checked makes an int overflow throw OverflowException instead of
                        // wrapping.
                        newStatsHist.Appearances = checked(newStatsHist.Appearances + oldStatsHist.Appearances);
                        newStatsHist.Interchanges = checked(newStatsHist.Interchanges + oldStatsHist.Interchanges);
                        // AddValuesFrom folds in the remaining values of the source row after the
                        // two counts set above.
                        newStatsHist.AddValuesFrom(oldStatsHist);

                        // Save back the amalgamated results to the database
                        if (existInDb)
                            StatsHistSpecificOrm.Update(newStatsHist, tr);
                        else
                            StatsHistSpecificOrm.AddNew(newStatsHist, tr);
                    }

                    tr.Commit();
                }
            }

            // The delete runs after the commit as its own statement outside the transaction. It
            // also runs when no rows were read, in which case it matches nothing.
            var sqlBuilder = db.CreateSqlBuilder();
            sqlBuilder.Append("DELETE");
            sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
            sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeason, seasonFromId);
            db.Execute(sqlBuilder.ToString());
        }

        /// <summary>
        /// Same steps as MergeSeasons with the series as the changed key part. Rows of seriesFromId
        /// move to seriesToId, keeping season, match, club and player, and counts are summed into
        /// any row already at the target key.
        /// </summary>
        public static void MergeSeries(Func<IStatsHistSpecific> statsHistFactory, DBDatabase db, int seriesFromId,
            int seriesToId)
        {
            if (db.CheckTableExists("tblStatsHistSpecific") == false)
                return;

            if (statsHistFactory == null)
                throw new ArgumentNullException("statsHistFactory");

            var genericStatsHist = statsHistFactory();
            if (genericStatsHist == null)
                throw new InvalidOperationException("StatsHistFactory returned null instance");

            var invariantMetadata = genericStatsHist.InvariantMetadata;

            var selectSqlBuilder = db.CreateSqlBuilder();
            selectSqlBuilder.AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeries, seriesFromId);

            var statsHistReadFromDb = db.Orm.ReadAll(invariantMetadata, null, selectSqlBuilder.ToString(), null, -1, false);
            if (statsHistReadFromDb.Length != 0)
            {
                using (var tr = RecordDataDB.PrepareTransaction(db))
                {
                    foreach (var rd in statsHistReadFromDb)
                    {
                        var oldStatsHist = statsHistFactory();
                        oldStatsHist.RecordData.CopyValuesFrom(rd);

                        var newStatsHist = statsHistFactory();
                        // Here the series is the only key part replaced.
                        StatsHistSpecificOrm.SetKey(newStatsHist, oldStatsHist.SeasonId, seriesToId, oldStatsHist.MatchId,
                            oldStatsHist.ClubId, oldStatsHist.PlayerId);

                        var existInDb = StatsHistSpecificOrm.Select(newStatsHist, tr, false);
                        newStatsHist.Appearances = checked(newStatsHist.Appearances + oldStatsHist.Appearances);
                        newStatsHist.Interchanges = checked(newStatsHist.Interchanges + oldStatsHist.Interchanges);
                        newStatsHist.AddValuesFrom(oldStatsHist);

                        // Save back the amalgamated results to the database
                        if (existInDb)
                            StatsHistSpecificOrm.Update(newStatsHist, tr);
                        else
                            StatsHistSpecificOrm.AddNew(newStatsHist, tr);
                    }

                    tr.Commit();
                }
            }

            var sqlBuilder = db.CreateSqlBuilder();
            sqlBuilder.Append("DELETE");
            sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
            sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeries, seriesFromId);
            db.Execute(sqlBuilder.ToString());
        }

        /// <summary>
        /// Rewrites fldRound from roundFromId to roundToId for rows in the given season and series,
        /// in one UPDATE with no reading, summing or transaction.
        /// </summary>
        public static void MergeRounds(DBDatabase db, int seasonId, int seriesId, int poolId, int roundFromId,
            int roundToId)
        {
            if (db.CheckTableExists("tblStatsHistSpecific") == false)
                return;

            var sqlBuilder = db.CreateSqlBuilder();
            // Example: seasonId 3, seriesId 8, roundFromId 2 and roundToId 5 give UPDATE
            // tblStatsHistSpecific SET fldRound=5 WHERE fldSeason=3 AND fldSeries=8 AND
            // fldRound=2, with names and values formatted by the builder.
            sqlBuilder.Append("UPDATE ").AppendName("tblStatsHistSpecific").Append(" SET");
            sqlBuilder.Append(' ').AppendName("fldRound").Append('=').AppendValue(roundToId);
            sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeason, seasonId);
            sqlBuilder.Append("   AND ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldSeries, seriesId);
            sqlBuilder.Append("   AND ").AppendNameEqualsValue("fldRound", roundFromId);

            db.Execute(sqlBuilder.ToString());
        }

        /// <summary>
        /// Same steps as MergeSeasons with the club replaced. Rows of fromClubId move to toClubId,
        /// keeping season, series, match and player, and counts are summed into any existing target
        /// row.
        /// </summary>
        public static void MergeClubs(Func<IStatsHistSpecific> statsHistFactory, DBDatabase db, int fromClubId,
            int toClubId)
        {
            if (db.CheckTableExists("tblStatsHistSpecific") == false)
                return;

            if (statsHistFactory == null)
                throw new ArgumentNullException("statsHistFactory");

            var genericStatsHist = statsHistFactory();
            if (genericStatsHist == null)
                throw new InvalidOperationException("StatsHistFactory returned null instance");

            var invariantMetadata = genericStatsHist.InvariantMetadata;

            var selectSqlBuilder = db.CreateSqlBuilder();
            selectSqlBuilder.AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldClub, fromClubId);

            var statsHistReadFromDb = db.Orm.ReadAll(invariantMetadata, null, selectSqlBuilder.ToString(), null, -1, false);
            if (statsHistReadFromDb.Length != 0)
            {
                using (var tr = RecordDataDB.PrepareTransaction(db))
                {
                    foreach (var rd in statsHistReadFromDb)
                    {
                        var oldStatsHist = statsHistFactory();
                        oldStatsHist.RecordData.CopyValuesFrom(rd);

                        var newStatsHist = statsHistFactory();
                        // Only the club part of the key is swapped.
                        StatsHistSpecificOrm.SetKey(newStatsHist, oldStatsHist.SeasonId, oldStatsHist.SeriesId,
                            oldStatsHist.MatchId, toClubId, oldStatsHist.PlayerId);

                        var existInDb = StatsHistSpecificOrm.Select(newStatsHist, tr, false);
                        newStatsHist.Appearances = checked(newStatsHist.Appearances + oldStatsHist.Appearances);
                        newStatsHist.Interchanges = checked(newStatsHist.Interchanges + oldStatsHist.Interchanges);
                        newStatsHist.AddValuesFrom(oldStatsHist);

                        // Save back the amalgamated results to the database
                        if (existInDb)
                            StatsHistSpecificOrm.Update(newStatsHist, tr);
                        else
                            StatsHistSpecificOrm.AddNew(newStatsHist, tr);
                    }

                    tr.Commit();
                }
            }

            var sqlBuilder = db.CreateSqlBuilder();
            sqlBuilder.Append("DELETE");
            sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
            sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldClub, fromClubId);
            db.Execute(sqlBuilder.ToString());
        }

        /// <summary>
        /// Moves rows of fromPlayerId to toPlayerId, either for all matches or only for the listed
        /// matchIds. Unlike the other merges, when the target player already has a row for the same
        /// match (MatchId above zero), the two counts take the larger value rather than the sum.
        /// </summary>
        public static void MergePlayers(Func<IStatsHistSpecific> statsHistFactory, DBDatabase db, int fromPlayerId,
            int toPlayerId, int[] matchIds)
        {
            if (db.CheckTableExists("tblStatsHistSpecific") == false)
                return;

            if (statsHistFactory == null)
                throw new ArgumentNullException("statsHistFactory");

            var genericStatsHist = statsHistFactory();
            if (genericStatsHist == null)
                throw new InvalidOperationException("StatsHistFactory returned null instance");

            var invariantMetadata = genericStatsHist.InvariantMetadata;

            // A null or empty array, or a first element of -1, means every match; any other array
            // limits both the read and the delete to those match ids. Example: {-1, 7} still means
            // all matches, because only the first element is checked.
            var allMatches = matchIds == null || matchIds.Length == 0 || matchIds[0] == -1;

            var selectSqlBuilder = db.CreateSqlBuilder();
            selectSqlBuilder.AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldPlayer, fromPlayerId);
            if (!allMatches)
                selectSqlBuilder.Append(" AND ").AppendNameIn(StatsHistSpecificFieldIndex.fldMatch, matchIds);

            var statsHistReadFromDb = db.Orm.ReadAll(invariantMetadata, null, selectSqlBuilder.ToString(), null, -1, false);
            if (statsHistReadFromDb.Length != 0)
            {
                using (var tr = RecordDataDB.PrepareTransaction(db))
                {
                    foreach (var rd in statsHistReadFromDb)
                    {
                        var oldStatsHist = statsHistFactory();
                        oldStatsHist.RecordData.CopyValuesFrom(rd);

                        var newStatsHist = statsHistFactory();
                        StatsHistSpecificOrm.SetKey(newStatsHist, oldStatsHist.SeasonId, oldStatsHist.SeriesId,
                            oldStatsHist.MatchId, oldStatsHist.ClubId, toPlayerId);

                        var existInDb = StatsHistSpecificOrm.Select(newStatsHist, tr, false);
                        // Example: both players have Appearances 1 for match 42 with the same
                        // club, so the merged row keeps 1 instead of 2. Rows with MatchId zero or
                        // below, or with no existing target row, fall to the summing branch.
                        if (existInDb && newStatsHist.MatchId > 0)
                        {
                            // Extraordinary circumstances!!!
                            // Ideally move could occur within a single team within a single match, in which case we
                            // want max of the two, rather than the sum that we normally might calculate for a merge
                            newStatsHist.Appearances = Math.Max(newStatsHist.Appearances, oldStatsHist.Appearances);
                            newStatsHist.Interchanges = Math.Max(newStatsHist.Interchanges, oldStatsHist.Interchanges);
                        }
                        else
                        {
                            newStatsHist.Appearances = checked(newStatsHist.Appearances + oldStatsHist.Appearances);
                            newStatsHist.Interchanges = checked(newStatsHist.Interchanges + oldStatsHist.Interchanges);
                        }

                        // AddValuesFrom is called the same way in both branches, whichever way the
                        // two counts were combined.
                        newStatsHist.AddValuesFrom(oldStatsHist);

                        // Save back the amalgamated results to the database
                        if (existInDb)
                            StatsHistSpecificOrm.Update(newStatsHist, tr);
                        else
                            StatsHistSpecificOrm.AddNew(newStatsHist, tr);
                    }

                    tr.Commit();
                }
            }

            // The delete repeats the player and match conditions of the read, so it targets the
            // same rows that were moved.
            var sqlBuilder = db.CreateSqlBuilder();
            sqlBuilder.Append("DELETE");
            sqlBuilder.Append("  FROM ").AppendName("tblStatsHistSpecific");
            sqlBuilder.Append(" WHERE ").AppendNameEqualsValue(StatsHistSpecificFieldIndex.fldPlayer, fromPlayerId);
            if (!allMatches)
                sqlBuilder.Append(" AND ").AppendNameIn(StatsHistSpecificFieldIndex.fldMatch, matchIds);

            db.Execute(sqlBuilder.ToString());
        }

        /// <summary>
        /// Replaces fromId with toId in the fldOfficial1 column through MergeNonKeyField; no other
        /// official column is changed here.
        /// </summary>
        public static void MergeOfficials(DBDatabase db, int fromId, int toId)
        {
            MergeUtilities.MergeNonKeyField(db, "tblStatsHistSpecific", "fldOfficial1", fromId,
                toId);
        }

        /// <summary>
        /// Replaces fromId with toId in the fldVenue column through the same MergeNonKeyField
        /// helper.
        /// </summary>
        public static void MergeVenues(DBDatabase db, int fromId, int toId)
        {
            MergeUtilities.MergeNonKeyField(db, "tblStatsHistSpecific", "fldVenue", fromId, toId);
        }
    }
}
