namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Value that a non-cricket expression node reads. The Ms and Cms suffixes mark the unit of a
    /// distance.
    /// </summary>
    public enum GAExpressionNonCricketNodeType
    {
        None,
        ValueStat,
        ValueDistanceMs,
        ValueDistanceCms,
        ValuePossessionSecs
    }
}
