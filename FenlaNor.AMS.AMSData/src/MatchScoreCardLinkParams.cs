/*
 * Carries the identifiers behind a scorecard link in one of two shapes, chosen by the constructor.
 * The ten-argument constructor marks it as a scoreboard-line link and fills the match, teams,
 * innings, batters, bowler, dismissal and run/extra filters. The one-argument constructor marks it
 * as a player link and sets only PlayerId. Properties the chosen constructor skips stay at 0 or
 * null.
 */
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class MatchScoreCardLinkParams
    {
        public MatchScoreCardLinkParamsType LinkParamsType { get; set; }
        public int PlayerId { get; set; }
        public int MatchId { get; set; }
        public int TeamBattingId { get; set; }
        public int TeamBowlingId { get; set; }
        public int InningId { get; set; }
        public int StrikerId { get; set; }
        public int BatterOutId { get; set; }
        public int BowlerId { get; set; }
        public CricketPlaylistSqlHowOutId HowOut { get; set; }
        public CricketRunId[] RunValues { get; set; }
        public CricketExtraId[] ExtrasValues { get; set; }

        /// <summary>
        /// Leaves LinkParamsType at its enum default, so callers using this must set every property
        /// themselves.
        /// </summary>
        public MatchScoreCardLinkParams() { }

        public MatchScoreCardLinkParams(int matchId, int teamBattingId, int teamBowlingId, int inningId, int batterId, int batterOutId, int bowlerId, CricketPlaylistSqlHowOutId howOut, CricketRunId[] runValues, CricketExtraId[] extrasValues)
        {
            LinkParamsType = MatchScoreCardLinkParamsType.ScoreboardLineLinkParams;
            MatchId = matchId;
            TeamBattingId = teamBattingId;
            TeamBowlingId = teamBowlingId;
            InningId = inningId;
            // The batterId argument is stored as StrikerId.
            StrikerId = batterId;
            BatterOutId = batterOutId;
            BowlerId = bowlerId;
            HowOut = howOut;
            // Both arrays are kept by reference, so later edits to the caller's arrays show up
            // here.
            RunValues = runValues;
            ExtrasValues = extrasValues;
        }

        public MatchScoreCardLinkParams(int playerId)
        {
            LinkParamsType = MatchScoreCardLinkParamsType.PlayerLinkParams;
            PlayerId = playerId;
        }
    }
}
