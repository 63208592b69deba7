/*
 * Moves club–player links from one club or player to another without creating duplicate pairs.
 * Both public methods funnel into MergeKeyField. It first deletes the target's links that would
 * collide with moved ones, then rewrites the source's links to the target id. The delete has to
 * come first, or the update would leave two rows with the same club/player pair.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
  internal static class ClubPlayerMerge
  {
    public static void MergeClubs(DBDatabase db, int fromClubId, int toClubId)
    {
      MergeKeyField(db, ClubPlayerFieldIndex.fldClub.ToString(), fromClubId, toClubId);
    }

    public static void MergePlayers(DBDatabase db, int fromPlayerId, int toPlayerId)
    {
      MergeKeyField(db, ClubPlayerFieldIndex.fldPlayer.ToString(), fromPlayerId, toPlayerId);
    }

    private static void MergeKeyField(DBDatabase db, string fieldName, int fromId, int toId)
    {
      SqlBuilder sb = db.CreateSqlBuilder();
      // The other half of the pair is chosen by comparing names, so any field name other than the
      // club column is treated as the player column.
      string otherFieldName = fieldName == ClubPlayerFieldIndex.fldClub.ToString()
        ? ClubPlayerFieldIndex.fldPlayer.ToString()
        : ClubPlayerFieldIndex.fldClub.ToString();

      sb.Length = 0;
      sb.Append("DELETE");
      sb.Append("  FROM ").AppendName("tblClubPlayer");
      // This deletes only the links of toId that would clash with a link moved from fromId.
      sb.Append(" WHERE ").AppendNameEqualsValue(fieldName, toId);
      sb.Append(" AND ").AppendName(otherFieldName).Append(" IN (SELECT ").AppendName(otherFieldName);
      sb.Append(" FROM ").AppendName("tblClubPlayer");
      sb.Append(" WHERE ").AppendNameEqualsValue(fieldName, fromId);
      sb.Append(')');

      db.Execute(sb.ToString());

      // For example, merging club 5 into club 7 where player 3 is linked to both: the delete
      // removes (7,3), then this update turns (5,3) into (7,3), leaving one row.
      sb.Length = 0;
      sb.Append("UPDATE ").AppendName("tblClubPlayer").Append(" SET");
      sb.Append(' ').AppendName(fieldName).Append('=').AppendValue(toId);
      sb.Append(" WHERE ").AppendNameEqualsValue(fieldName, fromId);

      db.Execute(sb.ToString());
    }
  }
}
