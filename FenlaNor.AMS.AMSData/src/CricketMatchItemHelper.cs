/*
 * Builds the per-team cricket score strings for a match, one per innings line: overs and balls
 * bowled, and wickets with runs. GetInningsBatted scans batting slots 1 to 4 and reduces each slot
 * the team batted in to match innings 1 or 2. GetOvers and GetWicketsRuns pick one of those
 * innings by lineIndex, then hand the team index and innings to Match's cricket getters and
 * formatters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public static class CricketMatchItemHelper
    {
        private static string GetOversByTeamInnings(int teamId, int inningsId, Match match)
        {
            // The club id is turned into a team index on each call, and the same index is used for
            // both the over count and the latest fair ball.
            int num = match.GetOvers_Cricket(match.GetTeamIndex(teamId, false), inningsId);
            int latestFairBallInOver = match.GetLatestFairBallInOver_Cricket(match.GetTeamIndex(teamId, false), inningsId);
            return Match.FormatOverBallDescription_Cricket(num, latestFairBallInOver);
        }

        public static string GetOvers(int clubId, int lineIndex, Match match)
        {
            List<int> inningsBatted = CricketMatchItemHelper.GetInningsBatted(clubId, match);
            string str = string.Empty;
            switch (inningsBatted.Count)
            {
                case 0:
                    break;
                case 1:
                    if (lineIndex == 0)
                    {
                        str = CricketMatchItemHelper.GetOversByTeamInnings(clubId, inningsBatted[0], match);
                        break;
                    }
                    break;
                default:
                    str = CricketMatchItemHelper.GetOversByTeamInnings(clubId, inningsBatted[lineIndex], match);
                    break;
            }
            return str;
        }

        private static List<int> GetInningsBatted(int teamId, Match match)
        {
            List<int> intList = new List<int>();
            // The slots are checked in order 1 to 4, so the list is ordered by slot, and a team
            // found in two slots gets two entries.
            for (int id = 1; id <= 4; ++id)
            {
                if (match.GetTeamBattingByInning_Cricket(id) == teamId)
                {
                    // Integer division folds slots into innings: slots 1 and 2 give 1, slots 3 and
                    // 4 give 2. A team batting in slots 1 and 4 gets [1, 2].
                    int inningsIdFromTallyId = (id - 1) / 2 + 1;
                    intList.Add(inningsIdFromTallyId);
                }
            }
            return intList;
        }

        public static string GetWicketsRuns(int clubId, int lineIndex, Match match)
        {
            string str1 = string.Empty;
            List<int> inningsBatted = CricketMatchItemHelper.GetInningsBatted(clubId, match);
            switch (inningsBatted.Count)
            {
                case 0:
                    break;
                case 1:
                    if (lineIndex == 0)
                    {
                        str1 = CricketMatchItemHelper.GetWicketsRunsInternal(clubId, inningsBatted[0], match);
                        break;
                    }
                    break;
                default:
                    str1 = CricketMatchItemHelper.GetWicketsRunsInternal(clubId, inningsBatted[lineIndex], match);
                    break;
            }
            return str1;
        }

        private static string GetWicketsRunsInternal(int clubId, int inningsId, Match match)
        {
            // Wickets, runs and the team's closure state for that innings are read separately,
            // each with the same team index, and combined by Match's formatter.
            return Match.FormatInningDescription_Cricket(
                match.GetWickets_Cricket(match.GetTeamIndex(clubId, false), inningsId), 
                match.GetRuns_Cricket(match.GetTeamIndex(clubId, false), inningsId), 
                match.GetTeamClosure_Cricket(match.GetTeamIndex(clubId, false), inningsId));
        }
    }
}
