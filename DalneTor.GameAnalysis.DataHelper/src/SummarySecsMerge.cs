/*
 * Moves time totals in tblSummarySecs from one club to another, then rewrites the club where it
 * appears as opposition. Some source rows share their six-part key (match, club, period, summary
 * type, zone, five-minute slot) with a row the target club already has; their millisecond totals
 * are added into that row. The others are cloned under the target club. If no key collides, the
 * club column is simply rewritten. Otherwise the inserts, the updates and the delete of the source
 * rows share one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    internal static class SummarySecsMerge
    {
        public static void MergeClubs(DBDatabase db, int fromClubId, int toClubId)
        {
            var sqlConditionBuilder = db.CreateSqlBuilder();
            sqlConditionBuilder.AppendNameEqualsValue(SummarySecsFieldIndex.fldClub, fromClubId);
            var oldmmss = SummarySecsOrm.FindAll(db.Orm, null, sqlConditionBuilder.ToString(), null, -1);
            if (oldmmss.Length != 0)
            {
                var sqlCondition2Builder = db.CreateSqlBuilder();
                sqlCondition2Builder.AppendNameEqualsValue(SummarySecsFieldIndex.fldClub, toClubId);
                var mmss2 = SummarySecsOrm.FindAll(db.Orm, null, sqlCondition2Builder.ToString(), null, -1);
                // ToDictionary throws on a duplicate key, so the target club's rows must be unique
                // on these six values. Lookups below put toClubId in the club part.
                var dict2 = mmss2.ToDictionary(ni => Tuple.Create(ni.MatchId, ni.ClubId, ni.PeriodId, ni.SummaryType, ni.ZoneId, ni.FiveMins));
                var insert = new List<SummarySecs>();
                var update = new List<SummarySecs>();
                foreach (var oldmms in oldmmss)
                {
                    SummarySecsOrm.GetKey(oldmms, out var matchId, out fromClubId, out var periodId, out var summaryType,
                        out var zoneId, out var fiveMins);
                    // Example: a fromClubId row with Millisecs 3000 and a toClubId row with the
                    // same other key parts and Millisecs 2000 give 5000 on the target row.
                    if (dict2.TryGetValue(Tuple.Create(matchId, toClubId, periodId, summaryType, zoneId, fiveMins), out var mmsNew))
                    {
                        // Existing club
                        mmsNew.Millisecs = checked(mmsNew.Millisecs + oldmms.Millisecs);
                        mmsNew.OppositionMillisecs = checked(mmsNew.OppositionMillisecs + oldmms.OppositionMillisecs);
                        update.Add(mmsNew);
                    }
                    else
                    {
                        // New club
                        mmsNew = oldmms.Clone();
                        mmsNew.ClubId = toClubId;
                        insert.Add(mmsNew);
                    }
                }
                // With no collisions, every source row can keep its values and only change club,
                // so one column update is enough and the insert list goes unused.
                if (update.Count == 0)
                {
                    MergeUtilities.MergeNonKeyField(db, "tblSummarySecs", SummarySecsFieldIndex.fldClub.ToString(), fromClubId, toClubId);
                }
                else
                {
                    using (var tr = RecordDataDB.PrepareTransaction(db))
                    {
                        SummarySecsOrm.InsertAll(tr, insert);
                        SummarySecsOrm.UpdateAll(tr, update);
                        var sqlBuilderDelete = db.CreateSqlBuilder();
                        sqlBuilderDelete.Append("DELETE");
                        sqlBuilderDelete.Append("  FROM ").AppendName("tblSummarySecs");
                        sqlBuilderDelete.Append(" WHERE ").AppendNameEqualsValue(SummarySecsFieldIndex.fldClub, fromClubId);
                        tr.Execute(sqlBuilderDelete.ToString());

                        tr.Commit();
                    }
                }
            }

            // Runs whether or not any club rows were found, pointing opposition references at
            // toClubId.
            MergeUtilities.MergeNonKeyField(db, "tblSummarySecs", SummarySecsFieldIndex.fldOpposition.ToString(), fromClubId, toClubId);
        }
    }
}
