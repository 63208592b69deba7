/*
 * Kind of cricket statistic node: none, batter or bowler.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum GAExpressionCricketNodeType
    {
        None,
        BatterStat,
        BowlerStat
    }
}
