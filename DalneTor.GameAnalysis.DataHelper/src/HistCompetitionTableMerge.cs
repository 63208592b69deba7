/*
 * Moves historical competition table statistics from one season, series, round or club id to
 * another. Each public entry point names one key field and hands off to a shared routine. That
 * routine loads the rows holding the old id and rewrites their key to the new id. It then either
 * adds their counters into a row that already has that key or queues them as new rows. Inserts and
 * updates are committed together, and afterwards the rows still carrying the old id are deleted.
 */
#region usage
using System;
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
#endregion

namespace DalneTor.GameAnalysis.DataHelper {

internal static class HistCompetitionTableMerge {

    public static void MergeSeasons(DBDatabase db, Int32 fromSeasonId, Int32 toSeasonId) {
        MergeInt32PrimaryKeyValue(db, HistCompetitionTableFieldIndex.fldSeason, fromSeasonId, toSeasonId, null);
    }

    public static void MergeSeries(DBDatabase db, Int32 fromSeriesId, Int32 toSeriesId) {
        MergeInt32PrimaryKeyValue(db, HistCompetitionTableFieldIndex.fldSeries, fromSeriesId, toSeriesId, null);
    }

    /// <summary>
    /// Rounds are only matched within one season, series and pool, so those three equalities become
    /// an extra condition applied to the lookups and to the delete alike.
    /// </summary>
    public static void MergeRounds(DBDatabase db, int seasonId, int seriesId, int poolId, Int32 fromRoundId, Int32 toRoundId) {
        SqlBuilder sb = db.CreateSqlBuilder();
        sb.AppendNameEqualsValue(HistCompetitionTableFieldIndex.fldSeason, seasonId);
        sb.AppendAnd();
        sb.AppendNameEqualsValue(HistCompetitionTableFieldIndex.fldSeries, seriesId);
        sb.AppendAnd();
        sb.AppendNameEqualsValue(HistCompetitionTableFieldIndex.fldPool, poolId);
        MergeInt32PrimaryKeyValue(db, HistCompetitionTableFieldIndex.fldRound, fromRoundId, toRoundId, sb.ToString());
    }

    public static void MergeClubs(DBDatabase db, Int32 fromClubId, Int32 toClubId) {
        MergeInt32PrimaryKeyValue(db, HistCompetitionTableFieldIndex.fldClub, fromClubId, toClubId, null);
    }

    private static void MergeInt32PrimaryKeyValue(DBDatabase db, HistCompetitionTableFieldIndex mergeFieldIndex, Int32 fromId, Int32 toId, String extraSqlCondition) {
        Int32 primaryKeyFieldCount = HistCompetitionTableMetadata.Invariant.PrimaryKey.FieldCount;
        // The merge field must be one of the key fields, which the loop below reads as record
        // indices 0 to FieldCount - 1; any other index is rejected before the database is touched.
        if ((Int32)mergeFieldIndex < 0 || (Int32)mergeFieldIndex >= primaryKeyFieldCount) {
            throw new ArgumentOutOfRangeException("mergeFieldIndex", String.Format("Invalid {0} = {1}", "mergeFieldIndex", mergeFieldIndex));
        }

        // With no table there is nothing to merge, so the call returns without error.
        if (!db.CheckTableExists("tblHistCompetitionTable")) {
            return;
        }

        SqlBuilder sb = db.CreateSqlBuilder(); sb.Length = 0;

        sb.AppendNameEqualsValue(mergeFieldIndex, fromId);
        if (!String.IsNullOrEmpty(extraSqlCondition)) {
            sb.AppendAnd().Append('(').Append(extraSqlCondition).Append(')');
        }
        HistCompetitionTable[] fromItems = HistCompetitionTableOrm.FindAll(db.Orm, null, sb.ToString(), null, -1);
        // When no rows carry the old id, the insert and update step is skipped, but the delete
        // below still runs.
        if (fromItems.Length != 0) {
            sb.Length = 0;
            sb.AppendNameEqualsValue(mergeFieldIndex, toId);
            if (!String.IsNullOrEmpty(extraSqlCondition)) {
                sb.AppendAnd().Append('(').Append(extraSqlCondition).Append(')');
            }
            HistCompetitionTable[] toItems = HistCompetitionTableOrm.FindAll(db.Orm, null, sb.ToString(), null, -1);

            List<HistCompetitionTable> itemsToInsert = new List<HistCompetitionTable>();
            List<HistCompetitionTable> itemsToUpdate = new List<HistCompetitionTable>();
            foreach (HistCompetitionTable fromRow in fromItems) {
                // Builds the target key: every key field is copied from the source row except the
                // merge field, which takes toId; e.g. merging season 5 into 7 turns key (5, 2, 1,
                // 3, 10) into (7, 2, 1, 3, 10).
                HistCompetitionTable toRow = new HistCompetitionTable();
                for (Int32 currFieldIndex = 0; currFieldIndex < primaryKeyFieldCount; currFieldIndex++) {
                    Int32 currValue = currFieldIndex == (Int32)mergeFieldIndex ? toId : fromRow.RecordData.GetInt32(currFieldIndex);
                    toRow.RecordData.SetInt32(currFieldIndex, currValue);
                }
                
                // A linear search over the rows already holding toId finds one with the same full
                // key, if any.
                HistCompetitionTable existsToRow = Array.Find(toItems, delegate(HistCompetitionTable candidate) {
                    return KeyValuesAreEqual(candidate, toRow);
                });
                // Using the loaded row keeps its existing counters, so AddValues sums into them
                // and the row is updated rather than duplicated.
                if (existsToRow != null) {
                    toRow = existsToRow;
                }
                AddValues(toRow, fromRow);
                if (existsToRow == null) {
                    itemsToInsert.Add(toRow);
                } else {
                    itemsToUpdate.Add(toRow);
                }
            }
            // All sums are computed before this point, so an overflow in AddValues throws before
            // anything is written.
            using (RecordDataDBTransaction transaction = RecordDataDB.PrepareTransaction(db)) {
                HistCompetitionTableOrm.InsertAll(transaction, itemsToInsert);
                HistCompetitionTableOrm.UpdateAll(transaction, itemsToUpdate);

                transaction.Commit();
            }
        }

        // Runs after the commit and outside the transaction, removing the source rows whether or
        // not any were found above.
        sb = db.CreateSqlBuilder();
        sb.Append("DELETE");
        sb.Append("  FROM ").AppendName("tblHistCompetitionTable");
        sb.Append(" WHERE ").AppendNameEqualsValue(mergeFieldIndex, fromId);
        if (!String.IsNullOrEmpty(extraSqlCondition)) {
            sb.AppendAnd().Append('(').Append(extraSqlCondition).Append(')');
        }
        db.Execute(sb.ToString());
    }

