/*
 * Moves match records in tblMatch from one referenced id to another (a club, official, coach,
 * person, season, series, venue, round or code) so that two entries can become one. Nearly every
 * method hands column names of tblMatch, taken from MatchFieldIndex values or MatchMetadata lists,
 * to MergeUtilities together with the fromId/toId pair. MergeRounds is the exception: it writes
 * its own UPDATE statement and runs it. The methods share no state, and each can be called alone
 * in any order.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.DataHelper
{
    /// <summary>
    /// MatchMerge 管理賽事資料的合併
    /// </summary>
    internal static class MatchMerge
    {
        /// <summary>
        /// 將主隊或客隊合併為單一隊伍。
        /// </summary>
        public static void MergeClubs(
                DBDatabase db,
                int fromId, int toId)
        {
            // These two columns are expected to exist, so they are merged together without an
            // existence check.
            MergeUtilities.MergeNonKeyFields(db, "tblMatch",
                new string[] 
                {
                    MatchFieldIndex.fldTeamA.ToString(),
                    MatchFieldIndex.fldTeamB.ToString(),
                    },
                fromId, toId);

            // Unlike the two team columns above, these columns go through CheckFieldExists one at
            // a time. A column the tblMatch table lacks is skipped instead of being passed to
            // MergeNonKeyField.
            foreach (MatchFieldIndex field in new MatchFieldIndex[]
                {
                    MatchFieldIndex.fldTacticalAttackSide,
                    MatchFieldIndex.fldOppositeRaceCode,
                    MatchFieldIndex.fldSide0TopPenaltyFirst,
                    MatchFieldIndex.fldSide0BottomPenaltyFirst,
                    MatchFieldIndex.fldSide1TopPenaltyFirst,
                    MatchFieldIndex.fldSide1BottomPenaltyFirst,

                    MatchFieldIndex.fldSide0Info0,
                    MatchFieldIndex.fldSide0Info1,
                    MatchFieldIndex.fldSide0Info2,
                    MatchFieldIndex.fldSide1Info0,
                    MatchFieldIndex.fldSide1Info1,
                    MatchFieldIndex.fldSide1Info2,
                })
            {
                // Enum ToString yields the member name, which is used as the column name. For
                // example, fldTacticalAttackSide becomes "fldTacticalAttackSide".
                string fieldName = field.ToString();

                // 若有特定的欄位，檢查該欄位是否存在
                if (db.CheckFieldExists("tblMatch", fieldName))
                {
                    // Each existing column is merged in its own call, so a database that has only
                    // some of these columns still gets those columns merged.
                    MergeUtilities.MergeNonKeyField(db, "tblMatch",
                        fieldName, fromId, toId);
                }
            }
        }
        /// <summary>
        /// 將官員合併為單一官員
        /// </summary>
        public static void MergeOfficials(
            DBDatabase db,
            int fromId, int toId)
        {
            // The official columns come from MatchMetadata rather than a fixed list here, so
            // adding an official field there also widens this merge.
            MergeUtilities.MergeNonKeyFields(
                    db, "tblMatch",
                    MatchMetadata.GetAllOfficialFieldNames(),
                    fromId, toId);
        }

        /// <summary>
        /// 將教練合併為單一教練
        /// </summary>
        public static void MergeCoaches(
            DBDatabase db,
            int fromId, int toId)
        {
            // Only the two coach columns are merged, with no existence check, just as for the team
            // columns.
            MergeUtilities.MergeNonKeyFields(
                    db, "tblMatch",
                    new string[]
                        {
                            MatchFieldIndex.fldCoachA.ToString(),
                            MatchFieldIndex.fldCoachB.ToString(),
                        },
                    fromId, toId);
        }

        /// <summary>
        /// 將一個輪次合併為單一輪次
        /// </summary>
        public static void MergeRounds(
            DBDatabase db,
            int seasonId, int seriesId,
            int poolId, int fromRoundId, int toRoundId)
        {
            // A fresh builder is created, so no earlier text needs clearing before the UPDATE is
            // built.
            SqlBuilder sql = db.CreateSqlBuilder();


            // Rounds are matched within a season, series and pool, not by round id alone. For
            // example, with seasonId 3, seriesId 5, poolId 2, fromRoundId 7 and toRoundId 9, only
            // rows in season 3, series 5 and pool 2 whose round is 7 get round 9. Round 7 in any
            // other pool stays unchanged.
            sql.Append("UPDATE ").AppendName("tblMatch").Append(" SET")
                .Append(' ').AppendName(MatchFieldIndex.fldRound).Append('=')
                .AppendValue(toRoundId)
                .Append(" WHERE ").AppendNameEqualsValue(MatchFieldIndex.fldSeason, seasonId)
                .Append("   AND ").AppendNameEqualsValue(MatchFieldIndex.fldSeries, seriesId)
                .Append("   AND ").AppendNameEqualsValue(MatchFieldIndex.fldPool, poolId)
                .Append("   AND ").AppendNameEqualsValue(MatchFieldIndex.fldRound, fromRoundId);
            // The statement runs as one Execute call; this method opens no transaction of its own.
            db.Execute(sql.ToString());
        }

        /// <summary>
        /// 將 GAPerson 合併為另一個。
        /// </summary>
        public static void MergeGAPersons(
            DBDatabase db,
            int fromId, int toId)
        {
            // Every person column listed by MatchMetadata is merged in its own call, with no
            // column-existence check.
            foreach (MatchFieldIndex field in MatchMetadata.GetAllGAPersonFieldIndexes())
            {
                MergeUtilities.MergeNonKeyField(db, "tblMatch",
                    field.ToString(), fromId, toId);
            }
        }

        /// <summary>
        /// 將一個球季合併為另一球季
        /// </summary>
        public static void MergeSeasons(DBDatabase db,
            int fromId, int toId)
        {
            // Season, series and venue merges each touch only their single tblMatch column.
            MergeUtilities.MergeNonKeyField(db, "tblMatch",
                MatchFieldIndex.fldSeason.ToString(), fromId, toId);
        }

        /// <summary>
        /// 將一個聯賽合併為另一聯賽
        /// </summary>
        public static void MergeSeries(DBDatabase db,
            int fromId, int toId)
        {
            MergeUtilities.MergeNonKeyField(db, "tblMatch",
                MatchFieldIndex.fldSeries.ToString(), fromId, toId);
        }

        /// <summary>
        /// 將一個館場合併為另一館場
        /// </summary>
        public static void MergeVenues(DBDatabase db,
            int fromId, int toId)
        {
            MergeUtilities.MergeNonKeyField(db, "tblMatch",
                MatchFieldIndex.fldVenue.ToString(), fromId, toId);
        }

        /// <summary>
        /// codeTypeId picks, through GACodeHelper, the tblMatch columns that hold codes of that
        /// type. If that list is empty, no merge call is made.
        /// </summary>
        public static void MergeGACodes(
            DBDatabase db,
            GACodeTypeKnownId codeTypeId,
            int fromId, int toId)
        {
            foreach(MatchFieldIndex field in 
                GACodeHelper.GetMatchFieldIndexesByCodeType(codeTypeId))
            {
                // Each column gets the same fromId/toId pair, so a code id is replaced in every
                // column of its type.
                MergeUtilities.MergeNonKeyField(
                    db, "tblMatch", field.ToString(),
                    fromId, toId);
            }
        }
    }
}
