/*
 * Outcome of a password check: no match, or a match by the old or the current algorithm.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum CheckPasswordResult
    {
        NoMatch,
        MatchesUsingOldAlgorithm,
        MatchesUsingCurrentAlgorithm
    }
}
