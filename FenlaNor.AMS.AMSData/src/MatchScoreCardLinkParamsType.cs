/*
 * Enumerates two link parameter kinds, scoreboard line and player, numbered 1 and 2.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum MatchScoreCardLinkParamsType
    {
        ScoreboardLineLinkParams = 1,
        PlayerLinkParams = 2
    }
}
