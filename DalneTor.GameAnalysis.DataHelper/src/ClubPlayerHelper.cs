/*
 * Maintains the club–player link table. The delete methods remove every link for one club or one
 * player. UpdatePlayerInvolvements reads a match's players and drops those with the unknown player
 * id. It then finds which club/player pairs already exist and inserts only the missing ones in a
 * single transaction.
 */
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class ClubPlayerHelper
  {
    private const string _tableName = "tblClubPlayer";

    public static int DeleteByClub(DBDatabase db, int clubId)
    {
      SqlBuilder sb = db.CreateSqlBuilder();
      {
        sb.Append("DELETE");
        sb.Append("  FROM ").AppendName(_tableName);
        sb.Append(" WHERE ").AppendNameEqualsValue(ClubPlayerFieldIndex.fldClub, clubId);
      }

      return db.Execute(sb.ToString());
    }

    public static int DeleteByPlayer(DBDatabase db, int playerId)
    {
      SqlBuilder sb = db.CreateSqlBuilder();
      {
        sb.Append("DELETE");
        sb.Append("  FROM ").AppendName(_tableName);
        sb.Append(" WHERE ").AppendNameEqualsValue(ClubPlayerFieldIndex.fldPlayer, playerId);
      }

      return db.Execute(sb.ToString());
    }

    public static void UpdatePlayerInvolvements(DBDatabase db, int matchId)
    {
      SqlBuilder sb = db.CreateSqlBuilder();
      {
        sb.Length = 0;
        sb.AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
      }
      MatchPlayer[] matchPlayers = MatchPlayerOrm.FindAll(db.Orm, new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldClub, MatchPlayerFieldIndex.fldPlayer }, sb.ToString(), null, -1);
      {
        // A row with the unknown player id names no real player, so it never produces a link.
        matchPlayers = matchPlayers.Where(mp => mp.PlayerId != FP.UnknownId).ToArray();
      }
      if (matchPlayers.Length > 0)
      {
        sb.Length = 0;
        // Clubs and players are filtered by two independent IN lists, so the query can return
        // pairs that are not in the match. That does no harm, because the result is only used to
        // test membership. For example, match pairs (1,10) and (2,20) query clubs {1,2} with
        // players {10,20}, which also returns (1,20) if it exists.
        sb.AppendNameIn(ClubPlayerFieldIndex.fldClub, matchPlayers.Select(mp => mp.ClubId).Distinct());
        sb.AppendAndNameIn(ClubPlayerFieldIndex.fldPlayer, matchPlayers.Select(mp => mp.PlayerId).Distinct());

        // Tuple equality compares by value, so the lookup below matches on the club id and player
        // id rather than on object identity.
        HashSet<Tuple<int, int>> previousClubPlayers = new HashSet<Tuple<int, int>>(ClubPlayerOrm.FindAll(db.Orm, null, sb.ToString(), null, -1).Select(cp => Tuple.Create(cp.ClubId, cp.PlayerId)));

        List<ClubPlayer> clubPlayers = new List<ClubPlayer>();
        foreach (MatchPlayer matchPlayer in matchPlayers)
        {
          if (!previousClubPlayers.Contains(Tuple.Create(matchPlayer.ClubId, matchPlayer.PlayerId)))
          {
            ClubPlayer clubPlayer = new ClubPlayer();
            ClubPlayerOrm.SetKey(clubPlayer, matchPlayer.ClubId, matchPlayer.PlayerId);
            clubPlayers.Add(clubPlayer);
          }
        }

        // When every pair already exists, no transaction is opened.
        if (clubPlayers.Count > 0)
        {
          using (RecordDataDBTransaction t = RecordDataDB.PrepareTransaction(db))
          {
            ClubPlayerOrm.InsertAll(t, clubPlayers);
            t.Commit();
          }
        }
      }
    }
  }
}