    /// <summary>
    /// Compares only the five key ids; the statistic counters are ignored.
    /// </summary>
    private static Boolean KeyValuesAreEqual(HistCompetitionTable item1, HistCompetitionTable item2) {
        return item1.SeasonId == item2.SeasonId &&
               item1.SeriesId == item2.SeriesId &&
               item1.PoolId == item2.PoolId &&
               item1.RoundId == item2.RoundId &&
               item1.ClubId == item2.ClubId;
    }

    /// <summary>
    /// Adds each counter of item2 into item1 in place, e.g. WinsHome 3 and 4 give 7; checked
    /// arithmetic throws OverflowException instead of wrapping.
    /// </summary>
    private static void AddValues(HistCompetitionTable item1, HistCompetitionTable item2) {
        item1.Byes = checked(item1.Byes + item2.Byes);
        item1.WinsHome = checked(item1.WinsHome + item2.WinsHome);
        item1.WinsAway = checked(item1.WinsAway + item2.WinsAway);
        item1.LossesHome = checked(item1.LossesHome + item2.LossesHome);
        item1.LossesAway = checked(item1.LossesAway + item2.LossesAway);
        item1.DrawsHome = checked(item1.DrawsHome + item2.DrawsHome);
        item1.DrawsAway = checked(item1.DrawsAway + item2.DrawsAway);
        item1.PointsScoredHome = checked(item1.PointsScoredHome + item2.PointsScoredHome);
        item1.PointsScoredAway = checked(item1.PointsScoredAway + item2.PointsScoredAway);
        item1.PointsConcededHome = checked(item1.PointsConcededHome + item2.PointsConcededHome);
        item1.PointsConcededAway = checked(item1.PointsConcededAway + item2.PointsConcededAway);
        item1.StandardPointsHome = checked(item1.StandardPointsHome + item2.StandardPointsHome);
        item1.StandardPointsAway = checked(item1.StandardPointsAway + item2.StandardPointsAway);
        item1.BonusPointsHome = checked(item1.BonusPointsHome + item2.BonusPointsHome);
        item1.BonusPointsAway = checked(item1.BonusPointsAway + item2.BonusPointsAway);
        item1.BonusPoints2Home = checked(item1.BonusPoints2Home + item2.BonusPoints2Home);
        item1.BonusPoints2Away = checked(item1.BonusPoints2Away + item2.BonusPoints2Away);
        item1.PenaltyPointsHome = checked(item1.PenaltyPointsHome + item2.PenaltyPointsHome);
        item1.PenaltyPointsAway = checked(item1.PenaltyPointsAway + item2.PenaltyPointsAway);
    }
}
}
