/*
 * Codes match classifications, with TestMatch at 100 and then steps of 10 from 120 to 180, while
 * Unknown sits well below at 28.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchClassificationId
    {
        TestMatch = 100,
        OneDayInternational = 120,
        Twenty20International = 130,
        FirstClass = 140,
        ListALimitedOvers = 150,
        ListATwenty2M = 160,
        OtherOfficial = 170,
        Unclassified = 180,
        // For migration purpose only.
        Unknown = 28
    }
}
