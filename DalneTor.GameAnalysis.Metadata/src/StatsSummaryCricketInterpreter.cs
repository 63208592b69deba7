/*
 * Groups StatsSummaryCricket records by Type once in the constructor. Each query then scans the
 * one list for the requested type, filtering on match, inning, club and player, where -1 (IdAll)
 * in any filter matches every record. GetValueByType combines one chosen value over the matching
 * records: the minimum for the earliest over-and-ball, the maximum for the latest, and a checked
 * sum for all other value types. HasPlayed, GetPlayerSpellCount and GetPlayerPartners use the same
 * filter pattern to test for presence, find the highest spell and collect partner IDs.
 */
using System;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class StatsSummaryCricketInterpreter
    {
        /// <summary>
        /// -1 is reserved as the wildcard, so a real ID of -1 cannot be matched on its own.
        /// </summary>
        private const int IdAll = -1;

        private readonly Dictionary<StatsSummaryCricketType, List<StatsSummaryCricket>> _statsRecords;
        /// <summary>
        /// Records keep their input order within each type's list. A null sequence throws when the
        /// foreach starts.
        /// </summary>
        public StatsSummaryCricketInterpreter(IEnumerable<StatsSummaryCricket> statsRecords)
        {
            _statsRecords = new Dictionary<StatsSummaryCricketType, List<StatsSummaryCricket>>();
            foreach (StatsSummaryCricket data in statsRecords)
            {
                List<StatsSummaryCricket> list;
                if (!_statsRecords.TryGetValue(data.Type, out list))
                {
                    list = new List<StatsSummaryCricket>();
                    _statsRecords.Add(data.Type, list);
                }
                list.Add(data);
            }
        }

        /// <summary>
        /// The player filter is the wildcard, so the value is combined across every player record
        /// for that team.
        /// </summary>
        public int GetTeamValue(StatsSummaryCricketType playerType, StatsSummaryValueType valueType,
            int matchId, int inning, int teamId)
        { return GetValueByType(playerType, valueType, matchId, inning, teamId, IdAll); }

        /// <summary>
        /// The team filter is the wildcard, so a player's records count whichever club they carry.
        /// </summary>
        public int GetPlayerValue(StatsSummaryCricketType playerType, StatsSummaryValueType valueType,
            int matchId, int inning, int playerId)
        { return GetValueByType(playerType, valueType, matchId, inning, IdAll, playerId); }

        /// <summary>
        /// The starting value doubles as the "nothing matched" result: int.MaxValue, int.MinValue
        /// or 0, depending on the value type.
        /// </summary>
        private int GetValueByType(StatsSummaryCricketType playerType, StatsSummaryValueType valueType,
            int matchId, int inning, int teamId, int playerId)
        {
            int value, bestVal;
            Func<int, int, int> bestFunction;
            switch (valueType)
            {
                case StatsSummaryValueType.EarliestOverAndBall:
                    // If no record matches, int.MaxValue is returned unchanged, and callers must
                    // read it as "none found".
                    bestVal = int.MaxValue; // MAXVALUE will force first record to be new best value
                    bestFunction = Math.Min;
                    break;
                case StatsSummaryValueType.LatestOverAndBall:
                    bestVal = int.MinValue; // MINVALUE will force first record to be new best value
                    bestFunction = Math.Max;
                    break;
                default:
                    bestVal = 0; // No value - force first record to be new best value
                    // The sum is checked, so a total past int.MaxValue throws OverflowException
                    // rather than wrapping to a negative.
                    bestFunction = (x, y) => checked(x + y);
                    break;
            }
            value = bestVal;
            List<StatsSummaryCricket> statsList;
            // If there are no records of this type, the seed value is returned.
            if (_statsRecords.TryGetValue(playerType, out statsList))
            {
                bool allMatches = matchId == IdAll;
                bool allInnings = inning == IdAll;
                bool allTeams = teamId == IdAll;
                bool allPlayers = playerId == IdAll;

                foreach (StatsSummaryCricket statsSummary in statsList)
                {
                    bool found = false;
                    // The four tests are nested, so a record counts only when every non-wildcard
                    // filter equals its field.
                    if (allMatches || statsSummary.MatchId == matchId)
                    {
                        if (allInnings || statsSummary.Inning == inning)
                        {
                            if (allTeams || statsSummary.ClubId == teamId)
                            {
                                if (allPlayers || statsSummary.PlayerId == playerId)
                                    found = true;
                            }
                        }
                    }

                    if (found)
                    {
                        int thisVal = GetValueByType(statsSummary, valueType);
                        value = bestFunction(value, thisVal);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Value types not listed here return 0. They add nothing to a sum.
        /// </summary>
        private static int GetValueByType(StatsSummaryCricket statsSummary, StatsSummaryValueType valueType)
        {
            switch (valueType)
            {
                case StatsSummaryValueType.Balls: return statsSummary.Balls;
                case StatsSummaryValueType.Runs: return statsSummary.Runs;
                case StatsSummaryValueType.Wickets: return statsSummary.Wickets;
                case StatsSummaryValueType.Overs: return statsSummary.Overs;
                case StatsSummaryValueType.FairBallsInOver: return statsSummary.FairBallsInOver;
                case StatsSummaryValueType.MaidenOvers: return statsSummary.MaidenOvers;
                // Wickets1 to Wickets11 map to striker positions 1 to 11.
                case StatsSummaryValueType.Wickets1: return statsSummary.GetWicketsByStrikerPosition(1);
                case StatsSummaryValueType.Wickets2: return statsSummary.GetWicketsByStrikerPosition(2);
                case StatsSummaryValueType.Wickets3: return statsSummary.GetWicketsByStrikerPosition(3);
                case StatsSummaryValueType.Wickets4: return statsSummary.GetWicketsByStrikerPosition(4);
                case StatsSummaryValueType.Wickets5: return statsSummary.GetWicketsByStrikerPosition(5);
                case StatsSummaryValueType.Wickets6: return statsSummary.GetWicketsByStrikerPosition(6);
                case StatsSummaryValueType.Wickets7: return statsSummary.GetWicketsByStrikerPosition(7);
                case StatsSummaryValueType.Wickets8: return statsSummary.GetWicketsByStrikerPosition(8);
                case StatsSummaryValueType.Wickets9: return statsSummary.GetWicketsByStrikerPosition(9);
                case StatsSummaryValueType.Wickets10: return statsSummary.GetWicketsByStrikerPosition(10);
                case StatsSummaryValueType.Wickets11: return statsSummary.GetWicketsByStrikerPosition(11);

                case StatsSummaryValueType.BallsWK: return statsSummary.BallsWK;
                // Balls0 to Balls7 map to the number of balls on which 0 to 7 runs were scored.
                case StatsSummaryValueType.Balls0: return statsSummary.GetBallsByRunCount(0);
                case StatsSummaryValueType.Balls1: return statsSummary.GetBallsByRunCount(1);
                case StatsSummaryValueType.Balls2: return statsSummary.GetBallsByRunCount(2);
                case StatsSummaryValueType.Balls3: return statsSummary.GetBallsByRunCount(3);
                case StatsSummaryValueType.Balls4: return statsSummary.GetBallsByRunCount(4);
                case StatsSummaryValueType.Balls5: return statsSummary.GetBallsByRunCount(5);
                case StatsSummaryValueType.Balls6: return statsSummary.GetBallsByRunCount(6);
                case StatsSummaryValueType.Balls7: return statsSummary.GetBallsByRunCount(7);

                case StatsSummaryValueType.WicketsCaught: return statsSummary.WicketsCaught;
                case StatsSummaryValueType.WicketsBowled: return statsSummary.WicketsBowled;
                case StatsSummaryValueType.WicketsLBW: return statsSummary.WicketsLBW;
                case StatsSummaryValueType.WicketsRunOut: return statsSummary.WicketsRunOut;
                case StatsSummaryValueType.WicketsStumped: return statsSummary.WicketsStumped;
                case StatsSummaryValueType.WicketsOther: return statsSummary.WicketsOther;

                case StatsSummaryValueType.DroppedCatches: return statsSummary.DroppedCatches;
                case StatsSummaryValueType.MissedRunouts: return statsSummary.MissedRunouts;
                case StatsSummaryValueType.MissedStumpings: return statsSummary.MissedStumpings;

                // Bowler extras count only no-balls and wides. Batter extras also add byes, leg
                // byes and penalty runs.
                case StatsSummaryValueType.BowlerExtrasRuns: return checked(statsSummary.NoBallRuns + statsSummary.WideRuns);
                case StatsSummaryValueType.BatterExtrasRuns: return checked(statsSummary.NoBallRuns + statsSummary.WideRuns + statsSummary.ByeRuns + statsSummary.LegByeRuns + statsSummary.PenaltyRuns);
                case StatsSummaryValueType.ByeRuns: return statsSummary.ByeRuns;
                case StatsSummaryValueType.LegByeRuns: return statsSummary.LegByeRuns;
                case StatsSummaryValueType.WideRuns: return statsSummary.WideRuns;
                case StatsSummaryValueType.NoBallRuns: return statsSummary.NoBallRuns;
                case StatsSummaryValueType.PenaltyRuns: return statsSummary.PenaltyRuns;
                // Encodes the position as over * 100 + ball, so over 12 ball 3 gives 1203 and
                // sorts after over 11 ball 99 (1199). The range checks keep the ball below 100 so
                // the encoding stays in order. An out-of-range record yields int.MaxValue, which
                // never wins the minimum against a valid record.
                case StatsSummaryValueType.EarliestOverAndBall:
                    // If over is >= 1000, balls will not fit neatly into same scale as balls. This shouldn't happen but let's play safe.
                    // Some balls may not have an over value (e.g. foredited delivered/blockedball) so these are also rejected.
                    if ((statsSummary.EarliestOver < 0) || (statsSummary.EarliestOver >= 1000) || (statsSummary.EarliestBallInOver < 0) || (statsSummary.EarliestBallInOver >= 100))
                        return int.MaxValue; // i.e. This record is definitely not starting the indicated over; it won't necessarily be chosen as the earliest ball in the indicated over
                    else
                        return checked(100 * statsSummary.EarliestOver + statsSummary.EarliestBallInOver);
                // The encoding matches the earliest case. Here invalid records yield int.MinValue,
                // which never wins the maximum against a valid record.
                case StatsSummaryValueType.LatestOverAndBall:
                    // If over is >= 1000, balls will not fit neatly into same scale as balls. This shouldn't happen but let's play safe.
                    // Some balls may not have an over value (e.g. foredited delivered/blockedball) so these are also rejected.
                    if ((statsSummary.LatestOver < 0) || (statsSummary.LatestOver >= 1000) || (statsSummary.LatestBallInOver < 0) || (statsSummary.LatestBallInOver >= 100))
                        return int.MinValue; // i.e. This record is definitely not ending the indicated over; it won't necessarily be chosen as the latest ball in the indicated over
                    else
                        return checked(100 * statsSummary.LatestOver + statsSummary.LatestBallInOver);

                // An unknown value type gives 0 for each record.
                default: return 0;
            }
        }

        /// <summary>
        /// Scan the stats records for a particular match, inning, club and player for a relevant type of
        /// stats(e.g. bowling, fielding...) for the specified player. If a record is returned, that means
        /// the player has a special performance this inning, so return true.
        /// </summary>
        public bool HasPlayed(StatsSummaryCricketType playerType, int matchId, int inning, int clubId, int playerId)
        {
            // Returns true at the first matching record. It returns false if no list exists for
            // this type or no record passes all filters.
            List<StatsSummaryCricket> statsList;
            if (!_statsRecords.TryGetValue(playerType, out statsList))
                return false;

            bool allMatches = matchId == IdAll;
            bool allInnings = inning == IdAll;
            bool allClubs = clubId == IdAll;
            bool allPlayers = playerId == IdAll;

            foreach (StatsSummaryCricket statsSummary in statsList)
            {
                if (allMatches || statsSummary.MatchId == matchId)
                {
                    if (allInnings || statsSummary.Inning == inning)
                    {
                        if (allClubs || statsSummary.ClubId == clubId)
                        {
                            if (allPlayers || statsSummary.PlayerId == playerId)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Find all StatsSummary records matching matchId, inning and playerId, return highest Spell
        /// will return-1 if nothing found
        /// </summary>
        public int GetPlayerSpellCount(int matchId, int inning, int playerId)
        {
            // With no Bowling list at all, the result is 0. When Bowling records exist but none
            // match, it is -1.
            List<StatsSummaryCricket> statsList;
            if (!_statsRecords.TryGetValue(StatsSummaryCricketType.Bowling, out statsList))
                return 0;

            bool allMatches = (matchId == IdAll);
            bool allInnings = (inning == IdAll);
            bool allPlayers = (playerId == IdAll);

            // Starting at -1 means any matching record with a spell of 0 or more replaces it.
            int result = -1;
            foreach (StatsSummaryCricket statsSummary in statsList)
            {
                if (allMatches || statsSummary.MatchId == matchId)
                {
                    if (allInnings || statsSummary.Inning == inning)
                    {
                        if (allPlayers || statsSummary.PlayerId == playerId)
                        {
                            // The result is the highest Spell value among the matches, not the
                            // number of matching records.
                            if (statsSummary.Spell > result) result = statsSummary.Spell;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Find all StatsSummary records matching matchID, inning and playerID, return array of playerids
        /// (representing partners)
        /// </summary>
        public int[] GetPlayerPartners(int matchId, int inning, int playerId)
        {
            List<StatsSummaryCricket> statsList;
            // With no Batting records, an empty array is returned rather than null.
            if (!_statsRecords.TryGetValue(StatsSummaryCricketType.Batting, out statsList))
                return new int[0];

            bool allmatches = (matchId == IdAll);
            bool allInnings = (inning == IdAll);
            bool allPlayers = (playerId == IdAll);

            // The set removes duplicates, so a partner seen in several innings or matches appears
            // once.
            HashSet<int> partnerList = new HashSet<int>();
            foreach (StatsSummaryCricket statsSummary in statsList)
            {
                if (allmatches || statsSummary.MatchId == matchId)
                {
                    if (allInnings || statsSummary.Inning == inning)
                    {
                        // Each record is checked in both directions. If Player 7 is paired with
                        // Partner 9, a query for 9 returns 7, and a query for 7 returns 9.
                        if (allPlayers || statsSummary.PlayerId == playerId)
                            partnerList.Add(statsSummary.PartnerId);
                        if (allPlayers || statsSummary.PartnerId == playerId)
                            partnerList.Add(statsSummary.PlayerId);
                    }
                }
            }
            // The order of the returned IDs follows the set's enumeration, not the record order.
            int[] result = new int[partnerList.Count];
            partnerList.CopyTo(result, 0);
            return result;
        }
    }
}
