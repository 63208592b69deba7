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
        ValuePossessionSecs,

        // The same four values under the names the evaluators and match views use: a count of
        // events, a summed field (cms), the same sum over 100 (metres), and ball-in-play
        // milliseconds over 1000 (seconds). FilterEventCode counts events by code and
        // ContactType marks a ball-in-play node.
        CountAction = ValueStat,
        FilterEventCode = ValueStat,
        Dividend = ValueDistanceMs,
        SumField = ValueDistanceCms,
        CountMinute1000 = ValuePossessionSecs,
        ContactType = ValuePossessionSecs
    }
}
