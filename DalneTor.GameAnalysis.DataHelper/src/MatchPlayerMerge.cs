/*
 * Reassigns match-player rows from one club or player to another. Each merge reads the source rows
 * and the target rows. It then deletes, in a transaction, every source row whose match and other
 * key already exist under the target. Finally one UPDATE rewrites the remaining source rows to the
 * target id. The delete comes first because otherwise the update would leave two rows with the
 * same match, club and player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Data;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    internal static class MatchPlayerMerge
    {
        /// <summary>
        /// A source row collides when the target club already has a row with the same match and
        /// player; the source copy is deleted and the target copy kept.
        /// </summary>
        public static void MergeClubs(DBDatabase db, int fromClubId, int toClubId)
        {
            SqlBuilder sb = db.CreateSqlBuilder();

            sb.Length = 0;
            sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, fromClubId);
            MatchPlayer[] frclub = MatchPlayerOrm.FindAll(db.Orm,
                new[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer }, sb.ToString(), null, -1);
            if (frclub.Length > 0)
            {
                sb.Length = 0;
                sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, toClubId);
                MatchPlayer[] toClub = MatchPlayerOrm.FindAll(db.Orm,
                    new[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer }, sb.ToString(), null, -1);

                var delMachPlayer = new List<MatchPlayer>();
                foreach (MatchPlayer oldMatchPlayer in frclub)
                {
                    // This is a linear search for each source row, so the cost grows with source
                    // count times target count. Example: with source rows (match 5, player 9) and
                    // (match 6, player 9) and a target row (5, 9), only the first source row is
                    // deleted.
                    if (Array.Find(toClub,
                        mp => mp.MatchId == oldMatchPlayer.MatchId && mp.PlayerId == oldMatchPlayer.PlayerId) != null)
                    {
                        delMachPlayer.Add(oldMatchPlayer);
                    }
                }

                if (delMachPlayer.Count > 0)
                {
                    // The deletes are committed here, before the UPDATE below is issued separately
                    // through db.Execute.
                    using (RecordDataDBTransaction trans = RecordDataDB.PrepareTransaction(db))
                    {
                        MatchPlayerOrm.DeleteAll(trans, delMachPlayer);
                        trans.Commit();
                    }
                }
            }

            sb.Length = 0;
            // This runs even when no source rows were found; the WHERE clause then matches
            // nothing.
            sb.Append("UPDATE ").AppendName("tblMatchPlayer").Append(" SET");
            sb.Append(' ').AppendName(MatchPlayerFieldIndex.fldClub).Append('=').AppendValue(toClubId);
            sb.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, fromClubId);

            db.Execute(sb.ToString());
        }

        public static void MergePlayers(DBDatabase db, int fromPlayerId, int toPlayerId, int[] matchIds)
        {
            SqlBuilder sb = db.CreateSqlBuilder();
            // A null or empty list, or a first id of zero or less, selects every match of the
            // source player. Only the first element is tested, so {0, 7} also means all matches.
            bool isAllMatches = matchIds == null || matchIds.Length == 0 || matchIds[0] <= 0;

            sb.Length = 0;
            if (!isAllMatches)
            {
                // The match filter limits only the source query; the target query below is
                // unfiltered, so target rows from any match are compared.
                sb.AppendNameIn(MatchPlayerFieldIndex.fldMatch, matchIds);
                sb.AppendAnd();
            }

            sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, fromPlayerId);
            MatchPlayer[] frplayer = MatchPlayerOrm.FindAll(db.Orm,
                new[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer }, sb.ToString(), null, -1);
            if (frplayer.Length > 0)
            {
                sb.Length = 0;
                sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, toPlayerId);
                MatchPlayer[] toplayer = MatchPlayerOrm.FindAll(db.Orm,
                    new[] { MatchPlayerFieldIndex.fldMatch, MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer }, sb.ToString(), null, -1);
                var delMachPlayer = new List<MatchPlayer>();
                foreach (MatchPlayer oldMatchPlayer in frplayer)
                {
                    // Here the key is match and club. Source (match 5, club 2) collides with
                    // target (match 5, club 2) but not with (match 5, club 3).
                    if (Array.Find(toplayer,
                        mp => mp.MatchId == oldMatchPlayer.MatchId && mp.ClubId == oldMatchPlayer.ClubId) != null)
                    {
                        delMachPlayer.Add(oldMatchPlayer);
                    }
                }

                if (delMachPlayer.Count > 0)
                {
                    using (RecordDataDBTransaction trans = RecordDataDB.PrepareTransaction(db))
                    {
                        MatchPlayerOrm.DeleteAll(trans, delMachPlayer);
                        trans.Commit();
                    }
                }
            }

            sb.Length = 0;
            sb.Append("UPDATE ").AppendName("tblMatchPlayer").Append(" SET");
            sb.Append(' ').AppendName(MatchPlayerFieldIndex.fldPlayer).Append('=').AppendValue(toPlayerId);
            sb.Append(" WHERE ");
            // This repeats the source query's filter, so the update touches the same rows that
            // were checked for collisions.
            if (!isAllMatches)
            {
                sb.AppendNameIn(MatchPlayerFieldIndex.fldMatch, matchIds);
                sb.AppendAnd();
            }

            sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, fromPlayerId);

            db.Execute(sb.ToString());
        }
    }
}
