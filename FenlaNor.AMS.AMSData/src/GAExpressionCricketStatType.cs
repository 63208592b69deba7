/*
 * Cricket statistic a node measures: none or ball count.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum GAExpressionCricketStatType
    {
        None,
        BallCount
    }
}
