/*
 * Grouping levels for a report hierarchy, numbered 1 to 15 explicitly; because no member is 0, a
 * zero-initialised SelectEventsGroupingType matches none of them.
 */
namespace AMSApp.Helpers.GameAnalysis
{
    /// <summary>
    /// Report hierarchy Grouping types.
    /// </summary>
    public enum SelectEventsGroupingType
    {
        Season = 1,
        Series = 2,
        Round = 3,
        Club = 4,
        Gender = 5,
        Official = 6,
        Players = 7,
        Possessions = 8,
        Phases = 9,
        Periods5Min = 10,
        Periods = 11,
        Zones = 12,
        SourceEvents = 13,
        SourceLevels = 14,
        FutureMatches = 15
    }
}
