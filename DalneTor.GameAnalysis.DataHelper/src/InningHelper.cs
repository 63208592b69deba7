/*
 * Works with cricket innings at two levels: removing one team's innings with its dependent data,
 * and converting between a team's own innings number and the match-wide innings number.
 * DeleteInning clears summary stats, ball-by-ball transaction rows and per-player flags for the
 * innings, issuing each SQL statement through one reused builder. Only after that does it delete
 * the inning row. GetMatchInningId maps a team's first or second innings to match innings 1 to 4.
 * GetOppositionMatchInningId pairs each match innings with the other team's innings in the same
 * round.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    #region using ...

    using System;
    using DalneTor.Core;
    using DalneTor.Data;
    using DalneTor.GameAnalysis.Metadata;
    using DalneTor.Metadata;

    #endregion

    public static class InningHelper
    {
        /// <summary>
        /// inningId must be at least 1 and no greater than the length of the MatchPlayer field
        /// index arrays, since inningId - 1 picks the column for that innings. The inning row is
        /// deleted last, after the rows that refer to it.
        /// </summary>
        public static void DeleteInning(
            DBDatabase db,
            Int32 matchId,
            Int32 teamBattingId,
            Int32 inningId)
        {
            var sql = db.CreateSqlBuilder();
            var fieldIndexes = new StatsSummaryCricketFieldIndex[]
            {
                StatsSummaryCricketFieldIndex.fldClub,
                StatsSummaryCricketFieldIndex.fldClub
            };
            // Each pass issues a DELETE on tblStatsSummaryCricket filtered by match, the current
            // field index and inning.
            foreach (var fieldIndex in fieldIndexes)
            {
                // Delete record from tblStatsSummaryCricket
                sql.Length = 0;
                sql.Append("DELETE");
                sql.Append("  FROM ").AppendName("tblStatsSummaryCricket");
                sql.Append(" WHERE ").AppendNameEqualsValue(StatsSummaryCricketFieldIndex.fldMatch, matchId);
                sql.Append("   AND ").AppendNameEqualsValue(fieldIndex, teamBattingId);
                sql.Append("   AND ").AppendNameEqualsValue(StatsSummaryCricketFieldIndex.fldInning, inningId);
                db.Execute(sql.ToString());
            }

            // Delete Analysis records
            sql.Length = 0;
            sql.Append("DELETE ");
            sql.Append("  FROM ").AppendName("tblTrxCricket");
            sql.Append(" WHERE ").AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
            sql.Append("   AND ").AppendNameEqualsValue(TrxCricketFieldIndex.fldTeamBatting, teamBattingId);
            sql.Append("   AND ").AppendNameEqualsValue(TrxCricketFieldIndex.fldInning, inningId);
            db.Execute(sql.ToString());

            // Update MatchPlayer fields
            sql.Length = 0;
            sql.Append("UPDATE ").AppendName("tblMatchPlayer").Append(" SET");
            // For example, inningId 2 picks the second entry of the SMins and HasBatted column
            // lists, setting the minutes to 0 and the flag to false.
            sql.Append(' ').AppendName
                (MatchPlayer.GetSMinsCricketFieldIndexes()[inningId - 1]).Append('=').AppendValue(0);
            sql.Append(',').AppendName
                (MatchPlayer.GetHasBattedCricketFieldIndexes()[inningId - 1]).Append('=').AppendValue(false);
            sql.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
            // The batting club's players lose their batting fields for the innings; the other
            // players lose their bowling and fielding fields for it, which the bowlers and
            // fielders hold under the batting team's innings number.
            sql.Append("   AND ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, teamBattingId);
            db.Execute(sql.ToString());

            sql.Length = 0;
            sql.Append("UPDATE ").AppendName("tblMatchPlayer").Append(" SET");
            sql.Append(' ').AppendName
                (MatchPlayer.GetHasBowledCricketFieldIndexes()[inningId - 1]).Append('=').AppendValue(false);
            sql.Append(',').AppendName
                (MatchPlayer.GetHasFieldedCricketFieldIndexes()[inningId - 1]).Append('=').AppendValue(false);
            sql.Append(" WHERE ").AppendNameEqualsValue(MatchPlayerFieldIndex.fldMatch, matchId);
            // The not-equal filter matches every player of the match whose club is not the batting
            // club.
            sql.Append("   AND ").AppendNameNotEqualsValue(MatchPlayerFieldIndex.fldClub, teamBattingId);
            db.Execute(sql.ToString());

            // Delete Inning
            InningCricketOrm.Delete(db.Orm, matchId, teamBattingId, inningId, false);
        }

        /// <summary>
        /// For inningId 1, a slot also counts when its batting team is 0 or the unknown id, so a
        /// team takes the first open slot. For inningId 2, only an exact team match counts. For
        /// example, if innings 1 is held by team 7, team 12 asking for its first innings gets 2
        /// when slot 2 holds 12, 0 or the unknown id. With mustBeFound false an unplaced team
        /// yields 0, and any inningId other than 1 or 2 always throws.
        /// </summary>
        public static Int32 GetMatchInningId(Match match, Int32 teamBattingId, Int32 inningId, Boolean mustBeFound)
        {
            switch (inningId)
            {
                case 1:
                    if (match.GetTeamBattingByInning_Cricket(1) == teamBattingId || match.GetTeamBattingByInning_Cricket(1) == 0 || match.GetTeamBattingByInning_Cricket(1) == FP.UnknownId)
                        return 1;
                    else if (match.GetTeamBattingByInning_Cricket(2) == teamBattingId || match.GetTeamBattingByInning_Cricket(2) == 0 || match.GetTeamBattingByInning_Cricket(2) == FP.UnknownId)
                        return 2;
                    else if (mustBeFound)
                        throw new ArgumentException(String.Format("MatchId=[{0}]: InningId=[{1}] TeamBattingId={2} is batting neither first [{3}] nor second [{4}]", match.MatchId, inningId, teamBattingId, match.GetTeamBattingByInning_Cricket(0), match.GetTeamBattingByInning_Cricket(1)));
                    else
                        return 0;
                case 2:
                    if (match.GetTeamBattingByInning_Cricket(3) == teamBattingId)
                        return 3;
                    else if (match.GetTeamBattingByInning_Cricket(4) == teamBattingId)
                        return 4;
                    else if (mustBeFound)
                        throw new ArgumentException(String.Format("MatchId=[{0}]: InningId=[{1}] TeamBattingId={2} is batting neither first [{3}] nor second [{4}]", match.MatchId, inningId, teamBattingId, match.GetTeamBattingByInning_Cricket(0), match.GetTeamBattingByInning_Cricket(1)));
                    else
                        return 0;
                default:
                    throw new ArgumentException(String.Format("MatchId=[{0}]: InningId=[{1}] is invalid", match.MatchId, inningId));
            }
        }

        /// <summary>
        /// Innings 1 is paired with 2 and 3 with 4. Other values throw when mustBeFound is true and
        /// otherwise return 0.
        /// </summary>
        public static Int32 GetOppositionMatchInningId(Int32 matchInningId, Boolean mustBeFound)
        {
            switch (matchInningId)
            {
                case 1:
                    return 2;
                case 2:
                    return 1;
                case 3:
                    return 4;
                case 4:
                    return 3;
                default:
                    if (mustBeFound)
                        throw new ArgumentException(String.Format("MatchInningId=[{0}] is invalid", matchInningId));
                    else
                        return 0;
            }
        }
    }
}
