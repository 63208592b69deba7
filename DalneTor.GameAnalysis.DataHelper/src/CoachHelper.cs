/*
 * Decides whether a coach may be deleted, returning false with a message that names the first
 * blocking reference. The unknown coach id is always refused. Otherwise clubs whose coach column
 * holds the id are checked first, then matches that have the id as coach A or coach B. The caller
 * supplies the singular and plural words for club and match used in the message.
 */
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Metadata;
using System.Linq;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class CoachHelper
  {
    public static bool ValidDelete(DBDatabase db, int coachId, string matchLiteralPluralUL, string matchLiteralUL, string clubLiteralPluralUL, string clubLiteralUL, out string message)
    {
      // The unknown-coach placeholder is refused before any query runs.
      if (coachId == FP.UnknownId)
      {
        message = $"Coach {coachId} is required by the system, so cannot be deleted";
        return false;
      }

      {
        SqlBuilder sb = db.CreateSqlBuilder();
        sb.AppendNameEqualsValue(ClubFieldIndex.fldCoach, coachId);

        // All referencing clubs are fetched so the message can report how many there are; only the
        // first one is named.
        Club[] clubs = ClubOrm.FindAll(db.Orm, new ClubFieldIndex[] { ClubFieldIndex.fldClub, ClubFieldIndex.fldName }, sb.ToString(), null, -1);
        if (clubs.Length > 0)
        {
          message = $"Coach [{ coachId }] is in use by ";
          // With three clubs and the words Club/Clubs, the text reads "Coach [9] is in use by 3
          // clubs, including [12] Name, so cannot be deleted".
          if (clubs.Length == 1)
          {
            message = $"{ message }a { clubLiteralUL.ToLower() }";
          }
          else
          {
            message = $"{ message }{ clubs.Length } { clubLiteralPluralUL.ToLower() }, including";
          }
          message = $"{ message } [{ clubs[0].ClubId }] { clubs[0].Name }, so cannot be deleted";
          return false;
        }
      }

      {
        SqlBuilder sb = db.CreateSqlBuilder();
        // The two conditions are joined with OR, so a match blocks deletion whichever side the
        // coach is on.
        sb.AppendNameEqualsValue(MatchFieldIndex.fldCoachA, coachId);
        sb.Append(" OR ");
        sb.AppendNameEqualsValue(MatchFieldIndex.fldCoachB, coachId);

        Match[] matches = MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, sb.ToString(), null, -1);
        if (matches.Length > 0)
        {
          message = $"Coach [{ coachId }] is in use by ";
          if (matches.Length == 1)
          {
            message = $"{ message }{ matchLiteralUL.ToLower() }";
          }
          else
          {
            message = $"{ message }{ matches.Length } { matchLiteralPluralUL.ToLower() }, including";
          }
          message = $"{ message } [{ matches[0].MatchId }], so cannot be deleted";
          return false;
        }
      }

      message = string.Empty;
      return true;
    }
  }
}
