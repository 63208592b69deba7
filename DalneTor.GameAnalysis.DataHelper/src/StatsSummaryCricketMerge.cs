/*
 * Reassigns one player's cricket summary rows to another player, match by match, and delegates
 * club merging to a shared non-key field merge. For each match id it loads all that match's rows,
 * and any row whose player, opponent or partner field equals the source id is deleted and rebuilt
 * with the target id in those fields. If another row of the same match already has the rebuilt id
 * combination, the deleted row's counters are added into that row instead of re-inserting it. Each
 * match gets its own transaction.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;
using System.Linq;

namespace DalneTor.GameAnalysis.DataHelper
{
    internal static class StatsSummaryCricketMerge
    {

        public static void MergePlayers(DBDatabase db, int playerIdFrom, int playerIdTo, int[] matchIds)
        {
            // A null or empty array, or a first id that is not positive, throws before any
            // database work.
            if ((matchIds == null) || (matchIds.Length == 0) || (matchIds[0] <= 0))
                throw new ArgumentException("Invalid matchIds", "matchIds");

            var sqlBuilder = db.CreateSqlBuilder();

            int numKeys = StatsSummaryCricketMetadata.Invariant.PrimaryKey.FieldCount;
            // The three id fields compared against playerIdFrom; the arrays below are reused for
            // every row, one slot per field.
            StatsSummaryCricketFieldIndex[] playerIdPlayerIds = new[] { StatsSummaryCricketFieldIndex.fldPlayer, StatsSummaryCricketFieldIndex.fldOpponent, StatsSummaryCricketFieldIndex.fldPartner };
            int[] playerIds = new int[playerIdPlayerIds.Length];
            int[] playerIdsTo = new int[playerIdPlayerIds.Length];

            for (int i = 0; i < matchIds.Length; ++i)
            {
                // Clearing the builder keeps the previous match's filter out of this query.
                sqlBuilder.Length = 0;
                sqlBuilder.AppendNameEqualsValue(StatsSummaryCricketFieldIndex.fldMatch, matchIds[i]);

                StatsSummaryCricket[] objs = StatsSummaryCricketOrm.FindAll(db.Orm, null, sqlBuilder.ToString(), null, -1);
                using (var trx = RecordDataDB.PrepareTransaction(db))
                {
                    foreach (var obj in objs)
                    {
                        bool needsUpdate = false;
                        // Example with from 5 and to 7: a row with player 5, opponent 9, partner 5
                        // gives playerIdsTo {7, 9, 7} and needsUpdate true.
                        for (int j = 0; j < playerIdPlayerIds.Length; ++j)
                        {
                            playerIds[j] = obj.RecordData.GetInt32((int) playerIdPlayerIds[j]);
                            if (playerIds[j] == playerIdFrom)
                            {
                                playerIdsTo[j] = playerIdTo;
                                needsUpdate = true;
                            }
                            else
                            {
                                playerIdsTo[j] = playerIds[j];
                            }
                        }

                        if (needsUpdate)
                        {
                            StatsSummaryCricketOrm.Delete(obj, trx, false);
                            // The search runs over the rows loaded at the start, and obj itself
                            // still holds the old ids, so it cannot match itself.
                            var existingMatchRow = objs.FirstOrDefault(x =>
                            {
                                for (int k = 0; k < playerIdPlayerIds.Length; ++k)
                                {
                                    if (x.RecordData.GetInt32((int) playerIdPlayerIds[k]) != playerIdsTo[k])
                                        return false;
                                }

                                return true;
                            });
                            if (existingMatchRow == null)
                            {
                                for (int k = 0; k < playerIdPlayerIds.Length; ++k)
                                    obj.RecordData.SetInt32((int) playerIdPlayerIds[k], playerIdsTo[k]);
                                StatsSummaryCricketOrm.AddNew(obj, trx);
                            }
                            else
                            {
                                // Fields from the first non-key index up to 59 are summed; key
                                // fields keep the existing row's values.
                                for (int j = numKeys; j < 59; ++j)
                                {
                                    int fromValue = existingMatchRow.RecordData.GetInt32(j);
                                    int addToValue = obj.RecordData.GetInt32(j);
                                    // A checked sum throws OverflowException on Int32 overflow, so
                                    // Commit for this match is never reached.
                                    existingMatchRow.RecordData.SetInt32(j, checked(fromValue + addToValue));
                                }
                                StatsSummaryCricketOrm.Update(existingMatchRow, trx);
                            }
                        }
                    }

                    trx.Commit();
                }
            }
        }

        public static void MergeClubs(DBDatabase db, int fromId, int toId)
        {
            MergeUtilities.MergeNonKeyField(db, "tblStatsSummaryCricket", StatsSummaryCricketFieldIndex.fldClub.ToString(), fromId, toId);
        }
    }
}
